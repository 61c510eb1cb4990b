/*
 * Builds equipment icon and atlas URLs from an id and loads them through the TextureLoader
 * pipeline. It also deletes the matching ImageCache entries. Each factory wraps the caller's
 * onLoad, so the texture is named and adjusted before the caller sees it.
 */
using UnityEngine;

public class SuitsTextureLoader : TextureLoader
{
    /// <summary>
    /// {0} is replaced with the equipment id, so id 12 loads ".../icon/12.png".
    /// </summary>
    private static readonly string ICON_URL = "http://" + HTTP.ASSET_HOST + "/img/equipment/icon/{0}.png";
    private static readonly string ATLAS_URL = "http://" + HTTP.ASSET_HOST + "/img/equipment/atlas/{0}.png";

    public static SuitsTextureLoader LoadIcon(
        int id, 
        float timeout = 0.0f, 
        System.Action<Texture2D> onLoad = null, 
        System.Action<string> onError = null, 
        System.Action<float> onProgressChanged = null)
    {
        var loader = new GameObject("SuitsTextureLoader").AddComponent<SuitsTextureLoader>();
        loader.mUrl = string.Format(ICON_URL, id);
        loader.mTimeout = timeout;
        // The wrapper makes mOnLoad non-null even when onLoad is null, so a fresh download is
        // always written to the cache.
        loader.mOnLoad = (t) =>
        {
            t.name = ("suits-icon" + id);
            // Only icons are set to clamp wrapping. Atlases keep their default wrap mode.
            t.wrapMode = TextureWrapMode.Clamp;
            if (onLoad != null)
            {
                onLoad(t);
            }
        };
        loader.mOnError = onError;
        loader.mOnProgressChanged = onProgressChanged;

        return loader;
    }

    public static SuitsTextureLoader LoadAtlas(
        int id,
        float timeout = 0.0f,
        System.Action<Texture2D> onLoad = null,
        System.Action<string> onError = null,
        System.Action<float> onProgressChanged = null)
    {
        var loader = new GameObject("SuitsTextureLoader").AddComponent<SuitsTextureLoader>();
        loader.mUrl = string.Format(ATLAS_URL, id);
        loader.mTimeout = timeout;
        loader.mOnLoad = (t) =>
        {
            t.name = ("suits-atlas" + id);
            if (onLoad != null)
            {
                onLoad(t);
            }
        };
        loader.mOnError = onError;
        loader.mOnProgressChanged = onProgressChanged;

        return loader;
    }

    public static void DeleteIconCache(int id)
    {
        // Uses the same format as LoadIcon so the cache key matches what was written.
        string url = (string.Format(ICON_URL, id));
        ImageCache.deleteCache(url);
    }

    public static void DeleteAtlasCache(int id)
    {
        string url = (string.Format(ATLAS_URL, id));
        ImageCache.deleteCache(url);
    }

    public static void DeleteAllCache()
    {
        // The templates are passed with their {0} placeholder still in place.
        ImageCache.deleteCacheDir(ICON_URL);
        ImageCache.deleteCacheDir(ATLAS_URL);
    }
}
