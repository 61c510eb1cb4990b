/*
 * CleanLoad kills menu and dialog contents, requests the load and starts a coroutine; a frame
 * later it unloads unused assets and sends Open to the scene's root if one is found.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 開いているメニュー・ダイアログを片付けてシーンを読み込み、
/// 読み込んだシーンのルート（シーン名のオブジェクト）に Open(object[]) を送る
/// </summary>
public class SceneLoader : Singleton<SceneLoader>
{
	public void CleanLoad(string sceneName)
	{
		// Receivers of Open get an empty array here, not null.
		CleanLoad(sceneName, new object[0]);
	}

	public void CleanLoad(string sceneName, object[] parameters)
	{
		Singleton<MenuManager>.GetInstance().Kill();
		Singleton<DialogManager>.GetInstance().Kill();
		Application.LoadLevel(sceneName);
		StartCoroutine(open(sceneName, parameters));
	}

	private IEnumerator open(string sceneName, object[] parameters)
	{
		// シーンの読み込みはフレームの終わりに行われる
		yield return null;
		Resources.UnloadUnusedAssets();
		var root = GameObject.Find(sceneName);
		if (root != null)
		{
			// DontRequireReceiver lets a root without an Open method pass silently.
			root.SendMessage("Open", parameters, SendMessageOptions.DontRequireReceiver);
		}
	}
}
