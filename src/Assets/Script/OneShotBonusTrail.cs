/*
 * Flies this object to a random point up to 300 units off in X and Y, then to the UI numbers
 * object, and finally spawns a finish effect there; iTween's oncomplete chains each leg by method
 * name on this same object.
 */
using UnityEngine;

/// <summary>
/// 1ショットボーナスの移動数量
/// </summary>
public class OneShotBonusTrail : MonoBehaviour {

	void Start () {
		Vector3 position	= new Vector3( gameObject.transform.position.x + Random.Range(-300f,300f), gameObject.transform.position.y + Random.Range(-300f,300f), gameObject.transform.position.z ) ;
		iTween.MoveTo( gameObject, iTween.Hash( "position", position, "time", 0.30f, "easetype", iTween.EaseType.easeInCirc, "oncomplete", "secondAction", "oncompletetarget", gameObject ) ) ;
	}

	//次の処理
	private void secondAction() {
		Vector3 position	= Singleton<GameBase>.GetInstance().UIBaseObj.GetComponent<GameUIController>().getNumbersObj().transform.position ;
		iTween.MoveTo( gameObject, iTween.Hash( "position", position, "time", 0.20f, "easetype", iTween.EaseType.easeOutCirc, "oncomplete", "finish", "oncompletetarget", gameObject ) ) ;
	}

	private void finish() {
		// The effect is parented to the UI base and placed 48 units left of where the trail ended
		// and 100 lower in Z.
		Singleton<GameBase>.GetInstance().GameBase_HitEffect( "Prefabs/Game/Human/OneShot_SignFinish", Singleton<GameBase>.GetInstance().UIBaseObj.transform,
			gameObject.transform.position.x - 48,
			gameObject.transform.position.y,
			gameObject.transform.position.z - 100,
			1, 1, 1,
			"EffectShot_RefrectHit" ) ;
	}

	void Update () {
	
	}
}
