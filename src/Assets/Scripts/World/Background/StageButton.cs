/*
 * Shows one stage button on the world map in one of four looks (locked, unlocked, cleared, secret)
 * by toggling crystals, number labels, the star row, two overlay objects and the BoxCollider. The
 * Set* methods switch looks instantly. The *WithEffect coroutines add a sound and a spawned effect
 * prefab around the same switch, then remove the effect once all its particle systems have
 * finished. Each overlay is created the first time its look is needed and then reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StageButton : MonoBehaviour
{

	[SerializeField]
	Transform m_CrystalRed;
	[SerializeField]
	Transform m_CrystalBlue;
	[SerializeField]
	Transform m_CrystalYellow;

	[SerializeField]
	EX2D_Label m_Label;
	[SerializeField]
	EX2D_Label m_LabelShadow;

	[SerializeField]
	GameObject m_PrefabNextPopup;
	[SerializeField]
	GameObject m_PrefabNextTransform;
	[SerializeField]
	GameObject m_PrefabBonusPopup;


	[SerializeField]
	exSprite[] m_Stars;
	[SerializeField]
	Transform m_StarsRoot;

	[SerializeField]
	GameObject m_PrefabRedFront;
	[SerializeField]
	Transform m_PivotRed;
	/// <summary>
	/// Stays null until SetUnlocked first creates it under m_PivotRed, so every other state
	/// null-checks it before hiding it.
	/// </summary>
	GameObject mRedFront;

	[SerializeField]
	GameObject m_PrefabYellowBack;
	[SerializeField]
	Transform m_PivotYellow;
	/// <summary>
	/// Stays null until SetSecret first creates it under m_PivotYellow, and is reused after that.
	/// </summary>
	GameObject mYellowBack;

	public void SetStageId(int stageId)
	{
		m_Label.text = stageId.ToString();
		m_LabelShadow.text = stageId.ToString();
	}

	public void SetStarCount(int starCount)
	{
		for (int i = 0, size = m_Stars.Length; i < size; i++)
		{
			// Enables the stars whose index is below starCount. With 3 stars and starCount 2,
			// stars 0 and 1 show; 0 or less hides all; values above the array length show all.
			m_Stars[i].enabled = starCount > i;
		}
	}

	public void SetLocked()
	{
		m_CrystalRed.gameObject.SetActive(false);
		m_CrystalBlue.gameObject.SetActive(false);
		m_CrystalYellow.gameObject.SetActive(false);

		m_Label.gameObject.SetActive(false);
		m_LabelShadow.gameObject.SetActive(false);

		m_StarsRoot.gameObject.SetActive(false);

		if (mRedFront != null)
		{
			mRedFront.SetActive(false);
		}
		if (mYellowBack != null)
		{
			mYellowBack.SetActive(false);
		}

		// With its BoxCollider disabled, a locked button no longer takes part in physics raycasts
		// or collisions.
		gameObject.GetComponent<BoxCollider>().enabled = false;
	}

	public void SetUnlocked()
	{
		m_CrystalRed.gameObject.SetActive(true);
		m_CrystalBlue.gameObject.SetActive(false);
		m_CrystalYellow.gameObject.SetActive(false);

		m_Label.gameObject.SetActive(true);
		m_LabelShadow.gameObject.SetActive(true);

		m_StarsRoot.gameObject.SetActive(false);

		// The overlay is created only once and given the button's layer so it draws with the
		// button; later calls just reactivate it.
		if (mRedFront == null)
		{
			mRedFront = m_PrefabRedFront.Instantiate(m_PivotRed.gameObject);
			mRedFront.SetLayerRecursively(gameObject.layer);
		}
		mRedFront.SetActive(true);
		if (mYellowBack != null)
		{
			mYellowBack.SetActive(false);
		}

		gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	public void SetCleared()
	{
		m_CrystalRed.gameObject.SetActive(false);
		m_CrystalBlue.gameObject.SetActive(true);
		m_CrystalYellow.gameObject.SetActive(false);

		m_Label.gameObject.SetActive(true);
		m_LabelShadow.gameObject.SetActive(true);

		m_StarsRoot.gameObject.SetActive(true);

		if (mRedFront != null)
		{
			mRedFront.SetActive(false);
		}
		if (mYellowBack != null)
		{
			mYellowBack.SetActive(false);
		}

		gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	public void SetSecret()
	{
		m_CrystalRed.gameObject.SetActive(false);
		m_CrystalBlue.gameObject.SetActive(false);
		m_CrystalYellow.gameObject.SetActive(true);

		m_Label.gameObject.SetActive(true);
		m_LabelShadow.gameObject.SetActive(true);

		m_StarsRoot.gameObject.SetActive(true);

		if (mRedFront != null)
		{
			mRedFront.SetActive(false);
		}
		if (mYellowBack == null)
		{
			mYellowBack = m_PrefabYellowBack.Instantiate(m_PivotYellow.gameObject);
			mYellowBack.SetLayerRecursively(gameObject.layer);
		}
		mYellowBack.SetActive(true);

		gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	public IEnumerator SetUnlockedWithEffect()
	{
		gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.STAGEAPPEARANCE, 9999);
		// The popup effect plays for 0.5 s before the button switches to the unlocked look.
		var go = m_PrefabNextPopup.Instantiate(gameObject, gameObject.layer);

		yield return new WaitForSeconds(0.5f);

		SetUnlocked();

		yield return new WaitForSeconds(0.2f);
		// 演出完了

		StartCoroutine(destroyParticle(go));
	}

	public IEnumerator SetClearedWithEffect()
	{
		yield return new WaitForSeconds(0.2f);

		gameSoundBase.GetInstance().PlaySE(gameSoundBase.seID.STAGECLEAR, 9999);
		// The cleared look is applied in the same frame the transform effect spawns.
		var go = m_PrefabNextTransform.Instantiate(gameObject, gameObject.layer);

		SetCleared();

		yield return new WaitForSeconds(0.75f);
		// 演出完了


		StartCoroutine(destroyParticle(go));

		// destroyParticle runs on its own, so the caller waits only the fixed delays and never for
		// the particles to finish.
		yield return new WaitForSeconds(0.1f);
	}

	public IEnumerator SetSecretWithEffect()
	{
		// This overload takes no layer, so the layer is set on the whole effect hierarchy
		// afterwards.
		var go = m_PrefabBonusPopup.Instantiate(gameObject);
		go.SetLayerRecursively(gameObject.layer);

		SetSecret();

		// Unlike the other two effects, this one holds the caller until every particle system in
		// the effect has finished.
		yield return StartCoroutine(waitForParticle(go.GetComponentsInChildren<ParticleSystem>()));
		Destroy(go);
	}

	IEnumerator waitForParticle(IEnumerable<ParticleSystem> particles)
	{
		// Checks once per frame and stops in the first frame where no system is alive. An empty
		// collection ends at once.
		for ( ; ; )
		{
			var isActive = false;
			foreach (var p in particles)
			{
				if (p.IsAlive())
				{
					isActive = true;
					break;
				}
			}
			if (isActive)
			{
				yield return null;
			}
			else
			{
				break;
			}
		}
	}

	IEnumerator destroyParticle(GameObject tmpGO)
	{
		// Waits for every child particle system to finish, then destroys the effect object.
		yield return StartCoroutine(waitForParticle(tmpGO.GetComponentsInChildren<ParticleSystem>()));
		Destroy(tmpGO);
	}

	void OnDestroy()
	{
		// Stops any pending waits so none of them touch effect objects after this button is gone.
		StopAllCoroutines();
	}
}
