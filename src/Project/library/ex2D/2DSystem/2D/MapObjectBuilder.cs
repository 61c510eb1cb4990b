/*
 * Builds one world's map from a MapAsset step by step, then hands the created transforms to a
 * MapObject through GetResult. Each Build method first creates the background layers if they are
 * missing. The decoration, road, stage and button roots are parented under the front layer with
 * fixed z offsets. BuildStage and BuildCheckpoint create the shared stage and button roots lazily,
 * so the build calls can come in any order. Dispose only drops references; the scene objects live
 * on in the MapObject.
 */
using UnityEngine;
using System.Linq;
using System;

public class MapObjectBuilder : IDisposable
{
	public enum StageState
	{
		LOCKED,
		UNLOCKED,
		CLEARED,
	}

	/// <summary>
	/// Offsets relative to the front layer order the roots along z: decorations at -50, road at
	/// -200, stage points at -220 and buttons at -260.
	/// </summary>
	static readonly Vector3 DECORATIONS_OFFSET = new Vector3( 0, 0, -50 );
	static readonly Vector3 ROAD_OFFSET = new Vector3( 0, 0, -200 );
	static readonly Vector3 STAGEPOINT_OFFSET = new Vector3( 0, 0, -220 );
	static readonly Vector3 STAGEBUTTON_OFFSET = new Vector3( 0, 0, -260 );

	public MapObjectBuilder( int worldId, int startStageId, MapAsset asset, GameObject buttonReceiver, Camera cam )
	{
		mWorldId = worldId;
		mStartStageId = startStageId;
		mAsset = asset;
		mButtonReceiver = buttonReceiver;
		mCam = cam;
	}

	public void Dispose()
	{
		mAsset = null;
		mButtonReceiver = null;
		mCam = null;
		mBg1 = null;
		mBg2 = null;
		mBg3 = null;
		mDecorationRoot = null;
		mRoad = null;
		mStageRoot = null;
		mPorter = null;
		mCheckpoint = null;
		mButtonRoot = null;
		GC.SuppressFinalize( this );
	}

	public void BuildBackgrounds( bool locked = false )
	{
		mBg1 = MapFactory.GetInstance().CreateFrontLayer( mAsset.bg1, locked ).transform;
		mBg2 = MapFactory.GetInstance().CreateBackLayer1( mAsset.bg2, locked ).transform;
		mBg3 = MapFactory.GetInstance().CreateBackLayer2( mAsset.bg3, locked ).transform;
	}

	public void BuildDecorations()
	{
		// The fallback builds the layers unlocked, so call BuildBackgrounds(true) first if the
		// front layer should be locked.
		if( mBg1 == null ) BuildBackgrounds();

		mDecorationRoot = new GameObject( "decorations" ).transform;

		foreach( var d in mAsset.decorations ) {
			var dObj = UnityEngine.Object.Instantiate( d.prefab ) as GameObject;
			// The saved transform is applied to each instance before it is parented under the
			// root.
			d.transform.Serialize( dObj.transform );
			mDecorationRoot.AddChild( dObj.transform, true );
		}

		mDecorationRoot.localPosition = DECORATIONS_OFFSET;
		mBg1.AddChild( mDecorationRoot, true );
	}
	
	public void BuildRoad()
	{
		if( mBg1 == null ) BuildBackgrounds();

		// With fewer than two points no road is built, mRoad stays null, and MapObject.Destroy
		// skips it.
		if( mAsset.controlPoints.Length >= 2 ) {
			// Converting Vector2 to Vector3 gives each point a z of 0.
			Vector3[] controlPoints = mAsset.controlPoints.ToList().ConvertAll( p => ( Vector3 )p ).ToArray();
			mRoad = MapFactory.GetInstance().CreateRoad( controlPoints, mCam ).vectorObject.transform;
			mRoad.localPosition = ROAD_OFFSET;

			mBg1.AddChild( mRoad, true );
		}
	}
	
	public void BuildStage( int stageId, int starCount, StageState state )
	{
		if( mBg1 == null ) BuildBackgrounds();
		if( mStageRoot == null ) createStageRoot();
		if( mButtonRoot == null ) createButtonRoot();

		// Stage ids are offset by the world's first stage: with mStartStageId 11, stage 13 reads
		// stagePointIndices[2]. Ids outside that range throw.
		int pointIndex = mAsset.stagePointIndices[ stageId - mStartStageId ];
		var pos = mAsset.controlPoints[ pointIndex ];

		GameObject stage = MapFactory.GetInstance().CreateStagePoint( pos );
		// Naming the marker by stage id is what lets MapObject.GetStagepoint find it.
		stage.name = stageId.ToString();
		mStageRoot.AddChild( stage.transform, true );

		var button = MapFactory.GetInstance().CreateStageButton( pos );
		button.name = stageId.ToString();
		button.tag = "StagePoint";
		// The button's callbacks go to the receiver's EX2D_GUIController component.
		button.GetComponent<EX2D_Button>().CallBackClass = mButtonReceiver.GetComponent<EX2D_GUIController>();

		var b = button.GetComponent<StageButton>();
		b.SetStageId( stageId );
		switch( state ) {
		case StageState.LOCKED:		b.SetLocked();							break;
		case StageState.UNLOCKED:	b.SetUnlocked();						break;
		// The star count is set only for cleared stages.
		case StageState.CLEARED:	b.SetStarCount( starCount ); b.SetCleared();	break;
		}
		mButtonRoot.AddChild( button.transform, true );
	}

	public void BuildCheckpoint( bool visible )
	{
		if( mBg1 == null ) BuildBackgrounds();
		if( mStageRoot == null ) createStageRoot();
		if( mButtonRoot == null ) createButtonRoot();

		// check point
		{
			Vector2 pos = mAsset.checkpoint.position;
			// This is an invisible marker, named by world id rather than stage id.
			GameObject stage = MapFactory.GetInstance().CreateStagePoint( pos, false );
			stage.name = mWorldId.ToString();
			stage.transform.localPosition = pos;
			mCheckpoint = stage.transform;

			mStageRoot.AddChild( stage.transform, true );
		}
		// portal
		{
			Vector2 pos = mAsset.checkpoint.position;
			var button = UnityEngine.Object.Instantiate( mAsset.checkpoint.prefab ) as GameObject;
			button.name = mWorldId.ToString();
			button.tag = "CheckPoint";
			// The portal sits 20 units further along negative z than the checkpoint position.
			button.transform.localPosition = ( Vector3 )pos + new Vector3( 0, 0, -20 );
			button.GetComponent<EX2D_Button>().CallBackClass = mButtonReceiver.GetComponent<EX2D_GUIController>();
			// The portal is always created; when not visible it is only deactivated.
			button.SetActive( visible );
			mPorter = button.transform;

			mButtonRoot.AddChild( button.transform, true );
		}
	}

	void createStageRoot()
	{
		mStageRoot = new GameObject( "stages" ).transform;
		mStageRoot.localPosition = STAGEPOINT_OFFSET;

		mBg1.AddChild( mStageRoot, true );
	}
	void createButtonRoot()
	{
		mButtonRoot = new GameObject( "buttons" ).transform;
		mButtonRoot.localPosition = STAGEBUTTON_OFFSET;

		mBg1.AddChild( mButtonRoot, true );
	}

	public MapObject GetResult()
	{
		// Parts that were never built are passed as null, and MapObject.Destroy skips them.
		return new MapObject( mBg1, mBg2, mBg3, mDecorationRoot, mRoad, mStageRoot, mPorter, mCheckpoint, mButtonRoot );
	}

	int mWorldId;
	int mStartStageId;

	MapAsset mAsset;
	GameObject mButtonReceiver;
	Camera mCam;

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
