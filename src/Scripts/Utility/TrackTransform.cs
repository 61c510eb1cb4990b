/*
 * Runs in edit mode too. Each LateUpdate it copies Target's local scale times Scale and places
 * this object at Target's position scaled per axis, plus PositionOffset scaled by the new scale.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrackTransform : MonoBehaviour
{
	public Transform Target;
	public Vector3 PositionOffset = Vector3.zero;
	public Vector3 PositionScale = Vector3.one;
	public float Scale = 1f;

	void LateUpdate()
	{
		if (Target == null)
		{
			return;
		}

		var tm = transform;

		tm.localScale = Target.localScale * Scale;
		tm.localPosition = Vector3.Scale(PositionOffset, tm.localScale) + Vector3.Scale(Target.localPosition, PositionScale);
	}
}
