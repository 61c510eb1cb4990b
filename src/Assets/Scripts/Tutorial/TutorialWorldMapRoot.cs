/*
 * Handles iTween's OnScaleComplete message by restarting the map root move on the
 * TutorialMapCamera found by GetComponentInParents.
 */
using UnityEngine;

public class TutorialWorldMapRoot : MonoBehaviour
{
	void OnScaleComplete()
	{
		gameObject.GetComponentInParents<TutorialMapCamera>().MovingRoot();
	}
}
