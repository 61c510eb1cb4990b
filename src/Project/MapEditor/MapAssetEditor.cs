/*
 * Loads a MapAsset into an editable scene hierarchy, lets callers add, insert, remove and tag
 * control points and decorations, and writes the edited state back with ApplyToAsset. Start finds
 * a MapFactory in the scene and builds three background layers through it. It then parents a
 * control point root and a decoration root under the front layer. mControlPoints keeps the ordered
 * points whose positions drive the road spline, and mDecorations maps each decoration instance to
 * its source prefab so ApplyToAsset can save both. Start must have run before the add, insert and
 * remove methods, because they use the roots and mFactory it sets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MapAssetEditor : MonoBehaviour
{
	public MapAsset Asset;

	/// <summary>
	/// ToArray returns a new array, so changing that array does not reorder the list that drives
	/// the road.
	/// </summary>
	public Transform[] ControlPoints {
		get {
			return mControlPoints.ToArray();
		}
	}
	/// <summary>
	/// Live keys of mDecorations; the value kept for each key is the prefab that ApplyToAsset
	/// saves.
	/// </summary>
	public IEnumerable<Transform> Decorations {
		get {
			return mDecorations.Keys;
		}
	}

	void Start()
	{
		// Without an asset or a MapFactory in the scene, Start returns early and the roots stay
		// unset.
		if( Asset == null ) return;
		mFactory = FindObjectOfType( typeof( MapFactory ) ) as MapFactory;
		if( mFactory == null ) return;

		mWorld = Asset.world;

		var bg1 = mFactory.CreateFrontLayer( Asset.bg1 ).transform;
		var bg2 = mFactory.CreateBackLayer1( Asset.bg2 );
		var bg3 = mFactory.CreateBackLayer2( Asset.bg3 );

		transform.AddChild( bg1, true );
		transform.AddChild( bg2.transform, true );
		transform.AddChild( bg3.transform, true );

		// 管制点
		{
			var go = new GameObject( "controlPoints" );
			// A z of -100 puts the control point root further along negative z than the decoration
			// root at -50, both relative to the front layer.
			go.transform.localPosition = new Vector3( 0.0f, 0.0f, -100.0f );
			bg1.AddChild( go.transform, true );

			mControlPointRoot = go.transform;

			// Points are appended in asset order, so list index equals asset index; the
			// stagePointIndices lookup below depends on that.
			for( int i = 0, max = Asset.controlPoints.Length; i < max; ++i )
			{
				AddControlPoint( Asset.controlPoints[ i ] );
			}
			// 道
			RedrawRoad();
			// ステージポイント
			foreach( var i in Asset.stagePointIndices ) AssignStage( mControlPoints[ i ] );
		}
		// 装飾
		{
			var go = new GameObject( "decorations" );
			go.transform.localPosition = new Vector3( 0.0f, 0.0f, -50.0f );
			bg1.AddChild( go.transform, true );

			mDecorationRoot = go.transform;

			// Each decoration is rebuilt from its prefab and then given its saved transform data.
			foreach( var d in Asset.decorations ) AddDecoration( d );
		}
	}

	/// <summary>
	/// Appends the point and renames every point so names follow list order. The road is not
	/// redrawn here; call RedrawRoad afterwards.
	/// </summary>
	public Transform AddControlPoint( Vector2 pos )
	{
		var cp = createControlPoint();
		cp.localPosition = ( Vector3 )pos;
		mControlPointRoot.AddChild( cp, true );
		mControlPoints.Add( cp );

		renameControlPoints();

		return cp;
	}
	public Transform AddControlPoint()
	{
		// A new point copies the last point's position: with points at (0,0) and (100,50), the
		// third starts at (100,50). With no points it starts at the origin.
		if( mControlPoints.Count > 0 ) return AddControlPoint( mControlPoints.Last().localPosition );
		return AddControlPoint( Vector2.zero );
	}
	public Transform InsertControlPointBefore( Transform cp )
	{
		// cp must already be in the list; otherwise IndexOf gives -1 and the indexer below throws.
		var index = mControlPoints.IndexOf( cp );
		var newCP = createControlPoint();
		// The new point starts on top of cp. Inserting at cp's index shifts cp and every later
		// point up by one, so inserting before index 2 makes the old point 2 become point 3.
		newCP.localPosition = mControlPoints[ index ].localPosition;
		mControlPointRoot.AddChild( newCP, true );
		mControlPoints.Insert( index, newCP );

		renameControlPoints();

		return newCP;
	}
	public Transform InsertControlPointAfter( Transform cp )
	{
		var index = mControlPoints.IndexOf( cp );
		var newCP = createControlPoint();
		newCP.localPosition = mControlPoints[ index ].localPosition;
		mControlPointRoot.AddChild( newCP, true );
		// index + 1 places the new point directly after cp in road order.
		mControlPoints.Insert( index + 1, newCP );

		renameControlPoints();
		
		return newCP;
	}
	public void RemoveControlPoint( Transform cp )
	{
		// The point is taken out of the list before renaming, so the remaining names stay
		// contiguous. Unity destroys the GameObject only at the end of the frame.
		mControlPoints.Remove( cp );
		Destroy( cp.gameObject );

		renameControlPoints();
	}
	Transform createControlPoint()
	{
		var go = new GameObject();
		// Map_ControlPoint rounds the point's transform to whole numbers every LateUpdate.
		go.AddComponent<Map_ControlPoint>();

		return go.transform;
	}
	void renameControlPoints()
	{
		for( int i = 0, max = mControlPoints.Count; i < max; ++i )
		{
			// Two-digit zero padding: index 7 gives controlPoint07 and index 123 gives
			// controlPoint123.
			mControlPoints[ i ].gameObject.name = string.Format( "controlPoint{0:D2}", i );
		}
	}

	public void RedrawRoad()
	{
		// A spline needs at least two points; with fewer, any road already drawn is left in place.
		if( mControlPoints == null || mControlPoints.Count < 2 ) return;

		var factory = FindObjectOfType( typeof( MapFactory ) ) as MapFactory;
		if( factory == null ) return;

		// The old line is destroyed first, so each redraw replaces the road instead of stacking a
		// second one.
		if( mRoad != null ) Vectrosity.VectorLine.Destroy( ref mRoad );

		var cam = Camera.main;
		// Positions are local to the control point root, which is why the new line object is
		// parented under that root.
		mRoad = factory.CreateRoad(
			mControlPoints.Select( t => t.localPosition ).ToArray(),
			cam );
		mControlPointRoot.AddChild( mRoad.vectorObject.transform, true );
	}

	public void AssignStage( Transform cp )
	{
		// The tag is set before the factory lookup, so IsStage and ApplyToAsset count the point as
		// a stage even when no marker is created.
		cp.gameObject.tag = "StagePoint";
		
		var factory = FindObjectOfType( typeof( MapFactory ) ) as MapFactory;
		if( factory == null ) return;

		// The marker sits at z -50 relative to its control point. It is named "StagePoint" so that
		// ResignStage can find it by child name.
		var pos = new Vector3( 0, 0, -50 );
		var stage = factory.CreateStagePoint( pos, true );
		stage.name = "StagePoint";
		cp.AddChild( stage.transform, true );
	}
	public void ResignStage( Transform cp )
	{
		cp.gameObject.tag = "Untagged";
		// Transform.Find searches the children of cp by name; a missing marker just leaves the tag
		// reset.
		var stage = cp.Find( "StagePoint" );
		if( stage != null ) Destroy( stage.gameObject );
	}
	public bool IsStage( Transform cp )
	{
		return cp.gameObject.tag == "StagePoint";
	}

	public Transform AddDecoration( GameObject prefab )
	{
		return createDecoration( prefab );
	}
	public Transform AddDecoration( Decoration data )
	{
		// The instance is created at the origin first, and the saved transform data then overrides
		// its placement.
		var deco = createDecoration( data.prefab );
		data.transform.Serialize( deco );
		return deco;
	}
	public void RemoveDecoration( Transform deco )
	{
		// Dictionary.Remove returns false for an unknown key, but the GameObject is destroyed
		// either way.
		mDecorations.Remove( deco );
		Destroy( deco.gameObject );
	}
	Transform createDecoration( GameObject prefab )
	{
		var go = mFactory.CreateDecoration( prefab, Vector3.zero );
		// Map_Decoration keeps the decoration's transform rounded to whole numbers while it is
		// edited.
		go.AddComponent<Map_Decoration>();
		mDecorationRoot.AddChild( go.transform, true );

		// Each call makes a new instance, so the key is new and Dictionary.Add does not meet a
		// duplicate.
		mDecorations.Add( go.transform, prefab );
		return go.transform;
	}

	void OnDrawGizmosSelected()
	{
		if( Asset == null ) return;

		// Gizmos are drawn only in play mode, because the list and root are filled in Start.
		if( Application.isPlaying )
		{
			// The root's matrix lets the spheres be drawn at local positions, with radius 20: cyan
			// for stage points and yellow for the rest.
			Gizmos.matrix = mControlPointRoot.localToWorldMatrix;
			foreach( var c in mControlPoints )
			{
				Gizmos.color = IsStage( c ) ? Color.cyan : Color.yellow;
				Gizmos.DrawWireSphere( c.localPosition, 20.0f );
			}
		}
	}

	public void ApplyToAsset()
	{
		// The cast to Vector2 drops each point's z.
		Asset.controlPoints = mControlPoints.Select( t => ( Vector2 )t.localPosition ).ToArray();

		// Indices follow list order, so stage-tagged points at positions 1 and 4 are saved as [1,
		// 4].
		Asset.stagePointIndices = mControlPoints
			.Where( t => t.gameObject.tag == "StagePoint" )
			.Select( t => mControlPoints.IndexOf( t ) )
			.ToArray();

		// Each decoration's current transform is captured with its prefab; the array takes the
		// dictionary's enumeration order.
		Asset.decorations = mDecorations.Select( kvp => new Decoration {
			prefab = kvp.Value,
			transform = ComponentData.FromComponent<TransformData>( kvp.Key ) }
		).ToArray();
	}

	int mWorld;

	Transform mControlPointRoot;
	Transform mDecorationRoot;
	List<Transform> mControlPoints = new List<Transform>();
	Dictionary<Transform, GameObject> mDecorations = new Dictionary<Transform, GameObject>();
	/// <summary>
	/// The road line currently drawn; RedrawRoad destroys it and creates its replacement.
	/// </summary>
	Vectrosity.VectorLine mRoad;

	MapFactory mFactory;
}
