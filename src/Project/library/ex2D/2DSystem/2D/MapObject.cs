/*
 * Holds the transforms that make up one built map and destroys them together.
 * MapObjectBuilder.GetResult creates it from whatever the builder made, so any field may be null.
 */
using UnityEngine;

public class MapObject
{
	public Transform Bg1 {
		get {
			return mBg1;
		}
	}
	public Transform Bg2 {
		get {
			return mBg2;
		}
	}
	public Transform Bg3 {
		get {
			return mBg3;
		}
	}
	public Transform Porter {
		get {
			return mPorter;
		}
	}
	public Transform Checkpoint {
		get {
			return mCheckpoint;
		}
	}

	public MapObject( Transform bg1, Transform bg2, Transform bg3, Transform decorationRoot, Transform road, Transform stageRoot, Transform porter, Transform checkpoint, Transform buttonRoot )
	{
		mBg1 = bg1;
		mBg2 = bg2;
		mBg3 = bg3;
		mDecorationRoot = decorationRoot;
		mRoad = road;
		mStageRoot = stageRoot;
		mPorter = porter;
		mCheckpoint = checkpoint;
		mButtonRoot = buttonRoot;
	}

	public void Destroy()
	{
		// Each field is destroyed and then nulled, so a second Destroy call does nothing.
		destroyIfExists( ref mBg1 );
		destroyIfExists( ref mBg2 );
		destroyIfExists( ref mBg3 );
		destroyIfExists( ref mDecorationRoot );
		destroyIfExists( ref mRoad );
		destroyIfExists( ref mStageRoot );
		destroyIfExists( ref mPorter );
		destroyIfExists( ref mCheckpoint );
		destroyIfExists( ref mButtonRoot );
	}
	static void destroyIfExists( ref Transform t )
	{
		if( t != null ) {
			Object.Destroy( t.gameObject );
			t = null;
		}
	}

	public void SetLayer( int layer )
	{
		mBg1.gameObject.SetLayerRecursively( layer );
		mBg2.gameObject.SetLayerRecursively( layer );
		mBg3.gameObject.SetLayerRecursively( layer );
	}

	public Transform GetStagepoint( int stageId )
	{
		// BuildStage names stage markers by stage id, so stage 12 is the child "12". The
		// checkpoint marker under the same root is named by world id.
		return mStageRoot.Find( stageId.ToString() );
	}

	Transform mBg1;
	Transform mBg2;
	Transform mBg3;
	Transform mDecorationRoot;
	Transform mRoad;
	Transform mStageRoot;
	Transform mPorter;
	Transform mCheckpoint;
	Transform mButtonRoot;
}
