/*
 * Fades the colour property named by colorMaterialVarName on the first child MeshRenderer's
 * material up to full alpha, over roughly a quarter of a second.
 */
using UnityEngine;
using System.Collections;

public class UIAnim_ModelFadeIn : MonoBehaviour {
    public string colorMaterialVarName = "_Color";

    public void FadeInInit() {
        Material mat = GetComponentInChildren<MeshRenderer>().material;
        if (mat == null) {
            return;
        }

        var color = mat.GetColor(colorMaterialVarName);
        mat.SetColor(colorMaterialVarName, color);
        mat = null;
    }

    public void FadeIn() {
        StartCoroutine( FadeInCoroutine() );
    }

    IEnumerator FadeInCoroutine()
    {
        // Reading material gives this renderer its own material instance, so other objects that
        // share the material are not affected.
        Material mat = GetComponentInChildren<MeshRenderer>().material;
        if (mat == null) {
            yield break;
        }

        Color nowC = mat.GetColor(colorMaterialVarName);
        Color startC = nowC;
        Color endC = nowC;
        endC.a = 1.0f;

        // endC differs from startC only in alpha, so each second adds four times the missing
        // alpha. From 0, alpha passes 0.9 after about 0.225 s, and the line after the loop sets it
        // to exactly 1. A starting alpha of 0.9 or more skips the loop.
        while (nowC.a < 0.9f)
        {
            nowC += (endC - startC) * 4f * Time.deltaTime;
            mat.SetColor( colorMaterialVarName, nowC );

            yield return null;
        }

        mat.SetColor(colorMaterialVarName, endC);
        mat = null;
    }
}
