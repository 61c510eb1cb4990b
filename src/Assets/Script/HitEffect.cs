using UnityEngine;
using System.Collections;

public class HitEffect : MonoBehaviour {

	public float	DestroyTime ;			//消える時間

	// Use this for initialization
	void Start () {
		StartCoroutine("OutCheck");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator OutCheck() {
		yield return new WaitForSeconds( DestroyTime ) ;
		Destroy( gameObject );
	}
}
