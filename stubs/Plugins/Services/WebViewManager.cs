// Stand-in for the device's web view plug-in: Open loads the page from the game's server (through WWW,
// so UNITY_HOSTS applies) and prints its text; the page's message (such as "close") is what the person
// answers through the host.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebViewManager : Singleton<WebViewManager>
{
	const string QUESTION = "web page message (close)";

	public bool IsOpened { get; private set; }

	public void Open(string path, Action<string> onMessage, bool withToken)
	{
		string url = "http://" + HTTP.GetHost() + path + (withToken ? "?token=" + CookieManager.GetMainToken() : string.Empty);
		var www = new WWW(url);
		IsOpened = true;
		string page = string.IsNullOrEmpty(www.error) ? Regex.Replace(www.text, "<[^>]*>", " ") : www.error;
		Debug.Log("[WebView] " + url + "\n" + Regex.Replace(page, @"\s+", " ").Trim());
		Host.Ask(QUESTION, message =>
		{
			if (IsOpened) onMessage(message);
		});
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool visible)
	{
	}

	// The page is gone: its question, when it is the one waiting, is withdrawn (the host has no call for that).
	public void Close()
	{
		IsOpened = false;
		if (Host.Keyboard == null && Host.Prompts.Count > 0 && Host.Prompts[0] == QUESTION) Host.Type(string.Empty);
	}
}
