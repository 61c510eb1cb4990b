/*
 * Plays the UI_Anim_StageInfo_Window clip on the inherited anim when started.
 */
using UnityEngine;

public class UIAnim_RankingWindow : UIAnim {
	void Start ()  {

	}

    public override void StartAnimation()
    {
        anim.Play("UI_Anim_StageInfo_Window");
    }
}
