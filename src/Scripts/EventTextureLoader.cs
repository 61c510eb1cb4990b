/*
 * Creates a TextureLoader on a new GameObject, copying url, timeout and callbacks into its fields,
 * and wraps onLoad so each texture is renamed with the event id before the caller gets it.
 */
using System;
using UnityEngine;

public class EventTextureLoader : TextureLoader
{
	public static EventTextureLoader LoadEventThumbnail(int id, string url, float timeout = 0f
	                                , Action<Texture2D> onLoad=null
	                                , Action<string> onError=null
	                                , Action<float> onProgressChanged=null )
	{
		EventTextureLoader loader = new GameObject("EventTextureLoader").AddComponent<EventTextureLoader>();
		loader.mUrl = url;
		loader.mTimeout = timeout;
		loader.mOnLoad = t => {
			// For example, id 12 gives event-thumbnail12.
			t.name = "event-thumbnail"+id.ToString();
			if( onLoad != null ) {
				onLoad( t );
			}
		};
		loader.mOnError = onError;
		loader.mOnProgressChanged = onProgressChanged;


		return loader;
	}
}
