/*
 * Hides every child sprite, border sprite and text at start by setting its alpha to zero. When
 * StartAnimation is called, it raises their alpha together over about 1/fadeMagnification seconds.
 * The next animations start either when the fade ends or, if nextStartTimer is positive, that many
 * seconds after the fade began, whether or not the fade has finished. When m_AnimEndMenuEnable is
 * set, the MenuBase found by GetComponentInParents has its controller re-enabled at that same
 * moment.
 */
using UnityEngine;
using System.Collections;

public class UIAnim_AllFadeIn : UIAnim
{
    public bool dispSE = false;
    /// <summary>
    /// Alpha gained per second: 1 fades in over about one second, and 2 over about half a second.
    /// </summary>
    public float fadeMagnification = 1.0f;
    /// <summary>
    /// Zero or negative chains to the next animations when the fade ends. A positive value chains
    /// after that many seconds instead.
    /// </summary>
    public float nextStartTimer = -1.0f;
    public bool m_AnimEndMenuEnable = false;

    void Start () {
        exSprite[] sprites = GetComponentsInChildren<exSprite>();
        exSpriteBorder[] spritesB = GetComponentsInChildren<exSpriteBorder>();
        TextMesh[] texts = GetComponentsInChildren<TextMesh>();

        Color tmpColor = Color.white;
        tmpColor.a = 0.0f;

        foreach(exSprite tmpSprite in sprites) {
            tmpColor = tmpSprite.color;
            tmpColor.a = 0.0f;
            tmpSprite.color = tmpColor;
            tmpSprite.Commit();
        }
        
        foreach(exSpriteBorder tmpSprite in spritesB) {
            tmpColor = tmpSprite.color;
            tmpColor.a = 0.0f;
            tmpSprite.color = tmpColor;
            tmpSprite.Commit();
        }

        foreach(TextMesh tmpText in texts) {
            tmpColor = tmpText.color;
            tmpColor.a = 0.0f;
            tmpText.color = tmpColor;
        }
    }

    public override void StartAnimation() {

        // The fade runs only when this object, its parent and the parent's whole hierarchy are
        // active, because Unity cannot start coroutines on an inactive object. A parent must
        // exist.
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (!gameObject.transform.parent.gameObject.activeSelf)
        {
            return;
        }

        if (!gameObject.transform.parent.gameObject.activeInHierarchy)
        {
            return;
        }

        StartCoroutine( FadeIn() );
        // This timer runs alongside the fade, not after it.
        if (nextStartTimer > 0.0f) {
            StartCoroutine( NextStartTimer() );
        }
    }

    IEnumerator NextStartTimer()
    {
        float timer = 0f;
        while (timer < nextStartTimer) {
            timer += Time.deltaTime;
            yield return null;
        }
        NextAnim();

        if( m_AnimEndMenuEnable) {
            gameObject.GetComponentInParents<MenuBase>().ControllerEnabled = true;
        }
    }

    IEnumerator FadeIn()
    {
        // Components are collected when the fade starts, so children added later are not faded.
        // exSpriteFont is faded here even though Start never set its alpha to zero.
        exSprite[] sprites = GetComponentsInChildren<exSprite>();
        exSpriteBorder[] spritesB = GetComponentsInChildren<exSpriteBorder>();
        TextMesh[] texts = GetComponentsInChildren<TextMesh>();
        exSpriteFont[] spritesF = GetComponentsInChildren<exSpriteFont>();

        float alpha = 0.0f;
        Color nowColor = Color.white;
        float deltaAlpha = 1.0f * fadeMagnification;

        if (dispSE)
        {
            Singleton<gameSoundBase>.Instance.PlaySE( gameSoundBase.seID.BUTTON, 9999 , false);
        }
        
        // alpha only tracks progress. Each element gets the same per-frame increment added to its
        // own current alpha, so elements that start at zero end near 1. Example: fadeMagnification
        // 2 at 60 fps adds about 0.033 per frame and finishes in 30 frames.
        while( alpha < 1.0f) {
            alpha += deltaAlpha * Time.deltaTime;

            foreach(exSprite tmpSprite in sprites) {
                // Destroyed and inactive elements are skipped, and a skipped element misses that
                // frame's increment.
                if( tmpSprite == null)
                {
                    continue;
                }
                if (!tmpSprite.gameObject.activeSelf)
                {
                    continue;
                }

                nowColor = tmpSprite.color;
                nowColor.a += deltaAlpha * Time.deltaTime;
                tmpSprite.color = nowColor;
                tmpSprite.Commit();
            }
            
            foreach(exSpriteBorder tmpSprite in spritesB) {
                if (!tmpSprite.gameObject.activeSelf)
                {
                    continue;
                }

                nowColor = tmpSprite.color;
                nowColor.a += deltaAlpha * Time.deltaTime;
                tmpSprite.color = nowColor;
                tmpSprite.Commit();
            }

            foreach(TextMesh tmpText in texts) {
                if( tmpText == null)
                {
                    continue;
                }

                if (!tmpText.gameObject.activeSelf)
                {
                    continue;
                }
                nowColor = tmpText.color;
                nowColor.a += deltaAlpha * Time.deltaTime;
                tmpText.color = nowColor;
            }
            
            foreach(exSpriteFont tmpFont in spritesF) {
                if (!tmpFont.gameObject.activeSelf)
                {
                    continue;
                }

                nowColor = tmpFont.botColor;
                nowColor.a += deltaAlpha * Time.deltaTime;
                // The top and bottom colours both take the value built from the bottom colour.
                tmpFont.topColor = tmpFont.botColor = nowColor;
                tmpFont.Commit();
            }
    
            yield return null;
        }

        // Chains here only when no separate timer is handling it.
        if (nextStartTimer <= 0.0f) {
            NextAnim();

            if( m_AnimEndMenuEnable) {
                gameObject.GetComponentInParents<MenuBase>().ControllerEnabled = true;
            }
        }
    }
}
