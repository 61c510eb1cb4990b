/*
 * Uses iTween to spin the object linearly to a Y rotation of 900 degrees over one second.
 */
using UnityEngine;

public class EffectAction : MonoBehaviour {

	void Start () {

		iTween.RotateTo(gameObject, iTween.Hash("y",900f,"time",1f,"easeType",iTween.EaseType.linear));
	}

	void Update () {
	
	}
}
