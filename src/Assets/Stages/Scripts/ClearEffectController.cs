/*
 * Runs a white flash: a white overlay sprite rises to full opacity, BGObj is shown, and the
 * overlay then fades back out. FadeOutStart starts FO. FO waits 0.5 s, raises the shared AlphaVal
 * each frame up to FOlimit, and then chains through FOfinish into FI. FI waits 0.3 s, calls
 * GameBase's floor clear, and lowers AlphaVal to FIlimit.
 */
using UnityEngine;
using System.Collections;

public class ClearEffectController : MonoBehaviour {

	public exSprite WhiteOut;
	public GameObject BGObj;

	private float AlphaVal;
	private float FIlimit;
	private float FOlimit = 0.5f;

	void Start () {
		BGObj.SetActive(false);
	}

	void Update () {
	
	}

	public void FadeOutStart() {
		StopCoroutine("FI");
		StopCoroutine("FO");
		StartCoroutine("FO");
	}

	private IEnumerator FO() {

		bool IsFO = true;
		FOlimit = 1f;
		yield return new WaitForSeconds(0.5f);

		while (IsFO) {
			// The step is 0.01 plus the frame time, so at 60 fps it is about 0.027 per frame, or
			// roughly 37 frames from 0 to 1.
			AlphaVal += 0.01f + Time.deltaTime;
			if (AlphaVal >= FOlimit) {
				AlphaVal = FOlimit;
				IsFO = false;
			}

			WhiteOut.color = new Color(1f,1f,1f,AlphaVal);
			WhiteOut.Commit();

            yield return new WaitForSeconds(0f);
		}

		FOfinish();
	}

	private void FOfinish() {
		StopCoroutine("FO");
		BGObj.SetActive(true);
		FadeInStart();
	}

	public void FadeInStart() {
		StopCoroutine("FO");
		StopCoroutine("FI");
		StartCoroutine("FI");
	}

	private IEnumerator FI() {

		bool IsFI = true;

		bool tutorialItemDestroy = false;
		yield return new WaitForSeconds(0.3f);
        Singleton<GameBase>.GetInstance ().GameBase_FloorClear ();

		while (IsFI) {
			AlphaVal -= 0.01f + Time.deltaTime;
			// The flag makes CloseTutorialItemUI run only once, on the first frame where alpha
			// drops below 0.75.
			if (!tutorialItemDestroy && AlphaVal < 0.75f) {
				Singleton<GameBase>.Instance.CloseTutorialItemUI ();
				tutorialItemDestroy = true;
			}
			if (AlphaVal <= FIlimit) {
				AlphaVal = FIlimit;
				IsFI = false;
			}
			
			WhiteOut.color = new Color(1f,1f,1f,AlphaVal);
			WhiteOut.Commit();
			
			yield return new WaitForSeconds(0f);
		}
    }

}
