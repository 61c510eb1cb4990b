/*
 * Moves a Content transform along one axis by drag deltas, clamping Offset to the scrollable range
 * and raising OnScrolled after each move.
 */
using UnityEngine;

public enum
EX2D_ScrollView_Direction
{
	Horizontal,
	Vertical,
}

public enum
EX2D_ScrollView_ScrollType
{
	Bounce,
	Paging,
}

public delegate void EX2D_ScrollView_PageScrolled(EX2D_ScrollView aScrollView, int aPageIndex);

/// <summary>
/// ドラッグで中身（Content）をスクロールする
/// </summary>
public class EX2D_ScrollView : MonoBehaviour
{
	public EX2D_ScrollView_Direction Direction = EX2D_ScrollView_Direction.Vertical;
	public Transform Content;
	public float ViewLength = 600.0f;
	public float ContentLength;

	private int mScrolledFrame = -10;

	public float Offset { get; private set; }

	public event System.Action OnScrolled;

	public bool IsScrolling()
	{
		// True during the frame of the last scroll and the next one.
		return Time.frameCount - mScrolledFrame <= 1;
	}

	public void Scroll(Vector3 inputPosition, Vector3 deltaPosition)
	{
		Scroll(deltaPosition);
	}

	public void Scroll(Vector3 delta)
	{
		// 縦は上へのドラッグで下の項目が見える
		float d = Direction == EX2D_ScrollView_Direction.Vertical ? delta.y : -delta.x;
		// Example: ContentLength 1000 and ViewLength 600 give a maximum of 400; content shorter
		// than the view clamps to 0.
		Offset = Mathf.Clamp(Offset + d, 0.0f, Mathf.Max(0.0f, ContentLength - ViewLength));
		var p = Content.localPosition;
		if (Direction == EX2D_ScrollView_Direction.Vertical) p.y = Offset; else p.x = -Offset;
		Content.localPosition = p;
		mScrolledFrame = Time.frameCount;
		if (OnScrolled != null) OnScrolled();
	}

	public void ResetPosition()
	{
		Offset = 0.0f;
		// A zero delta applies the cleared Offset to Content and raises OnScrolled.
		Scroll(Vector3.zero);
	}
}
