/*
 * Lets the player pan and pinch the world map and keeps the map within a scroll range. AddMap puts
 * each world's three layers 1080 units apart under the front parent and two background parents.
 * SetScrollRange turns a span of world ids into a tight range and a wider expanded one. Update
 * drives the touch components, snaps the front layer back inside the expanded range, and eases it
 * toward the tight range once no finger is down. SetPosition brings a world point to the parent's
 * origin and clamps it at once.
 */
using System.Collections;
using UnityEngine;

public class World_MapController : MonoBehaviour
{
	/// <summary>
	/// Width of one world's map: world n is placed at x = 1080 * (n - 1).
	/// </summary>
	static readonly float MAP_INTERVAL = 1080;
	/// <summary>
	/// Offsets this short or shorter are treated as already inside the range.
	/// </summary>
	static readonly float CONSTRAIN_THRESHOLD = 0.001f;
	
	
	[SerializeField]	private Transform	m_MapFront;
	[SerializeField]	private Transform	m_MapBg1;
	[SerializeField]	private Transform	m_MapBg2;
	[SerializeField]	private TouchTranslate	m_MapTranslate;
	[SerializeField]	private PinchScale		m_MapScale;

	private Bounds mRange;
	private Bounds mRangeExpanded;
	private Bounds mScreenBoudns;
	private bool mControllerEnabled = true;

	private MapObjectList mMapObjects = new MapObjectList();

	
	void Start()
	{
		Camera cam = GameObject.Find( "GUICamera" ).GetComponent<Camera>();

		if ( m_MapTranslate != null ) m_MapTranslate.Camera = cam;
		if ( m_MapScale != null ) m_MapScale.Camera = cam;
		
		mScreenBoudns = new Bounds();
		mScreenBoudns.center = Vector3.zero;
		// The screen rectangle is centred at the origin. Example: orthographicSize 480 with aspect
		// 0.5625 gives 540 by 960.
		mScreenBoudns.size = new Vector3( cam.orthographicSize * cam.aspect * 2, cam.orthographicSize * 2, 1 );
	}

	// Map追加
	public void AddMap( int worldId, MapObject map )
	{
		// Each layer gets its own parent, so the front layer and the two background layers can be
		// moved separately. Example: world 3 puts all three layers at x = 2160.
		TransformExtension.AddChild( m_MapFront, map.Bg1, true );
		TransformExtension.AddChild( m_MapBg1,   map.Bg2, true );
		TransformExtension.AddChild( m_MapBg2,   map.Bg3, true );
		mMapObjects.Add( worldId, map );
		
		Vector3 bg1 = new Vector3( MAP_INTERVAL * ( worldId - 1 ), 0, 0 );
		Vector3 bg2 = new Vector3( MAP_INTERVAL * ( worldId - 1 ), 0, 0 );
		Vector3 bg3 = new Vector3( MAP_INTERVAL * ( worldId - 1 ), 0, 0 );
		map.Bg1.localPosition = bg1;
		map.Bg2.localPosition = bg2;
		map.Bg3.localPosition = bg3;
	}
	
	public MapObject GetMap( int worldId )
	{
		if ( mMapObjects.Exists( worldId ) )
			return mMapObjects[ worldId ];
		return null;
	}
	
	public void ClearMap()
	{
		mMapObjects.DestroyAll();
	}

	// スクロール可能範囲を指定する
	public void SetScrollRange( float start, float end )
	{
		// Example: start 1, end 5 gives x from 0-540-130 = -670 to 4*1080+540+130 = 4990, and y
		// from -540-160-220 = -920 to 540+160-220 = 480.
		float specifySize = 130;
		float offsetX = 0;
		float specifyHeight = 160;
		float offsetY = -220;
		
		// 左下
		Vector3 min = new Vector3( ( start - 1 ) * MAP_INTERVAL - MAP_INTERVAL * 0.5f - specifySize + offsetX , -MAP_INTERVAL * 0.5f - specifyHeight + offsetY, 0 );
		// 右上
		Vector3 max = new Vector3( ( end - 1 ) * MAP_INTERVAL + MAP_INTERVAL * 0.5f + specifySize + offsetX, MAP_INTERVAL * 0.5f + specifyHeight + offsetY, 0 );
		
		Bounds range = new Bounds( min, Vector3.zero );
		range.Encapsulate( max );
		mRange = range;
		
		float expandX = 180;
		float expandY = 60;
		
		// The expanded range adds 180 on each side and 60 above and below. Update lets a drag
		// stretch this far before the hard clamp applies.
		min.x -= expandX;
		min.y -= expandY;
		max.x += expandX;
		max.y += expandY;

		range = new Bounds( min, Vector3.zero );
		range.Encapsulate( max );
		mRangeExpanded = range;
	}
	
	public void SetPosition( Vector3 worldPosition )
	{
		// Shifts the front layer so the given point lands at its parent's origin, keeping its
		// depth, then clamps it to the tight range.
		Vector3 pos = m_MapFront.localPosition - m_MapFront.parent.InverseTransformPoint( worldPosition );
		pos.z = m_MapFront.localPosition.z;
		m_MapFront.localPosition = pos;
		
		Vector3 constrainOffset = calculateConstrainOffset( mRange );
		if ( constrainOffset.magnitude > CONSTRAIN_THRESHOLD )
		{
			m_MapFront.localPosition += constrainOffset;
		}
	}
	
	public IEnumerator SetPositionWithAnimation( Vector3 worldPosition, float time )
	{
		Vector3 fromPos = m_MapFront.localPosition;
		// SetPosition is used only to work out the clamped target. The start position is then
		// restored so the tween can move from it, and the coroutine waits the tween's duration.
		SetPosition( worldPosition );
		Vector3 toPos = m_MapFront.localPosition;
		m_MapFront.localPosition = fromPos;
		
		iTween.MoveTo( m_MapFront.gameObject,
		               iTween.Hash( "position", toPos, "time", time, "easetype", iTween.EaseType.easeInOutQuad, "islocal", true ) );

		yield return new WaitForSeconds( time );
	}
	
	public bool IsUnderControl
	{
		get
		{
			// A drag counts only once it has started; a pinch counts until it is released.
			if ( m_MapTranslate != null && m_MapTranslate.enabled &&
			     m_MapTranslate.Status != TouchTranslate.TouchStatus.UP && m_MapTranslate.DragStarted )
				return true;
			if ( m_MapScale != null && m_MapScale.enabled &&
			     m_MapScale.Status != PinchScale.PinchStatus.UP )
				return true;
			return false;
		}
	}
	
	public bool ControllerEnabled
	{
		get
		{
			return mControllerEnabled;
		}
		set
		{
			// Only the touch components are switched, so Update still enforces the range while
			// input is off.
			mControllerEnabled = value;
			if ( m_MapTranslate != null ) m_MapTranslate.enabled = value;
			if ( m_MapScale != null ) m_MapScale.enabled = value;
		}
	}
	
	void Update()
	{
		// Runs each touch component manually when it has not updated yet this frame, so its
		// movement is applied before the range check below.
		if( m_MapTranslate != null && !m_MapTranslate.IsUpdated )
		{
			m_MapTranslate.Update();
		}
		if( m_MapScale != null && !m_MapScale.IsUpdated )
		{
			m_MapScale.Update();
		}

		// 座標を制約内に丸める
		Vector3 constrainOffset = calculateConstrainOffset( mRangeExpanded );
		if ( constrainOffset.magnitude > CONSTRAIN_THRESHOLD )
		{
			m_MapFront.localPosition += constrainOffset;
		}
		if ( Input.touchCount == 0 )
		{
			constrainOffset = calculateConstrainOffset( mRange );
			if ( constrainOffset.magnitude > CONSTRAIN_THRESHOLD )
			{
				Vector3 constrainedPos = m_MapFront.localPosition + constrainOffset;
				m_MapFront.localPosition = Vector3.Lerp( m_MapFront.localPosition, constrainedPos, Time.deltaTime * 10 );
			}
		}
	}
	
	// boundsが制約内に入るためのVectorを求める
	private Vector3 calculateConstrainOffset( Bounds bounds )
	{
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		
		// Both corners are in m_MapFront's local space and are converted to this object's space to
		// compare with the screen rectangle. The Vector2 result becomes a Vector3 with z = 0, so
		// depth never changes.
		min = base.transform.InverseTransformPoint( m_MapFront.TransformPoint( min ) );
		max = base.transform.InverseTransformPoint( m_MapFront.TransformPoint( max ) );
		
		return calculateConstrainOffset( min, max );
	}
	
	private Vector2 calculateConstrainOffset( Vector3 min, Vector3 max )
	{
		// Returns the shift that brings the range's corners back within the screen rectangle,
		// after that rectangle has been widened on any axis where the range is larger than the
		// screen.
		Vector2 actualmin   = new Vector2( min.x, min.y );
		Vector2 actualmax   = new Vector2( max.x, max.y );
		Vector2 expandedmin = new Vector2( mScreenBoudns.min.x, mScreenBoudns.min.y );
		Vector2 expandedMax = new Vector2( mScreenBoudns.max.x, mScreenBoudns.max.y );
		Vector2 offset      = Vector2.zero;
		
		//タッチを外しても焦点が中心にくるように修正
		float cameraSizeX = actualmax.x - actualmin.x;
		float cameraSizeY = actualmax.y - actualmin.y;
		float realSizeX = expandedMax.x - expandedmin.x;
		float realSizeY = expandedMax.y - expandedmin.y;
		// Example: a 540-wide screen (-270..270) and a 1000-wide range give diff 460 and limits
		// -730..730. The range's left edge then stays between -730 and -270, so the screen stays
		// inside the map. A range narrower than the screen must instead fit within it.
		if ( cameraSizeX > realSizeX )
		{
			float diffX = cameraSizeX - realSizeX;
			expandedmin.x -= diffX;
			expandedMax.x += diffX;
		}
		if ( cameraSizeY > realSizeY )
		{
			float diffY = cameraSizeY - realSizeY;
			expandedmin.y -= diffY;
			expandedMax.y += diffY;
		}
		
		// 座標が制約外でないことをチェックし、
		// 制約外なら必要な移動量を求める
		// 左が外れている
		if ( actualmin.x < expandedmin.x)
		{
			offset.x += expandedmin.x - actualmin.x;
		}
		
		// 右が外れている
		if( actualmax.x > expandedMax.x )
		{
			offset.x -= actualmax.x - expandedMax.x;
		}
		
		// 下が外れている
		if( actualmin.y < expandedmin.y )
		{
			offset.y += expandedmin.y - actualmin.y;
		}
		
		// 上が外れている
		if( actualmax.y > expandedMax.y )
		{
			offset.y -= actualmax.y - expandedMax.y;
		}
		
		return offset;
	}

	void OnDestroy()
	{
		StopAllCoroutines();
	}

}
