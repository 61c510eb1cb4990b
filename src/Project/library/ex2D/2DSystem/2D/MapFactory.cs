/*
 * A singleton that instantiates the pieces of a map: three background layers, the road line, stage
 * markers, stage buttons and decorations. Callers position and parent the returned objects; of the
 * layer methods, only CreateFrontLayer acts on its locked flag.
 */
using UnityEngine;
using Vectrosity;

public class MapFactory : Singleton<MapFactory>
{
	[SerializeField] Material m_MatBgBlack;
	public Material LineMaterial;
	public GameObject StagePointPrefab;
	public GameObject InvisibleStagePointPrefab;
	public GameObject StageButtonPrefab;
	private const int MAP_FRONT_SPRITE_INDEX = 0;
	private const int MAP_BACK1_SPRITE_INDEX = 1;
	private const int MAP_BACK2_SPRITE_INDEX = 2;

	public GameObject CreateFrontLayer( GameObject prefab, bool locked = false )
	{
		GameObject go = GameObject.Instantiate( prefab ) as GameObject;

		// Renderer.materials returns a copy, so a new array is filled with the black material in
		// every slot and then assigned back.
		if( locked )
		{
			MeshRenderer renderer = go.GetComponent<MeshRenderer>();
			var mats = new Material[ renderer.materials.Length ];
			for( int i = 0, max = mats.Length; i < max; ++i )
			{
				mats[ i ] = m_MatBgBlack;
			}
			renderer.materials = mats;
		}

		return go;
	}

	public GameObject CreateBackLayer1( GameObject prefab, bool locked = false )
	{
		GameObject go = GameObject.Instantiate( prefab ) as GameObject;

		return go;
	}

	public GameObject CreateBackLayer2( GameObject prefab, bool locked = false )
	{
		GameObject go = GameObject.Instantiate( prefab ) as GameObject;

		return go;
	}

	public VectorLine CreateRoad( Vector3[] controlPoints, Camera cam )
	{
		int maxVertexCount = 100;
		// Width scales with screen height against 480 pixels: at 1080 pixels high the line is 20 ×
		// 2.25 = 45.
		var lineWidth = 20.0f * ( Screen.height / 480.0f );
		// The buffer holds maxVertexCount + 1 = 101 points, enough for a spline of 100 segments.
		VectorLine road = new VectorLine( "map_road", new Vector3[maxVertexCount + 1], LineMaterial, lineWidth, LineType.Continuous, Joins.Weld );
		VectorLine.SetCamera3D( cam );
		// The false argument keeps the spline open, so it does not loop back from the last point
		// to the first.
		road.MakeSpline( controlPoints, maxVertexCount, false );
		road.Draw3D();
		road.SetTextureScale( 1.0f );

		return road;
	}

	public GameObject CreateStagePoint( Vector3 position, bool visible = true )
	{
		// visible picks between the visible and the invisible marker prefab.
		GameObject go = GameObject.Instantiate( visible ? StagePointPrefab : InvisibleStagePointPrefab ) as GameObject;
		go.transform.localPosition = position;
		return go;
	}

	public GameObject CreateStageButton( Vector3 position )
	{
		GameObject go = GameObject.Instantiate( StageButtonPrefab ) as GameObject;
		go.transform.localPosition = position;
		return go;
	}

	public GameObject CreateDecoration( GameObject prefab, Vector3 position, bool locked = false )
	{
		GameObject go = GameObject.Instantiate( prefab ) as GameObject;
		go.transform.localPosition = position;
		return go;
	}
}
