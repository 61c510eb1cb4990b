/*
 * Turns a block about its own z axis once the in-game stop flag clears, by SecondAngle degrees per
 * second while the block-move flag is set. Optionally it pauses for WaitTime after each WaitAngle
 * degrees turned, and reverses direction after ReturnAngle degrees since the last turn.
 */
using UnityEngine;
using System.Collections;
using ex2D;

public class RotateBlock : MonoBehaviour {

	public float SecondAngle;
	public bool IsRotation;
	public float ReturnAngle;
	public bool IsReturn;

	private float zp;
	private float DefaultAngle;
	private float move_angle;

	public float WaitAngle;
	public float WaitTime;
	private float move_wait;

	public bool IsWait;

	private float stepAngle;

	// Use this for initialization
	void Start () {
		if(IsRotation){
			DefaultAngle = gameObject.transform.eulerAngles.z;
			StartCoroutine("MoveWaiting");
		}
	}

	private IEnumerator MoveWaiting(){
		while(GameBase.GetInstance().getIsInGameStop()){
			yield return new WaitForSeconds (0);
		}

		GoMove();
	}

	private void GoMove(){
		StopCoroutine("MoveWaiting");
		StopCoroutine("Move");
		StartCoroutine("Move");
	}
	
	// Update is called once per frame
	void Update () {
	}

	private IEnumerator Move(){
		bool IsBlockMove = false;
		
		while(!IsBlockMove){
			yield return new WaitForSeconds(GameBase.GetInstance().getSlowWait());
			if(GameBase.GetInstance().getIsBlockMove() && IsRotation){
				stepAngle = SecondAngle*Time.deltaTime;
				move_angle += stepAngle;
				move_wait += stepAngle;

				//	停めたい角度まで行ったらストップ
				if(IsWait){
					if(CheckWaitAngle(move_wait)){
						// The wait runs before this pass's trimmed step is applied below.
						yield return new WaitForSeconds (WaitTime);
						move_wait = 0;	
					}
				}

				//	右から左へ指定した角度までクルクル回旋するだけ
				if(IsReturn){
					if(CheckReturnAngle(move_angle)){
						SecondAngle = -SecondAngle;
						// Resetting move_angle makes the next swing ReturnAngle degrees in the new
						// direction from the turn point.
						move_angle = 0;
					}
				}
				gameObject.transform.RotateAround(gameObject.transform.position, gameObject.transform.forward, stepAngle);
			}
		}
	}

	private bool CheckWaitAngle(float _move_wait){
		if(SecondAngle > 0){
			if(_move_wait >= WaitAngle){
				// Trims the step so the total lands on WaitAngle. For example, with WaitAngle 45,
				// a step of 10 that takes move_wait to 50 becomes 5.
				stepAngle = (stepAngle - (move_wait - WaitAngle));
				return true;
			}
		}else if(SecondAngle < 0){
			if(-_move_wait >= WaitAngle){
				stepAngle = (stepAngle + ((-move_wait) - WaitAngle));
				return true;
			}
		}else{

		}
		return false;
	}

	private bool CheckReturnAngle(float _move_angle){
		if(SecondAngle > 0){
			if(_move_angle >= ReturnAngle){
				return true;
			}
		}else if(SecondAngle < 0){
			if(-_move_angle >= ReturnAngle){
				return true;
			}
		}else{

		}
		return false;
	}
}
