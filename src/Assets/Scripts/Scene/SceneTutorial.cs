/*
 * Starts the tutorial from this scene: Open either advances the tutorial by one step or, with no
 * parameters, makes sure a TutorialManager exists and asks it to check its step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SceneTutorial : MonoBehaviour {

    //<! チュートリアル用のデバッグ表示関数
    public static string TutorialDebugDisp(string dispStr)
    {
        // Fills the colour template's {X} placeholder with the text to colour console output.
        string disp = "<color=#21ff21>{X}</color>";
        return disp.Replace("{X}",dispStr);
    }

	void Awake () {
        Debug.Log( TutorialDebugDisp("[SceneTutorial] start") );

        // リソースをアンロード
        Resources.UnloadUnusedAssets();
        GC.Collect();
	}

	private void Open(object[] parameters)
	{

        Debug.Log( TutorialDebugDisp("[SceneTutorial] open") );
		
		// Any parameter at all, whatever its value, means advance; only an empty array runs the
		// setup path.
		if (parameters.Length != 0)
		{
            // チュートリアルを一つ進める。
            TutorialManager.Instance.TutorialNextStep();

			return;
		}
		TutorialExecute ();

	}

    private void TutorialExecute()
    {
        // With no manager yet, one is built under MenuManager's parent and the step check is
        // deferred to a coroutine.
        if (TutorialManager.Instance == null)
        {
            GameObject TutorialManagerObject = new GameObject("TutorialManager");
            TutorialManagerObject.transform.parent = MenuManager.Instance.transform.parent;
            TutorialManagerObject.transform.localPosition = Vector3.zero;
            TutorialManagerObject.transform.localScale = Vector3.one;
            TutorialManagerObject.AddComponent<TutorialManager>();

            StartCoroutine(TutorialExecuteCoroutine());
            return;
        }

        TutorialManager.Instance.CheckTutorialStep();
    }

    private IEnumerator TutorialExecuteCoroutine()
    {
        // Waits at least one frame, then until TutorialManager.Instance is non-null, so
        // CheckTutorialStep never runs on a missing manager.
        yield return null;
        while (TutorialManager.Instance == null)
        {
            yield return null;
        }
        TutorialManager.Instance.CheckTutorialStep();
        yield break;
    }

}
