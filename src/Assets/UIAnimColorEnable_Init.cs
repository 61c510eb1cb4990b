/*
 * Hides every sprite, bordered sprite and text mesh under this object one frame after start by
 * passing each color through the inherited SetAlphaZero, then removes this component so the work
 * runs once.
 */
using UnityEngine;
using System.Collections;

public class UIAnimColorEnable_Init : UIAnimColorAll_Init {
	IEnumerator Start ()
    {
        yield return null;
        exSprite[] sprite = GetComponentsInChildren<exSprite>();
        exSpriteBorder[] border = GetComponentsInChildren<exSpriteBorder>();
        TextMesh[] mesh = GetComponentsInChildren<TextMesh>();

        foreach ( exSprite tmp in sprite){
            tmp.color = SetAlphaZero( tmp.color );
            tmp.Commit();
        }

        foreach( exSpriteBorder tmp in border) {
            tmp.color = SetAlphaZero( tmp.color );
            tmp.Commit();
        }

        foreach( TextMesh tmp in mesh) {
            tmp.color = SetAlphaZero( tmp.color );
        }

        // Only this component is destroyed, not the game object, so the children keep the colors
        // set here.
        Destroy(this);
    }
}
