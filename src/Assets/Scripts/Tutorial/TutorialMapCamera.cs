/*
 * Moves the map root, which is the MapFactory singleton's GameObject, to positions on the tutorial
 * map. Awake polls once per frame until that root is found, and both placement coroutines wait for
 * it too. SetStageTutorialCamera snaps the root to a position. SetStageTutorialCameraMoving tweens
 * it with iTween and calls a one-shot callback when it arrives.
 */
using UnityEngine;
using System.Collections;

public class TutorialMapCamera : MonoBehaviour
{
	GameObject root;

	System.Action OnMoved;

	Vector3 movingGoalPos = Vector3.zero;

	void Awake()
	{
		StartCoroutine(GetRootObject());
	}

	IEnumerator GetRootObject()
	{
		// Waits one frame before each lookup until the MapFactory instance yields a root.
		while(root == null)
		{
			yield return null;
			root = Singleton<MapFactory>.Instance.gameObject;
		}
	}

	public void SetStageTutorialCamera(Vector3 goalPos)
	{
		StartCoroutine(SetRootPos(goalPos));
	}

	IEnumerator SetRootPos(Vector3 goalPos)
	{
		while(root == null)
		{
			yield return null;
		}
		root.transform.localPosition = goalPos;
	}

	/// <summary>
	/// Stores the goal and callback so the argument-free MovingRoot, called from
	/// TutorialWorldMapRoot, can restart the move toward the same goal.
	/// </summary>
	public void SetStageTutorialCameraMoving(Vector3 goalPos,System.Action act)
	{
		movingGoalPos = goalPos;
		OnMoved = act;
		MovingRoot();
	}
	
	public void MovingRoot()
	{
		StartCoroutine(MovingRoot(movingGoalPos));
	}

	IEnumerator MovingRoot(Vector3 goalPos)
	{

		while(root == null)
		{
			yield return null;
		}

		bool endFlag = false;
		iTween.MoveTo(root, iTween.Hash (
			"position", goalPos, "time", 0.5f, "isLocal", true, "easetype", iTween.EaseType.easeInOutCubic));

		while(endFlag == false)
		{
			yield return null;
			// Counts the move as finished within 1 unit of the goal, then snaps to the exact
			// position.
			endFlag = ((root.transform.localPosition - goalPos).magnitude < 1f);
		}

		root.transform.localPosition = goalPos;
		Debug.Log("Root Moving End");
		yield return null;

		if(OnMoved != null)
		{
			OnMoved();
		}
		// Cleared after the call so a later MovingRoot does not fire the same callback again.
		OnMoved = null;
	}


	void ScalingRoot()
	{
		// iTween sends OnScaleComplete to the root, where TutorialWorldMapRoot handles it.
		iTween.ScaleTo(root, iTween.Hash(
			"x", 0.75f, "y", 0.75f, "z", 0.75f, "time", 0.25f,
			"easetype", iTween.EaseType.easeInCubic, "oncomplete", "OnScaleComplete"
		));
	}
	void ScaleInRoot()
	{
		iTween.ScaleTo(root, iTween.Hash(
			"x", 1f, "y", 1f, "z", 1f, "time", 0.5f,
			"easetype", iTween.EaseType.linear
		));
	}
}
