/*
 * Slides a list cell in horizontally while fading its sprites, bordered sprites and labels up from
 * zero alpha, and can slide it back out. In attaches and configures the component; Unity then runs
 * Start, which hides the cell, waits waitFrame frames and starts SlideIn with a sound.
 * RemoveMoving reverses the motion and then calls back, while Allstop cancels both directions and
 * drops the pending callback.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIAnim_ListSlideIn : MonoBehaviour {
    public int waitFrame = 0;
    Vector3 goalPos, initPos;
    public float initX = 900f;
    Action onComplete;

    /// <summary>
    /// The fields are set right after AddComponent and before Start runs, so the chosen offset,
    /// wait and callback take effect; a null cell does nothing.
    /// </summary>
    public static void In(GameObject cell, float offsetX = 900f, int wait = 0, Action onComplete = null)
    {
        if (cell == null)
        {
            return;
        }
        var anim = cell.AddComponent<UIAnim_ListSlideIn>();
        anim.initX = offsetX;
        anim.waitFrame = wait;
        anim.OnComplete = onComplete;
    }

    public Action OnComplete {
        set {
            onComplete = value;
        }
    }

    IEnumerator Start () {
        initPos = goalPos = transform.localPosition;

        // initX replaces the x coordinate rather than adding to it, so 900 puts the cell at local
        // x 900 whatever its resting x is.
        initPos.x = initX;
        transform.localPosition = initPos;
        ColorInit();

        for (int i = 0; i < waitFrame; i++) {
            yield return null;
        }

        StartCoroutine(SlideIn());

        // The sound plays when the slide starts, not when it finishes.
        Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.DISP, 9999, false);
    }

    void ColorInit ()  {
        exSprite[] sprites = GetComponentsInChildren<exSprite>();
        exSpriteBorder[] spritesB = GetComponentsInChildren<exSpriteBorder>();
        EX2D_Label[] texts = GetComponentsInChildren<EX2D_Label>();

        foreach(exSprite tmpSprite in sprites) {
            tmpSprite.color = AlphaInit(tmpSprite.color);
            tmpSprite.Commit();
        }
        
        foreach(exSpriteBorder tmpSprite in spritesB) {
            tmpSprite.color = AlphaInit(tmpSprite.color);
            tmpSprite.Commit();
        }

        foreach(EX2D_Label tmpText in texts) {
            tmpText.color = AlphaInit(tmpText.color);
        }
    }

    Color AlphaInit( Color c)  {
        c.a = 0.0f;
        return c;
    }

    IEnumerator SlideIn () {
        yield return null;

        exSprite[] sprites = GetComponentsInChildren<exSprite>();
        exSpriteBorder[] spritesB = GetComponentsInChildren<exSpriteBorder>();
        EX2D_Label[] texts = GetComponentsInChildren<EX2D_Label>();

        float alpha = 0.0f;
        // deltaAlpha is 1, so the fade takes about one second.
        float deltaAlpha = 1.0f - alpha;
        
        while (alpha < 1.0f)
        {
            alpha += deltaAlpha * Time.deltaTime;

            foreach (exSprite tmpSprite in sprites)
            {
                tmpSprite.color = SetColor(tmpSprite.color, deltaAlpha);
                tmpSprite.Commit();
            }

            foreach (exSpriteBorder tmpSprite in spritesB)
            {
                tmpSprite.color = SetColor(tmpSprite.color, deltaAlpha);
                tmpSprite.Commit();
            }
            
            foreach (EX2D_Label tmpText in texts)
            {
                tmpText.color = SetColor(tmpText.color, deltaAlpha);
            }

            // Covers 40% of the remaining gap each frame: going from x 900 to 0, it reads 540 and
            // then 324.
            transform.localPosition = Vector3.Lerp(transform.localPosition, goalPos, 0.4f);
            yield return null;
        }

        transform.localPosition = goalPos;

        if (onComplete != null)
        {
            onComplete();
        }

        // The callback is cleared after its single call.
        onComplete = null;
    }

    Color SetColor(Color c, float deltaAlpha)
    {
        // Alpha is not clamped; each call shifts it by deltaAlpha per second of frame time.
        c.a += deltaAlpha * Time.deltaTime;

        return c;
    }

    public void RemoveMoving(Action act = null) {
        StartCoroutine( SlideOut(act) );
    }

    IEnumerator SlideOut (Action act) {
        exSprite[] sprites = GetComponentsInChildren<exSprite>();
        exSpriteBorder[] spritesB = GetComponentsInChildren<exSpriteBorder>();
        EX2D_Label[] texts = GetComponentsInChildren<EX2D_Label>();

        float alpha = 1.0f;

        // At -4 per second, alpha empties in about a quarter of a second.
        float deltaAlpha = (0.0f - alpha) * 4f;

        // The exit target is the starting x at the current height, one unit further back in z.
        initPos.y = transform.localPosition.y;
        initPos.z += 1f;

        while( alpha > 0.01f ) {
            yield return null;

            alpha += deltaAlpha * Time.deltaTime;

            foreach (exSprite tmpSprite in sprites)
            {
                tmpSprite.color = SetColor(tmpSprite.color, deltaAlpha);
                tmpSprite.Commit();
            }

            foreach (exSpriteBorder tmpSprite in spritesB)
            {
                tmpSprite.color = SetColor(tmpSprite.color, deltaAlpha);
                tmpSprite.Commit();
            }

            foreach (EX2D_Label tmpText in texts)
            {
                tmpText.color = SetColor(tmpText.color, deltaAlpha);
            }

            transform.localPosition = Vector3.Lerp(transform.localPosition, initPos, 0.5f);
        }

        // A further 0.1 seconds pass before act runs; the object is neither hidden nor destroyed
        // here.
        float timer = 0f;
        while (timer < 0.1f) {
            yield return null;
            timer += Time.deltaTime;
        }

        if (act != null) {
            act();
        }
    }

    public void Allstop() {
        // Stops the slide in and the slide out alike, so an act passed to RemoveMoving is dropped
        // along with them.
        StopAllCoroutines();
        onComplete = null;
    }
}
