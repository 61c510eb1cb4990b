/*
 * Fades in all text meshes and sprite fonts under this object while sliding it into place, then
 * chains to the inherited NextAnim. Start hides the text and offsets the object. StartAnimation
 * runs the fade only if this object is active itself, and NextAnim fires at fade end or after
 * nextStartTimer seconds when that is positive.
 */
using UnityEngine;
using System.Collections;

public class UIAnim_FontIn : UIAnim {
    Vector3 startPos;
    Vector3 goalPos;
    public float fadeMagnification = 1.0f;
    public float nextStartTimer = -1.0f;

    void Start () {
        TextMesh[] texts = GetComponentsInChildren<TextMesh>();
        exSpriteFont[] spritesF = GetComponentsInChildren<exSpriteFont>();
        Color tmpColor = Color.white;
        tmpColor.a = 0.0f;

        foreach(TextMesh tmpText in texts) {
            tmpColor = tmpText.color;
            tmpColor.a = 0.0f;
            tmpText.color = tmpColor;
        }
        foreach(exSpriteFont tmpFont in spritesF) {
            tmpColor = tmpFont.botColor;
            tmpColor.a = 0.0f;
            // Both gradient colors take the bottom color, so any top tint is replaced.
            tmpFont.topColor = tmpFont.botColor = tmpColor;
            tmpFont.Commit();
        }

        //start/goal
        goalPos = startPos = transform.localPosition;
        // The object starts 5 units right of and 10 below its resting position, e.g. a rest of
        // (0,0) gives (5,-10).
        startPos.x += 5.0f;
        startPos.y -= 10.0f;
        transform.localPosition = startPos;
    }

    public override void StartAnimation() {
        if (!gameObject.activeSelf) {
            return;
        }

        StartCoroutine(FadeIn());
        if (nextStartTimer > 0.0f) {
            StartCoroutine(NextStartTimer());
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

    IEnumerator FadeIn()
    {
        // Children are captured once here, so text added during the fade is left alone.
        TextMesh[] texts = GetComponentsInChildren<TextMesh>();
        exSpriteFont[] spritesF = GetComponentsInChildren<exSpriteFont>();

        float alpha = 0.0f;
        Color nowColor = Color.white;
        float deltaAlpha = 1.0f * fadeMagnification;

        // The loop is timed by its own counter, not by the actual colors; each step adds the same
        // amount to every active child's alpha.
        while( alpha < 1.0f) {
            alpha += deltaAlpha * Time.deltaTime;
            foreach(TextMesh tmpText in texts) {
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
                tmpFont.topColor = tmpFont.botColor = nowColor;
                tmpFont.Commit();
            }

            // Covers 45% of the remaining gap each frame, so an offset of (5,-10) becomes
            // (2.75,-5.5) after one frame; the speed depends on frame rate.
            transform.localPosition = Vector3.Lerp( transform.localPosition, goalPos, 0.45f );
            yield return null;
        }

        transform.localPosition = goalPos;

        if (nextStartTimer < 0.0f) {
            NextAnim();
        }
    }
}
