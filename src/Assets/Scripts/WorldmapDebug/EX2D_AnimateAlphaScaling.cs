/*
 * Animates the exSprite on the same GameObject in two independent ways. Scale X and Y each bounce
 * between their min and max through separate iTween ValueTo tweens, whose callbacks store values
 * in scale_x and scale_y, with optional pauses via the waittimer coroutines. Alpha instead moves
 * by a fixed step in each Update and reverses after maxwaittimer or minwaittimer finishes. Update
 * writes both results into the sprite and commits it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EX2D_AnimateAlphaScaling : MonoBehaviour
{
    public float scaling_x_max = 0f;
    public float scaling_y_max = 0f;
    public float scaling_max_wait = 0;


    public float scaling_x_min = 0f;
    public float scaling_y_min = 0f;
    public float scaling_min_wait = 0;
    public float ScalingTime = 0f;
    public int TweenType = 0;
    /*
    0:なめらかな拡大縮小(linear)     ↑
    1:振り子使用(easeOutCirc)          ↑           向うが加速し,手前が減速
    2:振り子使用(easeInCirc)           ↑           向うが減速し,手前が加速
   */
    private bool IsScalingXup = false;
    private bool IsScalingYup = false;


    private float scale_x = 0;
    private float scale_y = 0;

    public bool IsScalingChange_X = false;
    public bool IsScalingChange_Y = false;


    public float m_a = 0.0f;

    public bool IsAutoAlphaAnimation = false;

    public float m_alpha_min = 0f;
    public float m_alpha_max = 0f;

    public float m_alpha_up_change_speed = 0f;
    public float m_alpha_down_change_speed = 0f;

    public float m_max_wait_time = 0.0f;

    public float m_min_wait_time = 0.0f;

    private bool m_AlphaChangeMode_IsUp;

    private exSprite m_sprite;
    void Start()
    {
        exSprite sprite = gameObject.GetComponent<exSprite>();
        if (sprite == null)
        {
            // Without an exSprite there is nothing to animate, so the component removes itself and
            // m_sprite stays null, which Update's null check also covers.
            Destroy(this);
            return;
        }
        else
        {
            m_sprite = sprite;


            // Seeds the cached scale from the sprite, so the first Update writes back an unchanged
            // scale before any tween value arrives.
            scale_x = m_sprite.scale.x;
            scale_y = m_sprite.scale.y;
            if (IsScalingChange_X)
            {
                ScalingChangeX();
            }
            if (IsScalingChange_Y)
            {
                ScalingChangeY();
            }

        }

        // m_a is clamped to 0..1 only here; afterwards the stepping bounds it by m_alpha_min and
        // m_alpha_max.
        if (m_a >= 1.0f)
        {
            m_a = 1.0f;
        }
        if (m_a <= 0.0f)
        {
            m_a = 0.0f;
        }
    }
    void Update()
    {
        // While the sprite is disabled, the alpha stepping pauses, but the scale tweens keep
        // running and updating scale_x and scale_y.
        if (m_sprite == null || m_sprite.enabled == false)
        {
            return;
        }
        if (IsAutoAlphaAnimation)
        {
            // Steps are applied per frame, not scaled by deltaTime, so speed follows frame rate: a
            // step of 0.02 at 60 frames per second moves alpha 1.2 per second. The direction flag
            // starts false, so alpha first falls.
            if (m_AlphaChangeMode_IsUp)
            {
                m_a += m_alpha_up_change_speed;
            }
            else
            {
                m_a -= m_alpha_down_change_speed;
            }
            // m_a stays clamped while the direction is unchanged, so every further frame at the
            // limit starts another maxwaittimer until one finishes. Reaching the opposite limit
            // stops any timers of the other kind that are still pending.
            if (m_a >= m_alpha_max)
            {
                m_a = m_alpha_max;
                StartCoroutine("maxwaittimer");

                StopCoroutine("minwaittimer");
            }
            else if (m_a <= m_alpha_min)
            {
                m_a = m_alpha_min;
                StartCoroutine("minwaittimer");

                StopCoroutine("maxwaittimer");
            }
        }
        // The color is written every frame even when IsAutoAlphaAnimation is false, which forces
        // RGB to white with m_a as alpha.
        m_sprite.color = new UnityEngine.Color(1, 1, 1, m_a);

        // Scale is written only while at least one axis animates; a disabled axis keeps the value
        // seeded in Start.
        if (IsScalingChange_X || IsScalingChange_Y)
        {
            m_sprite.scale = new UnityEngine.Vector2(scale_x, scale_y);
        }
        m_sprite.Commit();
    }

    void iTweenValueTo(float _from, float _to, float _time, string _onUdate, string _onComplete, int _tween_type)
    {

        switch (_tween_type)
        {
            default:
                {
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", _from,
                        "to", _to,
                        "time", _time,
                        "onupdate", _onUdate,
                        "easeType", iTween.EaseType.linear,
                        "oncomplete", _onComplete,
                        "oncompletetarget", gameObject));
                    break;
                }
            case 1:
                {
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", _from,
                        "to", _to,
                        "time", _time,
                        "onupdate", _onUdate,
                        "easeType", iTween.EaseType.easeOutCirc,
                        "oncomplete", _onComplete,
                        "oncompletetarget", gameObject));
                    break;
                }
            case 2:
                {
                    iTween.ValueTo(gameObject, iTween.Hash(
                        "from", _from,
                        "to", _to,
                        "time", _time,
                        "onupdate", _onUdate,
                        "easeType", iTween.EaseType.easeInCirc,
                        "oncomplete", _onComplete,
                        "oncompletetarget", gameObject));
                    break;
                }
        }
    }


    /// <summary>
    /// IsScalingXup holds the next direction: the first call flips it to true and shrinks toward
    /// scaling_x_min, and the next call grows toward scaling_x_max. Both axes share TweenType and
    /// ScalingTime. The shrink swaps eases 1 and 2, so TweenType 2 grows with easeInCirc and
    /// shrinks with easeOutCirc.
    /// </summary>
    void ScalingChangeX()
    {
        int tween_type = 0;
        if (IsScalingXup)
        {
            IsScalingXup = false;

            switch (TweenType)
            {
                default: { tween_type = 0; break; }
                case 1: { tween_type = 1; break; }
                case 2: { tween_type = 2; break; }
            }

            iTweenValueTo(m_sprite.scale.x, scaling_x_max, ScalingTime, "OnUpdateScalingX",
                "OnComplete_ScalingX",tween_type);
            return;
        }
        else
        {
            IsScalingXup = true;
            switch (TweenType)
            {
                default: { tween_type = 0; break; }
                case 1: { tween_type = 2; break; }
                case 2: { tween_type = 1; break; }
            }
            iTweenValueTo(m_sprite.scale.x, scaling_x_min, ScalingTime, "OnUpdateScalingX",
                "OnComplete_ScalingX",tween_type);
            return;
        }
    }

    /// <summary>
    /// Y repeats the X logic with its own flag, running as a second ValueTo tween on this
    /// GameObject at the same time as X.
    /// </summary>
    void ScalingChangeY()
    {
        int tween_type = 0;
        if (IsScalingYup)
        {
            IsScalingYup = false;

            switch (TweenType)
            {
                default: { tween_type = 0; break; }
                case 1: { tween_type = 1; break; }
                case 2: { tween_type = 2; break; }
            }

            iTweenValueTo(m_sprite.scale.y, scaling_y_max, ScalingTime, "OnUpdateScalingY",
                "OnComplete_ScalingY",tween_type);
            return;
        }
        else
        {
            IsScalingYup = true;
            switch (TweenType)
            {
                default: { tween_type = 0; break; }
                case 1: { tween_type = 2; break; }
                case 2: { tween_type = 1; break; }
            }
            iTweenValueTo(m_sprite.scale.y, scaling_y_min, ScalingTime, "OnUpdateScalingY",
                "OnComplete_ScalingY",tween_type);
            return;
        }
    }

    void OnUpdateScalingX(float _param)
    {
        scale_x = _param;
    }

    void OnUpdateScalingY(float _param)
    {
        scale_y = _param;
    }

    /// <summary>
    /// The flag is true right after a leg toward the minimum. scaling_max_wait is therefore the
    /// pause at the minimum and scaling_min_wait the pause at the maximum; OnComplete_ScalingX
    /// follows the same rule.
    /// </summary>
    void OnComplete_ScalingY()
    {
        if (IsScalingYup)
        {
            if (scaling_max_wait > 0)
            StartCoroutine("waittimer_ScalingY", scaling_max_wait);
            else
            ScalingChangeY();
        }
        else
        {
            if (scaling_min_wait > 0)
            StartCoroutine("waittimer_ScalingY", scaling_min_wait);
            else
            ScalingChangeY();
        }
        
    }

    void OnComplete_ScalingX()
    {
        if (IsScalingXup)
        {
            if (scaling_max_wait > 0)
                StartCoroutine("waittimer_ScalingX", scaling_max_wait);
            else
                ScalingChangeX();
        }
        else
        {
            if (scaling_min_wait > 0)
                StartCoroutine("waittimer_ScalingX", scaling_min_wait);
            else
                ScalingChangeX();
        }
    }


    IEnumerator waittimer_ScalingY(float _val)
    {
        yield return new WaitForSeconds(_val);
        ScalingChangeY();
    }
    IEnumerator waittimer_ScalingX(float _val)
    {
        yield return new WaitForSeconds(_val);
        ScalingChangeX();
    }

    /// <summary>
    /// Changes only the direction; the next Update begins subtracting m_alpha_down_change_speed.
    /// </summary>
    IEnumerator maxwaittimer()
    {
        yield return new WaitForSeconds(m_max_wait_time);
        m_AlphaChangeMode_IsUp = false;
    }

    IEnumerator minwaittimer()
    {
        yield return new WaitForSeconds(m_min_wait_time);
        m_AlphaChangeMode_IsUp = true;
    }
}
