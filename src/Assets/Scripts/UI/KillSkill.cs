/*
 * Checks the game state every frame. Once a skill break or game over is reported, it spawns the
 * SkillSoccerInit prefab at this object's position under the skill controller object, then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class KillSkill : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Stopping by name first prevents a second running copy. Stopping by name works here only
		// because the coroutine is also started by name.
		StopCoroutine("KillCheck");
		StartCoroutine("KillCheck");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private IEnumerator KillCheck() {
		bool IsLoop = true;
		
		while(IsLoop) {
			kill();//無条件で開始
			yield return null;
		}
	}

	private void kill() {
		if(Singleton<GameBase>.GetInstance().getIsSkillBreak() || Singleton<GameBase>.GetInstance().getIsGameOver()) {
			StopCoroutine("KillCheck");
			
			Singleton<GameBase>.GetInstance().GameBase_Instantiate("Prefabs/Game/Skill/SkillSoccerInit",
			                                                       Singleton<SkillController>.GetInstance().getSkillControllerObj().transform,
			                                                       gameObject.transform.position.x, 
			                                                       gameObject.transform.position.y, 
			                                                       gameObject.transform.position.z,
			                                                       1f,1f,1f,"");
			
			Destroy(gameObject);//自己破壊
		}
	}

}
