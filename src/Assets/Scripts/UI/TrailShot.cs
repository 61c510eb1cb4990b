/*
 * Draws a shot trail between two points. SetPositions places the object at the start and waits a
 * delay scaled by a frame count, then spawns hit effects and a stretched child trail. On the next
 * Update after that, the object jumps to the end point and destroys itself 0.4 seconds later.
 */
using UnityEngine;
using System.Collections;

public class TrailShot : MonoBehaviour {

	private Vector3 StartPos;
	private Vector3 EndPos;
	private bool IsEnable = false;
	private bool IsXend = false;
	private bool IsYend = false;
	public GameObject TrailChildObj;
	private bool IsBlockHit;

	public void SetPositions(Vector3 _start_pos,Vector3 _end_pos,int _waitFrame,bool _isBlockHit) {
		SetStartPosition(_start_pos.x,_start_pos.y,_start_pos.z);
		SetEndPosition(_end_pos.x,_end_pos.y,_end_pos.z);
		
		// IsBlockHit is stored after this call, but the coroutine has already paused on
		// WaitForSeconds, so EnableTrail still sees the new value.
		StartCoroutine("IsEnableCheck",_waitFrame);

		IsBlockHit = _isBlockHit;
	}

	private void SetStartPosition(float _sx,float _sy,float _sz) {
		StartPos = new Vector3(_sx,_sy,_sz);
		gameObject.transform.position = StartPos;
	}

	private void SetEndPosition(float _sx,float _sy,float _sz) {
		EndPos = new Vector3(_sx,_sy,_sz);
	}

	private IEnumerator IsEnableCheck(int _waitFrame) {
		// Each frame counts as 0.04 seconds, so a _waitFrame of 5 waits 0.2 s.
		float wait_time = 0.04f*_waitFrame;
		yield return new WaitForSeconds(wait_time);
		EnableTrail(_waitFrame);
	}

	private void EnableTrail(int _waitFrame) {
		// With a _waitFrame of 0, no hit effects are spawned, only the trail child.
		if(_waitFrame>=1) {
			RefrectEffectInstantiate();
			if(IsBlockHit) {
				EndHitEffectInstantiate();
			}else{
				RefrectEndInstantiate();
			}
		}

		// The child is stretched on y by 0.051 per frame; a _waitFrame of 5 gives a y scale of
		// 1.255.
		Singleton<GameBase>.GetInstance().GameBase_Instantiate_GameObject(TrailChildObj,this.gameObject.transform,StartPos.x,StartPos.y,StartPos.z,1f,1f+_waitFrame*0.051f,1f,"child");
		IsEnable = true;
	}

	/// <summary>
	/// Effects are parented to the default character and placed 200 units lower on z than the trail
	/// point.
	/// </summary>
	private void RefrectEffectInstantiate() {
		Singleton<GameBase>.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_RefrectHit",
		                                                    Singleton<GameBase>.GetInstance().getCharacterDefault().transform,StartPos.x,StartPos.y,StartPos.z-200f,1f,1f,1f,"EffectShot_RefrectHit");	
	}

	private void RefrectEndInstantiate() {
		Singleton<GameBase>.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_RefrectHit",
		                                                     Singleton<GameBase>.GetInstance().getCharacterDefault().transform,EndPos.x,EndPos.y,EndPos.z-200f,1f,1f,1f,"EffectShot_RefrectHit");	
	}

	private void EndHitEffectInstantiate() {
		Singleton<GameBase>.GetInstance().GameBase_HitEffect("Prefabs/Game/Human/EffectShot_Hit_01",
		                                                     Singleton<GameBase>.GetInstance().getCharacterDefault().transform,EndPos.x,EndPos.y,EndPos.z-200f,1f,1f,1f,"EffectShot_Hit_01");	
	}

	private void MoveTrail() {
		if(IsEnable) {
			// Both flags start false and are never reset, so this block runs only once. After it,
			// IsEnable is false, so later Updates do nothing.
			if(!IsXend && !IsYend) {
				if(StartPos.x < EndPos.x) {
					if(gameObject.transform.position.x >= EndPos.x) {
						IsXend = true;
					}
				}

				if(StartPos.y < EndPos.y) {
					if(gameObject.transform.position.y >= EndPos.y) {
						IsYend = true;
					}
				}

				if(StartPos.x >= EndPos.x) {
					if(gameObject.transform.position.x >= EndPos.x) {
						IsXend = true;
					}
				}

				if(StartPos.y >= EndPos.y) {
					if(gameObject.transform.position.y >= EndPos.y) {
						IsYend = true;
					}
				}

				gameObject.transform.position = EndPos;
				
				IsEnable = false;
				Destroy(gameObject,0.4f);
			}
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		MoveTrail();
	}

}
