/*
 * Caches one static instance per T: the first Awake stores itself, or, if GetInstance runs first,
 * FindObjectOfType supplies one. Either way Initialize runs at most once per object, guarded by
 * mInitialized.
 */
using UnityEngine;

/// <summary>
/// シーンに一つだけ存在するコンポーネントの基底クラス
/// Instance / I / GetInstance() はシーン上のインスタンスを返す（無ければ null）
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInstance;

	private bool mInitialized;

	public static T Instance
	{
		get { return GetInstance(); }
	}

	public static T I
	{
		get { return GetInstance(); }
	}

	public static T GetInstance()
	{
		if (mInstance == null)
		{
			// Lookup happens only on access; with no T in the scene, null is returned and the
			// search repeats on the next call.
			mInstance = FindObjectOfType(typeof(T)) as T;
			if (mInstance != null)
			{
				(mInstance as Singleton<T>).initializeOnce();
			}
		}
		return mInstance;
	}

	protected virtual void Awake()
	{
		// A second copy's Awake leaves the stored instance alone and skips Initialize.
		if (mInstance == null)
		{
			mInstance = this as T;
		}
		if (mInstance == this)
		{
			initializeOnce();
		}
	}

	private void initializeOnce()
	{
		if (mInitialized)
		{
			return;
		}
		mInitialized = true;
		Initialize();
	}

	/// <summary>
	/// 初回アクセス時に一度だけ呼ばれる
	/// </summary>
	protected virtual void Initialize()
	{
	}
}
