/*
 * Moves a block along a named iTween path, pausing or resuming it each frame according to GameBase
 * state. Start launches MoveControll, which pins z to -200 and loops until GameBase reports a
 * block clash; it then stops the tween. The tween is created by Init the first time block movement
 * is allowed. While the slow-wait value exceeds 0.01, the tween's duration is gradually doubled.
 * The enums turn Inspector choices into iTween ease and loop types.
 */
using UnityEngine;
using System.Collections;

public class BlockPathMove : MonoBehaviour {
	
	public float				MoveTime;
	
	public enum easeTypes{
		LINEAR,		//linear:
		OUT_CIRC,		//easeOutCirc:
		IN_CIRC,		//easeInCirc:
		INOUT_CIRC,		//easeInOutCirc:
		OUT_EXPO,		//easeOutExpo:
		IN_EXPO,		//easeInExpo:
		INOUT_EXPO,		//easeInOutExpo:
	}
	
	public enum loopTypes{
		LOOP,
		NONE,
		PINGPONG,
	}
	
	private float				speed;
	
	private bool				IsMove;
	private bool				IsInit;
	private bool				IsSlow;
	
	public loopTypes LoopType;
	public easeTypes EaseType;
	// Use this for initialization
	void Start () {
		StartCoroutine("MoveControll");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	// PUBLIC 外への処理登録
	
	public void Init(){
		gameObject.transform.position 
			= new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,-200);
		iTween.MoveTo(gameObject, iTween.Hash("looptype" , getLoopType() , "path" , iTweenPath.GetPath(gameObject.GetComponent<iTweenPath>().pathName ) , "time" , MoveTime , "easetype" , getEaseType() ));
		// speed holds the tween's initial duration, not a rate, and serves as the base for the
		// slowdown below.
		speed = gameObject.GetComponent<iTween>().time;
	}
	
	public void Move(){
		// Move and Stop take no target, unlike the per-object calls in MoveControll.
		iTween.Resume();
	}
	
	public void Stop(){
		iTween.Pause();
	}
	
	// PRIVATE
	
	IEnumerator MoveControll(){
		IsMove = true;
		gameObject.transform.position 
			= new Vector3(gameObject.transform.position.x,gameObject.transform.position.y,-200);
		while(IsMove){
			if(GameBase.GetInstance().getIsBlockClash()){
				iTween.Stop(gameObject);
				IsMove = false;
			}else	if(!GameBase.GetInstance().getIsGamePause())
			{
				if(GameBase.GetInstance().getIsMenuItem()){	
					if(!GameBase.GetInstance().getIsInGameStop()){
						if(GameBase.GetInstance().getIsBlockMove()){
							if(IsInit){//一時停止中
							iTween.Resume(gameObject);
						}
						if(!IsInit){//初期化前
							Init();
							IsInit = true;
						}else if(!IsSlow && GameBase.GetInstance().getSlowWait() > 0.01f){
							//---メニュー
							gameObject.GetComponent<iTween>().time+= speed/100;
							if(gameObject.GetComponent<iTween>().time >= speed*2){
								gameObject.GetComponent<iTween>().time = speed*2;
								IsSlow = true;
							}
						}
					}
					}	//一時停止中
					else{
						if(IsInit){
							iTween.Pause(gameObject);
						}
					}
				}	else		//進行停止中
				{
					if(IsInit){
						iTween.Pause(gameObject);
					}
				}
			}else	//ゲーム停止中
			{
				if(IsInit){
					iTween.Pause(gameObject);
				}
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Any value not listed falls back to linear.
	/// </summary>
	iTween.EaseType getEaseType(){
		switch(EaseType){
			case easeTypes.LINEAR:		return iTween.EaseType.linear;
			case easeTypes.OUT_CIRC:	return iTween.EaseType.easeOutCirc;
			case easeTypes.IN_CIRC:	return iTween.EaseType.easeInCirc;
			case easeTypes.INOUT_CIRC:	return iTween.EaseType.easeInOutCirc;
			case easeTypes.OUT_EXPO:	return iTween.EaseType.easeOutExpo;
			case easeTypes.IN_EXPO:	return iTween.EaseType.easeInExpo;
			case easeTypes.INOUT_EXPO:	return iTween.EaseType.easeInOutExpo;
		}
		return iTween.EaseType.linear;
	}
	
	/// <summary>
	/// Any value not listed falls back to no looping.
	/// </summary>
	iTween.LoopType getLoopType(){
		switch(LoopType){
			case loopTypes.LOOP:		return iTween.LoopType.loop;
			case loopTypes.NONE:		return iTween.LoopType.none;
			case loopTypes.PINGPONG:	return iTween.LoopType.pingPong;
		}
		return iTween.LoopType.none;
	}
}
