/*
 * Groups icon transforms into lists by stage id. The indexer returns a new array copy of one
 * stage's icons, or null when nothing was added for that stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class World_IconList
{
	private Dictionary<int, List<Transform>> mList = new Dictionary<int, List<Transform>>( );

	public void Add( int stageId, Transform icon )
	{
		if( ! mList.ContainsKey( stageId ) )
		{
			mList.Add( stageId, new List<Transform>() );
		}

		mList[ stageId ].Add( icon );
	}
	public void Clear( )
	{
		mList.Clear();
	}

	public Transform[] this[int stageId] 
	{
		get
		{
			List<Transform> val = null;
			if( mList.TryGetValue( stageId, out val ) )
			{
				return val.ToArray();
			}
			else
			{
				return null;
			}
		}
	}

}
