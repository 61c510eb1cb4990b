/*
 * Transform helpers for reparenting and for setting one local position axis.
 */
using UnityEngine;

public static class TransformExtension
{
	public static void AddChild(this Transform parent, Transform child)
	{
		AddChild(parent, child, true);
	}

	/// <summary>
	/// 子に加える。keepLocal ならローカル座標・回転・スケールを保ったまま
	/// </summary>
	public static void AddChild(this Transform parent, Transform child, bool keepLocal)
	{
		// Local values are read before reparenting because setting parent keeps the world pose and
		// changes them; restoring them keeps a child at local (1,0,0) at (1,0,0) under the new
		// parent.
		var position = child.localPosition;
		var rotation = child.localRotation;
		var scale = child.localScale;
		child.parent = parent;
		if (keepLocal)
		{
			child.localPosition = position;
			child.localRotation = rotation;
			child.localScale = scale;
		}
	}

	public static void SetLocalX(this Transform t, float x)
	{
		// localPosition returns a copy, so the edited vector must be assigned back.
		var p = t.localPosition;
		p.x = x;
		t.localPosition = p;
	}

	public static void SetLocalY(this Transform t, float y)
	{
		var p = t.localPosition;
		p.y = y;
		t.localPosition = p;
	}

	public static void SetLocalZ(this Transform t, float z)
	{
		var p = t.localPosition;
		p.z = z;
		t.localPosition = p;
	}
}
