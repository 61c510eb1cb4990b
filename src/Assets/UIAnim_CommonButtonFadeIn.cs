/*
 * Fades a bordered sprite up to opaque, along with an optional text mesh that shares its color,
 * then hands off through the inherited NextAnim. When the parent is inactive, the fade is skipped
 * and alpha is set straight to 1. NextAnim fires at fade end, or after nextStartTimer seconds when
 * that is positive.
 */
using UnityEngine;
using System.Collections;

public class UIAnim_CommonButtonFadeIn : UIAnim {
    public exSpriteBorder sprite;
    public TextMesh font;
    public float fadeMagnification = 1.0f;
    public Vector3 startPos;
    Vector3 goalPos;
    public float nextStartTimer = -1.0f;


    void Start () {
        goalPos = transform.localPosition;

        if (!gameObject.transform.parent.gameObject.activeInHierarchy)
        {
            return;
        }
    }

    public override void StartAnimation()
    {
        // An inactive parent means coroutines cannot start here, so the end state is applied at
        // once and NextAnim is not called.
        if (!gameObject.transform.parent.gameObject.activeInHierarchy)
        {
            Color tmpColor = sprite.color;
            tmpColor.a = 1.0f;

            if (font == null)
            {
                sprite.color = tmpColor;
            }
            else
            {
                font.color = sprite.color = tmpColor;
            }

            sprite.Commit();
            return;
        }

        StartCoroutine( ButtonFadeIn() );
        // A positive nextStartTimer chains on a fixed delay instead of at fade end; with exactly
        // 0, neither path calls NextAnim.
        if (nextStartTimer > 0.0f) {
            StartCoroutine( NextStartTimer() );
        }
    }

    IEnumerator ButtonFadeIn()
    {
        Color nowColor = sprite.color;

        while (nowColor.a < 0.99f)
        {
            yield return null;

            // Alpha rises fadeMagnification per second: at 1.0 from 0 the fade takes about one
            // second, and at 2.0 about half that.
            nowColor.a += 1.0f * fadeMagnification * Time.deltaTime;

            if (font == null)
            {
                sprite.color = nowColor;
            }
            else
            {
                font.color = sprite.color = nowColor;
            }
            sprite.Commit();
        }

        transform.localPosition = goalPos;

        if (nextStartTimer < 0.0f) {
            NextAnim();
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
    }
}
