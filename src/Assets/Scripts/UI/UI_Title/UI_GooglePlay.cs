/*
 * Slides a child exSprite between a hidden spot and an on-screen spot set by viewport coordinates,
 * using iTween. Awake caches the sprite. OnEnable shows it, works out both spots and places it at
 * the hidden one, so In and Out always tween toward the spots from the latest enable. OnDisable
 * hides the sprite.
 */
using UnityEngine;

/// <summary>
/// Googleプラスボタン演出制御.
/// </summary>
public class UI_GooglePlay : MonoBehaviour
{
	/// <summary>
	/// 演出位置（ 0.0～1.0 ）.
	/// </summary>
	[SerializeField] private Vector2 m_ViewportPosition = new Vector2( 0.99f, 0.02f );
	
	/// <summary>
	/// Googleプラス演出IN位置.
	/// </summary>
	private Vector3 mInPosition;

	/// <summary>
	/// Googleプラス演出OUT位置.
	/// </summary>
	private Vector3 mOutPosition;

	/// <summary>
	/// Googleプラスボタン演出Sprite.
	/// </summary>
    private exSprite mSprite;

    //--------------------------------------------------

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{
		//	スプライトを取得
		mSprite = gameObject.GetComponentInChildren<exSprite>();
	}

	//	------------------------------------------
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// Viewport coordinates map to local units 480 high, centred at 0, with the width scaled by
		// the aspect ratio. For example, x 0.99 on a 1920x1080 screen gives 0.49*480*1920/1080 ≈
		// 418.1, and y 0.02 gives -230.4.
		if( mSprite != null )
		{
			//	描画有効
			mSprite.enabled = true;
			
			//	演出位置計算
			mInPosition = new Vector3( ( m_ViewportPosition.x - 0.5f ) * 480.0f * Screen.width / Screen.height,
			                          ( m_ViewportPosition.y - 0.5f ) * 480.0f,
			                          mSprite.transform.localPosition.z );

			// Keeps the same x but uses y -480, below the bottom edge at -240, so the sprite
			// starts out of view.
			mOutPosition = new Vector3( ( m_ViewportPosition.x - 0.5f ) * 480.0f * Screen.width / Screen.height,
			                          -480.0f,
			                          mSprite.transform.localPosition.z );
			
			mSprite.transform.localPosition = mOutPosition;
		}
	}
	
	//	------------------------------------------
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		if( mSprite != null )
		{
			//	描画無効
			mSprite.enabled = false;
		}
	}
	
	//	------------------------------------------
	/// <summary>
	/// 演出開始.
	/// </summary>
	public void In()
	{
		if( mSprite == null ) return;

		// Spring easing makes the button overshoot and settle over 0.8 seconds.
		iTween.MoveTo( mSprite.gameObject,
		               iTween.Hash (
					        "position", mInPosition,
					        "isLocal", true,
					        "time", 0.8f,
					        "easetype", iTween.EaseType.spring
					   )
		);
	}

	//	------------------------------------------
	/// <summary>
	/// 演出終了.
	/// </summary>
	public void Out()
	{
		if( mSprite == null ) return;

		iTween.MoveTo( mSprite.gameObject,
		               iTween.Hash (
					        "position", mOutPosition,
					        "isLocal", true,
					        "time", 0.8f,
					        "easetype", iTween.EaseType.linear
					   )
		);
	}
}
