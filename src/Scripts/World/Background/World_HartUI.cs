/*
 * Shows the energy count and either a max label or a countdown to the next recovery, kept current
 * by EnergyManager's change event while enabled. mEnergy starts at int.MaxValue, so the first
 * update plays no recovery effect, and any later increase plays a sound and spawns an effect that
 * is destroyed after 5 s.
 */
using UnityEngine;
using System.Collections;

public class World_HartUI : MonoBehaviour
{
	[SerializeField]
	EX2D_Label m_LabelHart;
	[SerializeField]
	EX2D_Label m_LabelTime;
	[SerializeField]
	GameObject m_EffectPrefab;

	[SerializeField]
	Transform m_EffetRoot;

	int mEnergy = int.MaxValue;

	void OnEnable()
	{
		setEnergy(EnergyManager.GetInstance().Hart);
		EnergyManager.GetInstance().OnEnergyValueChanged += setEnergy;
	}

	void OnDisable()
	{
		if (EnergyManager.GetInstance() != null)
		{
			EnergyManager.GetInstance().OnEnergyValueChanged -= setEnergy;
		}
		StopAllCoroutines();
	}

	void setEnergy(int energy)
	{
		if (energy > mEnergy)
		{
            gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.ENERGIARECOVERY, 9999);
			var go = m_EffectPrefab.Instantiate(m_EffetRoot.gameObject);
			go.SetLayerRecursively(gameObject.layer);
			Destroy(go, 5f);
		}

		m_LabelHart.text = energy.ToString();
		if (EnergyManager.GetInstance().IsFull)
		{
			m_LabelTime.text = LocalizedTextManager.GetInstance()[Message.Common_msg.ENERGY_MAX];
			StopAllCoroutines();
		}
		else
		{
			StopAllCoroutines();
			StartCoroutine(updateRestTime(1));
		}
		mEnergy = energy;
	}

	IEnumerator updateRestTime(float interval)
	{
		setRestTime(EnergyManager.GetInstance().RecoverRest);
		yield return new WaitForSeconds(interval);
		// The coroutine restarts itself after each interval, refreshing the countdown until
		// StopAllCoroutines ends it.
		yield return StartCoroutine(updateRestTime(interval));
	}

	void setRestTime(float sec)
	{
		int totalSeconds = Mathf.FloorToInt(sec);
		// For example, 125.7 s floors to 125 and is shown as 02:05.
		int minutes = totalSeconds / 60;
		int seconds = totalSeconds % 60;

		m_LabelTime.text = string.Format("{0:D2}:{1:D2}", minutes, seconds);
	}
}
