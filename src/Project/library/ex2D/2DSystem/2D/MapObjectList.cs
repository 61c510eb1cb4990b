/*
 * Keeps built maps keyed by world id and destroys them one at a time or all together.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapObjectList
{
	public MapObject this[ int worldId ] {
		get {
			// An id that was never added throws KeyNotFoundException; check Exists first.
			return mList[ worldId ];
		}
	}

	public MapObjectList()
	{
	}

	public void Add( int worldId, MapObject o )
	{
		// Dictionary.Add throws for an id that is already present, so destroy the old map first.
		mList.Add( worldId, o );
	}

	public void Destroy( int worldId )
	{
		MapObject o = null;
		
		// Unknown world ids are ignored.
		if( mList.TryGetValue( worldId, out o ) )
		{
			o.Destroy();
			mList.Remove( worldId );
		}
	}
	
	public void DestroyAll()
	{
		foreach( MapObject o in mList.Values )
		{
			if( o != null )
			{
				o.Destroy();
 			}
		}
		// The list is cleared after the loop because removing entries during enumeration would
		// throw.
		mList.Clear();
	}

	public bool Exists( int worldId )
	{
		return mList.ContainsKey( worldId );
	}
	
	private Dictionary<int, MapObject> mList = new Dictionary<int, MapObject>();
}
