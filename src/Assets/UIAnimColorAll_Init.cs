/*
 * Sets the alpha of each exSprite, exSpriteBorder and TextMesh under this object to zero when it
 * starts, keeping their RGB, and then removes this component.
 */
using UnityEngine;

public class UIAnimColorAll_Init : MonoBehaviour {
    void Start()
    {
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

        Destroy(this);
    }

    /// <summary>
    /// Color is a struct, so this changes a copy, and the caller must assign the result back.
    /// </summary>
    protected Color SetAlphaZero( Color c)
    {
        c.a = 0f;
        return c;
    }
}
