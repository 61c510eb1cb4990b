/*
 * Pulses a block's scale between DefaultScale.x+LimitMinScale and DefaultScale.x+LimitMaxScale,
 * adding the same ScaleVal to every axis of the scale captured in Start. Move waits GameBase's
 * slow-wait interval each step and changes scale only while GameBase allows blocks to move.
 */
using UnityEngine;
using System.Collections;
using ex2D;

public class ScaleBlock : MonoBehaviour {
	private float TIME_SPAN = 1f;
	public bool IsChangeScale;
	private Vector3 DefaultScale;
	public float LimitMaxScale;
	public float LimitMinScale;
	public bool IsUpScale;
	private float ScaleVal;
	
	// Use this for initialization
	void Start () {
		if(IsChangeScale){
			DefaultScale = gameObject.transform.localScale;
			StartCoroutine("Move");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	private IEnumerator Move(){
		bool IsBlockMove = false;
		
		while(!IsBlockMove){
			yield return new WaitForSeconds(GameBase.GetInstance().getSlowWait());
			if(GameBase.GetInstance().getIsBlockMove() && IsChangeScale){
				if(IsUpScale){
					ScaleVal += TIME_SPAN*Time.deltaTime;
					// The direction flips only after the limit is reached, so the scale can
					// overshoot it by one step.
					if(gameObject.transform.localScale.x >= (DefaultScale.x + LimitMaxScale)){
						IsUpScale = false;
					}
				}else{
					ScaleVal -= TIME_SPAN*Time.deltaTime;
					if(gameObject.transform.localScale.x <= (DefaultScale.x + LimitMinScale)){
						IsUpScale = true;
					}
				}
				gameObject.transform.localScale = 
					new Vector3((DefaultScale.x + ScaleVal), (DefaultScale.y + ScaleVal), (DefaultScale.z + ScaleVal) );
			}
		}
	}
}
