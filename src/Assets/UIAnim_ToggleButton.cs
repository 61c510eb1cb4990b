/*
 * Passes StartAnimation on to each toggleList entry that exists and is active itself, so hidden
 * toggles stay still.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnim_ToggleButton : UIAnim {
    public List<UIAnim> toggleList;

	public override void StartAnimation()
    {
        foreach(UIAnim anim in toggleList){
            if( anim == null){
                continue;
            }

            if( !anim.gameObject.activeSelf){
                continue;
            }

            anim.StartAnimation();
        }
	}
}
