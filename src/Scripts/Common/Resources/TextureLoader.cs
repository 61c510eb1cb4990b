/*
 * Downloads a texture on a throwaway GameObject and reports the outcome through callbacks. Load
 * creates the object and stores the settings, and Unity then runs Start, which switches to a
 * cached local file when ImageCache has one and starts the WWW request. The coroutine polls once
 * per frame until the request finishes, fails or times out. After that it calls onError or onLoad
 * and destroys the object. OnDestroy and Cancel both dispose the request, so teardown works the
 * same either way.
 */
using UnityEngine;
using System.Collections;

public class TextureLoader : MonoBehaviour
{
	protected string mUrl;
	protected float mTimeout;
	bool mIsCache = false;

	float mTime;
	protected System.Action<Texture2D> mOnLoad;
	protected System.Action<string> mOnError;
	protected System.Action<float> mOnProgressChanged;

	WWW mWWW;

	/// <summary>
	/// Settings are stored before Start runs on a later frame, so derived loaders can still
	/// overwrite them after AddComponent.
	/// </summary>
	public static TextureLoader Load(string url, float timeout = 0.0f, System.Action<Texture2D> onLoad = null, System.Action<string> onError = null, System.Action<float> onProgressChanged = null)
	{
		var loader = new GameObject("TextureLoader").AddComponent<TextureLoader>();
		loader.mUrl = url;
		loader.mTimeout = timeout;
		loader.mOnLoad = onLoad;
		loader.mOnError = onError;
		loader.mOnProgressChanged = onProgressChanged;

		return loader;
	}

	public void Cancel()
	{
		StopAllCoroutines();

		if (mWWW != null)
		{
			mWWW.Dispose();
			mWWW = null;
		}

		Destroy(gameObject);
	}

	// Use this for initialization
	void Start()
	{
		// A cached URL is rewritten to its file URL, and mIsCache is set so the cached bytes are
		// not written back again.
		if (ImageCache.URLisCached(mUrl))
		{
			mUrl = ImageCache.URLToFileUrl(mUrl);
			mIsCache = true;
		}
		mWWW = new WWW(mUrl);
		StartCoroutine(loadCoroutine());
	}

	IEnumerator loadCoroutine()
	{
		mTime = 0.0f;
		// Waits one frame before the first isDone check.
		yield return null;

		while (mWWW.isDone == false && string.IsNullOrEmpty(mWWW.error))
		{
			mTime += Time.deltaTime;
			// A timeout of zero or less disables the limit; with 5, about five seconds of frame
			// time ends the load.
			if (mTimeout > 0f && mTime > mTimeout)
			{
				Debug.LogError("[TextureLoader] timeout: " + mUrl);
				if (mOnError != null) {
					mOnError("timeout");
				}
				Cancel();
				yield break;
			}
			yield return null;
		}

		if (string.IsNullOrEmpty(mWWW.error) == false)
		{
			Debug.LogError("[TextureLoader] failed: " + mUrl + "\n\t" + mWWW.error);
			if (mOnError != null) {
				mOnError(mWWW.error);
			}
		}
		else
		{
			if(mOnLoad != null) {
				// The cache is written only when an onLoad callback exists, so a loader with no
				// onLoad never fills the cache.
				if (mIsCache == false) {
					ImageCache.writeCache(mUrl, mWWW.bytes);
				}
				mOnLoad(mWWW.texture);
			}
		}
		mWWW.Dispose();
		mWWW = null;

		Destroy(gameObject);
	}

	void OnDestroy()
	{
		StopAllCoroutines();
		if (mWWW != null)
		{
			mWWW.Dispose();
			mWWW = null;
		}

		mOnLoad = null;
		mOnError = null;
		mOnProgressChanged = null;
	}
}
