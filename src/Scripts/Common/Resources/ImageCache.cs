/*
 * Maps each image URL to a file under persistentDataPath/ImageCache, keyed by host plus path, and
 * checks, writes or deletes that file; every method derives the same path through cachePath.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// ダウンロードした画像を端末に保存する（URLのホストとパスをそのままディレクトリにする）
/// </summary>
public static class ImageCache
{
	private static string cachePath(string url)
	{
		var uri = new Uri(url.Replace("{0}", "_"));
		return Path.Combine(Path.Combine(Application.persistentDataPath, "ImageCache"), uri.Host + uri.AbsolutePath);
	}

	public static bool URLisCached(string url)
	{
		return File.Exists(cachePath(url));
	}

	public static string URLToFileUrl(string url)
	{
		return "file://" + cachePath(url);
	}

	public static void writeCache(string url, byte[] bytes)
	{
		string path = cachePath(url);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, bytes);
	}

	public static void deleteCache(string url)
	{
		File.Delete(cachePath(url));
	}

	// url のあるディレクトリごと消す
	public static void deleteCacheDir(string url)
	{
		// The whole folder goes, so other images cached beside this one, such as h/img/b.png, are
		// removed too.
		string dir = Path.GetDirectoryName(cachePath(url));
		if (Directory.Exists(dir))
		{
			Directory.Delete(dir, true);
		}
	}
}
