/*
 * Runs one request as a coroutine. It builds a GET, or a form POST when there is post data, and
 * adds the stored cookie. It polls the request every frame until it is done or mTimeOut seconds
 * pass, and retries on timeout or error. On success it stores any new cookie, then calls progress
 * with 1, the raw callback and the JSON callback, in that order. Any failure, including a JSON
 * parse error, goes to failed instead.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 一件のHTTPリクエスト（Cookie付きPOST、リトライ、タイムアウト、暗号化、JSON解析）
/// </summary>
public class HTTPRequest
{
	private const string ENCRYPT_FIELD = "data";

	public RequestStatus Status = RequestStatus.WAIT;
	public WWW www;

	private float mTimeOut = 20.0f;

	public void SetTimeOut(float timeout)
	{
		mTimeOut = timeout;
	}

	public IEnumerator Request<T>(string url, int tryCount, bool withEncrypt, Hashtable postData, WWWProgressChanged progress, WWWResponce responce, WWWJSONResponce<T> jsonResponce, WWWFailed failed) where T : new()
	{
		Status = RequestStatus.INIT;
		string error = null;

		// tryCount 回までリトライする
		for (int i = 0; i <= tryCount; i++)
		{
			Status = RequestStatus.CONNECTING;
			www = createWWW(url, withEncrypt, postData);

			float time = 0.0f;
			while (!www.isDone && time < mTimeOut)
			{
				if (progress != null) progress(www.progress);
				// The timeout adds up Time.deltaTime, which is frame time scaled by
				// Time.timeScale, not wall-clock time.
				time += Time.deltaTime;
				yield return null;
			}

			if (!www.isDone)
			{
				Status = RequestStatus.TIMEOUT;
				error = "timeout";
				www.Dispose();
			}
			else
			{
				error = www.error;
				if (string.IsNullOrEmpty(error)) break;
				// After the last failed attempt the WWW is kept, so www still holds that response.
				if (i < tryCount) www.Dispose();
			}
		}

		if (!string.IsNullOrEmpty(error))
		{
			Status = RequestStatus.ERROR_UNKNOWN;
			if (failed != null) failed(error);
			Status = RequestStatus.DONE;
			yield break;
		}

		storeCookie();
		if (progress != null) progress(1.0f);
		// The raw callback runs before parsing, so it has already been called when a parse error
		// reaches failed.
		if (responce != null) responce(www, www.bytes);
		if (jsonResponce != null)
		{
			T result;
			try
			{
				result = JSONSerializer.Deserialize<T>(www.text);
			}
			catch (Exception e)
			{
				// Here Status is already DONE when failed runs. On the network error path, failed
				// sees ERROR_UNKNOWN.
				Status = RequestStatus.DONE;
				if (failed != null) failed("parse error: " + e.Message);
				yield break;
			}
			jsonResponce(www, result);
		}
		Status = RequestStatus.DONE;
	}

	private static WWW createWWW(string url, bool withEncrypt, Hashtable postData)
	{
		var headers = new Hashtable();
		if (CookieManager.HasCookie())
		{
			// The header has the form cookie name, '=', main token, and is sent only when
			// CookieManager holds a cookie.
			headers["Cookie"] = CookieManager.GetCookieName() + "=" + CookieManager.GetMainToken();
		}
		if (postData == null)
		{
			return new WWW(url, null, headers);
		}

		var form = new WWWForm();
		if (withEncrypt)
		{
			// Builds a URL-escaped query: a=1 and b="x y" give a=1&b=x%20y, in Hashtable order.
			// The query is encrypted and posted as the single field data.
			string query = string.Join("&", postData.Keys.Cast<object>().Select(k =>
				Uri.EscapeDataString(k.ToString()) + "=" + Uri.EscapeDataString(toString(postData[k]))).ToArray());
			form.AddField(ENCRYPT_FIELD, AES.EncryptSharedKey(query));
		}
		else
		{
			foreach (DictionaryEntry entry in postData)
			{
				form.AddField(entry.Key.ToString(), toString(entry.Value));
			}
		}
		// Copies the form's own headers, such as its content type, onto the request headers.
		foreach (DictionaryEntry entry in form.headers)
		{
			headers[entry.Key] = entry.Value;
		}
		return new WWW(url, form.data, headers);
	}

	private static string toString(object value)
	{
		return value == null ? string.Empty : value.ToString();
	}

	// サーバーから新しいCookieが来たら保存する
	private void storeCookie()
	{
		string cookie;
		// The stored cookie is replaced only when SET-COOKIE is present and CookieManager accepts
		// it.
		if (www.responseHeaders != null && www.responseHeaders.TryGetValue("SET-COOKIE", out cookie)
			&& CookieManager.I.IsValidCookie(cookie))
		{
			CookieManager.SetCookie(cookie);
		}
	}
}
