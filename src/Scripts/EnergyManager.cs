/*
 * Tracks an energy count that refills one unit per interval up to a maximum. Reset loads the given
 * numbers, Update counts m_RecoverRest down each frame while below the maximum, and
 * OnApplicationPause credits the time spent paused on resume. Every change is reported through
 * OnEnergyValueChanged with the new count.
 */
using System;
using UnityEngine;

/// <summary>
/// ライフの回復、消費をハンドリング
/// </summary>
public class EnergyManager : Singleton<EnergyManager>
{
	[SerializeField] private int	m_Energy;
	[SerializeField] private int	m_EnergyMax;
    [SerializeField] private float  m_RecoverRest;
    [SerializeField] private float  m_RecoverInterval;  //回復時間
	public event Action<int> OnEnergyValueChanged;

	public void Reset( int current, int max, int rest, int interval )
	{
		m_Energy = current;
		m_EnergyMax = max;
		m_RecoverRest = rest;
		m_RecoverInterval = interval;

		if( OnEnergyValueChanged != null ) {
			OnEnergyValueChanged( m_Energy );
		}
	}

	private void recoverOne()
	{
		if( m_Energy == m_EnergyMax ) {
			return;
		}

		++m_Energy;

		// まだ max じゃなかったら次回復インターバル再開
		if( m_Energy < m_EnergyMax ) {
			m_RecoverRest = m_RecoverInterval;
		}

		if( OnEnergyValueChanged != null ) {
			OnEnergyValueChanged( m_Energy );
		}
	}


	public	int		Hart { get { return m_Energy; } }
	/// <summary>
	/// A maximum of 0, as before Reset, never counts as full.
	/// </summary>
	public	bool	IsFull { get { return m_EnergyMax > 0 && m_Energy >= m_EnergyMax; } }
	public	bool	IsEmpty { get { return m_Energy == 0; } }
	public	float	RecoverRest { get { return m_RecoverRest; } }

	private void Update()
	{
		if( m_Energy < m_EnergyMax ) {
			m_RecoverRest -= Time.deltaTime;
			// At most one unit is added per frame however large Time.deltaTime is.
			if( m_RecoverRest <= 0f ) {
                recoverOne();
			}

			if( m_Energy == m_EnergyMax ) {
				m_RecoverRest = 0f;
			}
		}
	}

	private float mPausedTime;

	void OnApplicationPause( bool paused ) {
		if( paused ) {
			mPausedTime = Time.realtimeSinceStartup;

		} else {
			if( m_EnergyMax <= 0 || m_Energy >= m_EnergyMax ) {
				return;
			}

			float elapeseTime = Time.realtimeSinceStartup - mPausedTime;

			// Example: interval 300, rest 120, energy 3 of 5, paused 200 s: one unit is added
			// leaving 80 s, the loop stops, and rest becomes 300 - 80 = 220.
			while( elapeseTime >= m_RecoverRest && m_Energy < m_EnergyMax ) {
				elapeseTime -= m_RecoverRest;
				++m_Energy;
				m_RecoverRest = m_RecoverInterval;
			}
			m_RecoverRest = m_Energy < m_EnergyMax ? m_RecoverRest - elapeseTime : 0f;

			if( OnEnergyValueChanged != null ) {
				OnEnergyValueChanged( m_Energy );
			}
		}
	}

	private void OnDestroy()
	{
		OnEnergyValueChanged = null;
	}
}
