/*
 * Fires the character's power shot, and BeatHray also repeats it on a timer. The BeatShot
 * coroutine fires a power shot, a VALUESTAR sound and a Skill_NightFever effect every 0.48 seconds
 * of unpaused time. It ends after 5 seconds of unpaused time, or earlier when BeatShotEnd stops
 * it.
 */
using UnityEngine;
using System.Collections;

public class Skill_HRay : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void HRay(){
		Singleton<CharacterAction>.GetInstance ().PowerShot ();
	}

	public void BeatHray(){
		Singleton<CharacterAction>.GetInstance ().PowerShot ();
		// Stopping first means a repeated call restarts the timer instead of running two loops.
		StopCoroutine("BeatShot");
		StartCoroutine("BeatShot");
	}
	IEnumerator BeatShot(){
		Debug.Log ("RecoverTimer");
		bool IsBeatTimer = true;
		float beat_time = 0.0f;
		float beat_end = 0.0f;
		while(IsBeatTimer){
			
			if(!Singleton<GameBase>.GetInstance().getIsGamePause() && Singleton<GameBase> .GetInstance ().getIsMenuItem () && !Singleton<GameBase>.GetInstance().getIsInGameStop()){
				float deltaTime = Time.deltaTime;

				beat_time += deltaTime;
				Debug.Log("deltaTime   :   " + deltaTime);
				// Over 5 seconds at 0.48-second beats this gives about ten timed shots, on top of
				// the one BeatHray fires right away.
				if(beat_time >= 0.48f)
				{
					beat_time = 0f;
					Singleton<CharacterAction>.GetInstance().PowerShot();
					Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.VALUESTAR , 9999, false);
					// The effect is parented to the human, 24 units right of and 96 above its
					// position.
					Singleton<SkillController> .GetInstance ().SkillEffect (Singleton<SkillController>.GetInstance ().getHumanObjTransform () ,Singleton<SkillController>.GetInstance ().getHumanObjTransform ().position.x + 24 ,Singleton<SkillController>.GetInstance ().getHumanObjTransform ().position.y + 96 ,"Skill_NightFever");

				}

				beat_end += deltaTime;
				if(beat_end >= 5){
					IsBeatTimer = false;
				}
			}
			
			
			
			yield return null;
		}
	}

	public void BeatShotEnd(){
		StopCoroutine("BeatShot");
		
	}




}
