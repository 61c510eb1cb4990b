/*
 * Hides the button by deactivating its whole game object.
 */
using UnityEngine;

/// <summary>
/// タイトルのお知らせボタン
/// </summary>
public class UICreateAnnounceButton : MonoBehaviour
{
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
