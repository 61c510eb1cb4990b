/*
 * Each button press toggles the world menu. Showing it plays the circle's in clip, activates and
 * plays every button, and plays a sound after 0.1 seconds; hiding it plays the out clips but
 * leaves the buttons active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAnim_WorldMenu : MonoBehaviour {
	private bool dispOn = false;
    /// <summary>
    /// Reports the toggle state, which flips at the press rather than when the clips end.
    /// </summary>
    public bool IsVisible
    {
        get { return dispOn; }
    }

    public Animation circle;
	public List<Animation> btn = new List<Animation>();

    public void OnPressedButton() {
        dispOn = !dispOn;

        if (dispOn) {
			circle.Play( "UI_Menu_BG_Circle_In");

            StartCoroutine(PlaySE());

			foreach(Animation anim in btn) {
				anim.gameObject.SetActive( true );
				anim.Play();
			}
        }else{

			circle.Play( "UI_Menu_BG_Circle_Out");
			foreach(Animation anim in btn) {
				anim.Play( "ui_btn_ex2DFadeOut" );
			}
        }
    }

    IEnumerator PlaySE()
    {
        float timer = 0f;
        while (timer < 0.1f)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.DISP, 9999, false);
    }
}
