/*
 * Parks the title bar at x 900 with its close button hidden, and plays UI_Anim_TitleBarIn when
 * started. When the animation completes, it shows the background bar and close button and tells
 * the nearest MenuBase.
 */
using UnityEngine;

public class UIAnim_TitleBar : UIAnim {
    public GameObject bg_bar,closeButton;
	void Start () {
        transform.localPosition = new Vector3( 900f, transform.localPosition.y, transform.localPosition.z);

        // Unity names instantiated copies with Clone, so a bar whose parent is not such a copy has
        // its autoplay stopped.
        if( transform.parent.name.Contains( "Clone") == false){
            anim.Stop();
        }
	
	    closeButton.SetActive(false);
	}

    protected override void OncompleteAnim() {

        base.OncompleteAnim();

        bg_bar.SetActive(true);
        closeButton.SetActive(true);
        
        MenuBase mb = gameObject.GetComponentInParents<MenuBase>();
        if( mb != null){
            mb.OnTitleBarAnimComp();
        }
    }

    public override void StartAnimation()
    {
        if (anim == null) {
            return;
        }

        anim.Play("UI_Anim_TitleBarIn");
    }

    public void PlaySE()
    {
        Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.DISP, 9999, false);
    }
}
