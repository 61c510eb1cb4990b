/*
 * Base for pop-up menus built on EX2D_GUIController. Open hands the payload to the base controller
 * and plays the optional background animation one frame later. OnOpened saves the GUIManager's
 * controller state and disables its input while the menu is up. OnClosed restores that state, runs
 * onClose and destroys the menu object, so every close path ends in teardown. StartFadeOut and
 * FadeOut give subclasses a second exit that fades child sprites and text to transparent over
 * several frames before running a callback, usually Close.
 */
using UnityEngine;
using System.Collections;

public class MenuBase : EX2D_GUIController
{
    public System.Action onClose;
    private GUIManager mCurrentGUIManager;

    public Animation BackGroundAnim;

    /// <summary>
    /// メニュー表示要求
    /// メニュー閉じるとき最初に指定したActionが呼ばれます。
    /// </summary>
    public void Open(object payload)
    {
		base.Open("None",payload);
		StartCoroutine(AnimStart());
    }
    private IEnumerator AnimStart()
    {
        // Yields one frame, so the background animation starts on the frame after Open rather than
        // during it.
        yield return null;
        if(BackGroundAnim != null)
        {
            BackGroundAnim.Play();
		}

    }

    protected override void PlayOpenAnimation(string animationName)
    {
        base.PlayOpenAnimation(animationName);
    }

    /// <summary>
    /// メニューを閉じます。
    /// </summary>
    public void Close()
    {
        Close(true);
    }
    public void Close(bool blurFadeOut)
    {
        // Without a background animation the "None" close is used. Passing blurFadeOut false skips
        // a second blur fade for callers that already faded it, such as those going through
        // StartFadeOut.
        if (BackGroundAnim == null)
        {
            base.Close("None");
            if(blurFadeOut)Singleton<UIBlurPlane>.Instance.FadeOut();
        }
        else
        {
            // With a background animation the "Anim" close is used, and the blur plane is faded in
            // PlayCloseAnimation instead of here.
            base.Close("Anim");
        }
    }

    protected override void PlayCloseAnimation(string animationName)
    {
        base.PlayCloseAnimation(animationName);
        // BackGroundAnim must contain a clip named "UI_Anim_FadeOut" for this call to play
        // anything.
        if(BackGroundAnim != null)BackGroundAnim.Play("UI_Anim_FadeOut");
        Singleton<UIBlurPlane>.Instance.FadeOut();
    }

    /// <summary>
    /// メニューが表示し終わった時の表示
    /// </summary>
    public override void OnOpened()
    {
		// The GUIManager is stored so OnClosed pops the same manager it pushed. Pushing before
		// disabling saves the state the game had before the menu.
		mCurrentGUIManager = GUIManager.GetInstance();
		if(mCurrentGUIManager != null)
		{
			mCurrentGUIManager.PushControllerState();
			mCurrentGUIManager.ControllerEnabled = false;    }

        base.OnOpened();

        
    }
    
    /// <summary>
    /// メニューが閉じ終わった時の表示
    /// </summary>
    public override void OnClosed()
    {
        base.OnClosed();

        // When no GUIManager existed at open nothing was pushed, so nothing is popped and the
        // state stack stays balanced.
        if(mCurrentGUIManager != null)
        {
			mCurrentGUIManager.PopControllerState();
		}
        
        // onClose runs after the controller state is restored and before the menu object is
        // destroyed. Subclasses pick the follow-up by assigning onClose just before closing.
        if(onClose != null)
        {
        	onClose();
        }
        Destroy(gameObject);
    }

    void OnDestroy()
    {
    	onClose = null;
    	// Subclasses hook their teardown through Destroyed instead of defining their own
    	// OnDestroy.
    	Destroyed();
    }
    protected virtual void Destroyed()
    {
    }
    /// <summary>
    /// By default a touch move closes the menu with the blur fade-out; subclasses override this.
    /// </summary>
    public virtual void OnTouchMoved()
    {
        this.Close();
    }

    /// <summary>
    /// メニューにフェイドアウトをかける
    /// ControllerEnableはfalseになる
    /// </summary>
    /// <param name="act"></param>
    protected void StartFadeOut(System.Action act)
    {
        // Input is turned off first so no button can fire while the menu fades.
        ControllerEnabled = false;           
        StartCoroutine(FadeOut(act));
        Singleton<UIBlurPlane>.Instance.FadeOut();
    }

    /// <summary>
    /// The loop lowers a shared alpha at 4 per second and ends after about 0.25 s; at 60 fps that
    /// is about 0.067 per frame, or roughly 15 frames. Each component fades at its own rate:
    /// exSprite at 5/s, exSpriteBorder at 4/s and TextMesh at 6/s.
    /// </summary>
    protected System.Collections.IEnumerator FadeOut(System.Action act)
    {
        exSprite[] sprites = GetComponentsInChildren<exSprite>(); 
        exSpriteBorder[] spritesB = GetComponentsInChildren<exSpriteBorder>();
        TextMesh[] texts = GetComponentsInChildren<TextMesh>();
        var anims = GetComponentsInChildren<Animation>();
        float alpha = 1f;
        Color nowColor = Color.white;
        Color AlphaZero = new Color(1f,1f,1f,0f);
        float deltaAlpha = -4f;
        float deltaSAlpha = -5f;
        float deltaTAlpha = -6f;
        
        // Child animations are stopped so they cannot overwrite the colors set during the fade.
        foreach (Animation tmpAnim in anims) {
			tmpAnim.Stop ();
		}
        
        while(alpha > 0f)
        {
            alpha += deltaAlpha * Time.deltaTime;
            foreach(exSprite tmpSprite in sprites)
            {
                if (tmpSprite == null)continue;
                if (tmpSprite.enabled == false)continue;
                if (tmpSprite.gameObject.activeSelf == false)continue;
                // Sprites driven by iTween are hidden at once, and sprites under a UIBGGrid are
                // disabled. Both still get their color lowered below.
                if(tmpSprite.GetComponent<iTween>() != null) {
                    tmpSprite.gameObject.SetActive(false);
                } else if (tmpSprite.gameObject.GetComponentInParents<UIBGGrid>() != null) {
                    tmpSprite.enabled = false;
                    tmpSprite.Commit();
                }
                nowColor = tmpSprite.color;
                nowColor.a += deltaSAlpha * Time.deltaTime;
                // Once alpha would go negative, the color becomes transparent white and the
                // sprite's RGB is lost.
                tmpSprite.color = nowColor.a < 0f ? AlphaZero : nowColor;
                tmpSprite.Commit();
            }
            foreach(exSpriteBorder tmpSprite in spritesB)
            {
                if (tmpSprite == null)continue;
                if (tmpSprite.gameObject.activeSelf == false)continue;
                // A border whose name contains "FB_Background" is deactivated on the first pass.
                // Later frames skip it through the activeSelf check.
                if(tmpSprite.name.Contains("FB_Background"))
                {
                    //背景は消してしまいましょう
                    tmpSprite.gameObject.SetActive(false);
                    tmpSprite.enabled = false;
                }
                nowColor = tmpSprite.color;
                nowColor.a += deltaAlpha * Time.deltaTime;
                tmpSprite.color = nowColor.a < 0f ? AlphaZero : nowColor;
                tmpSprite.Commit();
            }

            foreach(TextMesh tmpText in texts)
            {
                if (tmpText == null)continue;
                if(tmpText.gameObject.activeSelf == false)continue;
                nowColor = tmpText.color;
                nowColor.a += deltaTAlpha * Time.deltaTime;
                nowColor.a = Mathf.Max(nowColor.a,0f);
                tmpText.color = nowColor.a <= 0f ? AlphaZero : nowColor;
                
            }

            yield return null;
        }

        // Two more frames pass after the fade before act runs.
        for (var i = 0; i < 2; i++)
            yield return null;

        if(act != null)
        {
            act();
        }

    }


    public virtual void PaymentsSuccess(string productId){}
    public virtual void OnTitleBarAnimComp(){}

}
