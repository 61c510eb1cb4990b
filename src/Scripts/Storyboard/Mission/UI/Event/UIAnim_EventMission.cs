/*
 * Drives an event-mission reward animation. It hides the thumbnail on wake and fills the
 * thumbnail, reward count and present name when asked. It also switches between the first and
 * second animation objects.
 */
using UnityEngine;
using System.Collections;

public class UIAnim_EventMission : MonoBehaviour
{
	public GameObject m_AnimFirst;
	public GameObject m_AnimSecond;
	public exSprite m_Thumbnail;
	public GameObject m_StartPS;
	public EX2D_Label m_RewardCount;
	public EX2D_Label m_PresentName;

	void Awake()
	{
		m_AnimSecond.SetActive(false);
		StartCoroutine(OffThumbnail());
	}
	//! サムネイルを隠す
	private IEnumerator OffThumbnail()
	{
		// Polls each frame until the thumbnail's GameObject is available, then hides the sprite
		// until a texture arrives.
		while (m_Thumbnail.gameObject == null)
		{
			yield return null;
		}
		m_Thumbnail.enabled = false;
	}

	//! アニメーションの種類を変更する
	public void SetDisp(bool onFirstDisp)
	{
		m_AnimFirst.SetActive(onFirstDisp);
		m_AnimSecond.SetActive(!onFirstDisp);
	}

	//! サムネイルの設定
	public void SetThumbnail(string url)
	{
		// Uses a five-second timeout. With no error callback, a failed load leaves the thumbnail
		// hidden.
		TextureLoader.Load( url , 5f, ( Texture2D tex ) =>
		{
			m_Thumbnail.enabled = true;
			m_Thumbnail.renderer.material.SetTexture ( "_MainTex" , tex ) ;
			m_Thumbnail.Commit() ;
		});
	}

	//! ミッション数を設定する
	public void SetNextRewardCount(int next)
	{
		if (m_RewardCount == null)
		{
			return;
		}

		// The label's current text acts as the format template. After one call the placeholder is
		// gone, so later calls do not change the number.
		m_RewardCount.text = string.Format(m_RewardCount.text, next);
		if (next == 0)
		{
			m_RewardCount.text = string.Empty;
		}
	}

	//! 報酬を入れて名前の設定する
	public void SetPresentName(string name, MissionModel.RewardType rewardType, int count)
	{
		// A name of "None" clears the label and skips formatting.
		if (SetNonName(name))
		{
			return;
		}

		string localized = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.EVENT_PRESENT_NAME];
		int index = localized.IndexOf("{0}");
		string presentName = SetPresentCount(name, rewardType, count);
		// A placeholder near the start of the text puts the newline after the name. For example,
		// "{0}..." at index 0 gives "Gem x10\n...". Otherwise the newline goes before the name.
		string presentNameWithText = (index < 5) ? (presentName + '\n') : ('\n' + presentName);
		m_PresentName.text = string.Format(localized, presentNameWithText);
		m_PresentName.GetComponent<TextMesh>().lineSpacing = 0.85f;
	}

	//! 報酬ＩＤが無いか設定する
	private bool SetNonName(string name)
	{
		if (name == "None")
		{
			m_PresentName.text = string.Empty;
			return true;
		}
		return false;
	}

	//! タイプと個数に応じて名前を決める
	private string SetPresentCount(string name, MissionModel.RewardType rewardType, int count)
	{
		string presentName = name;
		switch (rewardType)
		{
		// Only GEM and ITEM get a count suffix, such as "Gem x10". Other types keep the bare name.
		case MissionModel.RewardType.GEM:presentName += ( " x" + count.ToString() );break;
		case MissionModel.RewardType.ITEM:presentName += ( " x" + count.ToString() );break;
		}
		return presentName;
	}

	//! 反動後にパーティクルシステムを実行する
	public void StartParticleSystem()
	{
		m_StartPS.SetActive(true);
	}

	private IEnumerator ChangeObject(GameObject activeObj, GameObject disableObj)
	{
		float timer = 0f;
		while (timer < 3f)
		{
			timer += Time.deltaTime;
			yield return null;
		}

		activeObj.SetActive(false);
		disableObj.SetActive(true);
		StartCoroutine(ChangeObject(disableObj, activeObj));
	}
}
