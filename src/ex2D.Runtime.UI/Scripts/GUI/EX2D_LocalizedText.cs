/*
 * Shows the LocalizedTextManager string for m_Id in this object's TextMesh, adding a TextMesh if
 * none exists. The text is rewritten on Start, whenever Id is set, and on each OnLanguageChanged
 * event. The handler is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;
using Message;

/// <summary>
/// Id のテキストを現在の言語で表示する。言語が変わると書き換える
/// </summary>
public class EX2D_LocalizedText : MonoBehaviour
{
	[SerializeField] private Common_msg m_Id;

	public Common_msg Id
	{
		get { return m_Id; }
		set { m_Id = value; refresh(); }
	}

	void Start()
	{
		refresh();
		Singleton<LocalizedTextManager>.GetInstance().OnLanguageChanged += onLanguageChanged;
	}

	void OnDestroy()
	{
		var manager = Singleton<LocalizedTextManager>.GetInstance();
		if (manager != null) manager.OnLanguageChanged -= onLanguageChanged;
	}

	private void onLanguageChanged(MessageData.LANGUAGE language)
	{
		refresh();
	}

	private void refresh()
	{
		var tm = GetComponent<TextMesh>();
		if (tm == null) tm = gameObject.AddComponent<TextMesh>();
		tm.text = Singleton<LocalizedTextManager>.GetInstance()[m_Id];
	}
}
