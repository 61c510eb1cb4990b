/*
 * On start, shows the LocalizedTextManager text for tutorialMessage in the EX2D_Label on this
 * object or a child.
 */
using UnityEngine;

/// <summary>
/// チュートリアルのクリア時に上画面に出すメッセージ
/// </summary>
public class Tutorial_Clear : MonoBehaviour
{
	public Message.Common_msg tutorialMessage;

	void Start()
	{
		GetComponentInChildren<EX2D_Label>().text = Singleton<LocalizedTextManager>.GetInstance()[tutorialMessage];
	}
}
