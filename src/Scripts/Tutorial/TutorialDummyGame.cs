/*
 * Placeholder stage: shows a numbered label, then from the callback given to the fade waits for a
 * mouse release before fading back, advancing the tutorial and destroying itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TutorialDummyGame : MonoBehaviour {

	public TutorialDummyGame()
	{
		
	}

	public void InitDummyData(int stage)
	{	
		// Two-digit formatting: stage 3 shows "Dummy Stage03".
		base.GetComponentInChildren<EX2D_Label> ().text = "Dummy Stage" + stage.ToString ("00");

		CommonFade.Instance.FadeOut( 
			delegate () 
			{
				StartCoroutine( OnTestPoling(delegate()
				{
					Debug.Log("Next Step.");

					CommonFade.Instance.FadeIn(
						delegate () 
						{
							// チュートリアルを一つ進める。	
							TutorialManager.Instance.TutorialNextStep();

							Destroy (this.gameObject);
						}, 0.0f
					);
				}));
			} , 1.0f
		
		);
	}


	IEnumerator OnTestPoling (Action closeAct) 
	{
		while(Input.GetMouseButtonUp(0) == false)
		{
			yield return null;
		}
		
		// One extra frame passes after the release before the callback runs.
		yield return null;
		
		if(closeAct !=null)
		{
			closeAct();
		}
	}
}
