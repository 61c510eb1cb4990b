/*
 * Keeps icon transforms parented under this object, each in an integer slot, and moves them
 * between a diagonal stack and a four-column grid. Add takes the icon out of any layout above it,
 * reparents it here and stores it by slot. Collapse, CollapseWithAnimation and GetWorldPositionFor
 * all place slot k at m_Origin + k * m_Offset. ExpandWithAnimation spreads the icons out from the
 * lowest-keyed one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class World_IconLayout : MonoBehaviour
{    
	[SerializeField]	private Vector3 m_Origin	= new Vector3( 40.0f, 0.0f, -300.0f );
	[SerializeField]	private Vector3 m_Offset	= new Vector3(  5.0f, -5.0f,    5.0f );

	private Dictionary<int, Transform> mIcons = new Dictionary<int, Transform>();

	public void Add( int index, Transform t )
	{
		if( t == null )
		{
			return;
		}

		// When an ancestor of the icon holds a layout, which may be this one, the icon is first
		// removed from it, so it does not stay listed under its old slot.
		World_IconLayout oldParent =  t.gameObject.GetComponentInParents<World_IconLayout>();
		if( oldParent != null )
		{
			oldParent.Remove( t );
		}

		t.parent = transform;

		// A slot that is already taken is overwritten, and its previous icon stays parented here.
		if ( !mIcons.ContainsKey( index ) )
		{
			mIcons.Add( index, null );
		}

		mIcons[ index ] = t;

	}

	public void Remove( Transform t )
	{
		// Scans by value, so only the first slot holding this transform is cleared; unknown
		// transforms are ignored.
		bool found = false;
		int index = 0;
		foreach( var kvp in mIcons )
		{
			if( kvp.Value == t )
			{
				found = true;
				index = kvp.Key;
				break;
			}
		}

		if( found )
		{
			mIcons[index].parent = null;
			mIcons.Remove( index );
		}
	}

	public void Collapse( )
	{
		foreach( var kvp in mIcons )
		{
			// Example: key 2 gives (40,0,-300) + 2*(5,-5,5) = (50,-10,-290), so higher keys step
			// right, down and back.
			Vector3 offset = m_Origin + (float)kvp.Key * m_Offset;
			kvp.Value.localPosition = offset;
		}
	}
	public IEnumerator CollapseWithAnimation( )
	{
		if( mIcons.Count == 0 )
		yield break;

		foreach( var kvp in mIcons )
		{
			Vector3 pos = m_Origin + (float)kvp.Key * m_Offset;
			// The tweens only start here; the coroutine ends at once and does not wait for them to
			// finish.
			iTween.MoveTo( kvp.Value.gameObject, iTween.Hash( "position", pos, "time", 0.1f, "isLocal", true, "easetype", iTween.EaseType.linear ) );
		}
	}

	public IEnumerator ExpandWithAnimation( )
	{
		if( mIcons.Count == 0 ) yield break;

		int firstIndex = int.MaxValue;
		foreach( var kvp in mIcons )
		{
			if( kvp.Key < firstIndex )	firstIndex = kvp.Key;
		}

		Vector3 origin = mIcons[firstIndex].localPosition;

		foreach( var kvp in mIcons )
		{
			// Slots are counted from the lowest key. Example: relative slot 5 goes to column 1,
			// row 1, at origin + (42,-42,-20) and takes 0.25 s. Later slots arrive later, and the
			// first takes zero time.
			int index = kvp.Key - firstIndex;
			int iX = index % 4;
			int iY = index / 4;
			Vector3 pos = origin + new Vector3( iX * 42, iY * -42, -20.0f );
			iTween.MoveTo( kvp.Value.gameObject, iTween.Hash( "position", pos, "time", 0.05f * index, "isLocal", true, "easetype", iTween.EaseType.linear ) );
		}
	}

	public Vector3 GetWorldPositionFor( int index )
	{
		Vector3 localpos = m_Origin + (float)index * m_Offset;
		return transform.TransformPoint( localpos );
	}

	void OnDestroy( )
	{
		mIcons.Clear();
	}

	public int IconNum { get { return mIcons.Count; } }
}
