/*
 * Pulses the alpha of every sprite in exSprites between m_alpha_min and m_alpha_max. iTween
 * ValueTo produces the values and passes each one by method name to OnUpdateAlphaChange, which
 * stores it in m_a. Update writes m_a into each sprite as a white color and commits it. When a leg
 * ends, OnCompleteAlphaChange starts the next leg either at once or after a waittimer_Alpha
 * coroutine. Nothing starts unless IsAutoAlphaAnimation is set before Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EX2D_AnimateAlpha : MonoBehaviour
{
    public exSprite[] exSprites = null;

    public float m_a = 0.0f;

    public bool IsAutoAlphaAnimation = false;

    public float m_alpha_min = 0f;
    public float m_alpha_max = 0f;

    public float m_max_wait_time = 0.0f;

    public float m_min_wait_time = 0.0f;

    private bool m_AlphaChangeMode_IsUp;
    void Start()
    {
        // Clamps the inspector value into 0..1, so 1.3 becomes 1 and -0.2 becomes 0.
        if (m_a >= 1.0f)
        {
            m_a = 1.0f;
        }
        if (m_a <= 0.0f)
        {
            m_a = 0.0f;
        }
        if(IsAutoAlphaAnimation)
        {
            AlphaChangeStart();
        }
    }
    void Update()
    {
        if(IsAutoAlphaAnimation)
        {
            for(int i=0;i<exSprites.Length;i++)
            {
                // The whole color is replaced each frame, so any tint set elsewhere is lost and
                // only the alpha varies.
                exSprites[i].color = new Color(1, 1, 1, m_a);
                exSprites[i].Commit();
            }
        }
    }
    
    
    public float ScalingUpTime = 0f;

    public float ScalingDownTime = 0f;

    public int TweenType = 0;

    private bool IsScalingUp = false;


    void iTweenValueTo(float _from, float _to, float _time, string _onUdate, string _onComplete , int _tween_type)
    {

        // Tween types other than 1 or 2 fall to linear easing. iTween finds the callbacks on this
        // GameObject by their string names, so renaming OnUpdateAlphaChange or
        // OnCompleteAlphaChange without the strings stops the loop.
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
    /// IsScalingUp holds the direction of the next leg: the first call sees false, flips it and
    /// fades toward m_alpha_min. Each leg starts from exSprites[0]'s current alpha, which Update
    /// keeps equal to m_a, so exSprites needs at least one sprite.
    /// </summary>
    void AlphaChangeStart()
    {
        int tween_type= 0;
        if (IsScalingUp)
        {
            IsScalingUp = false;

            switch (TweenType)
            {
                default: { tween_type = 0; break; }
                case 1: { tween_type = 1; break; }
                case 2: { tween_type = 2; break; }
            }

            iTweenValueTo(exSprites[0].color.a, m_alpha_max, ScalingUpTime, "OnUpdateAlphaChange","OnCompleteAlphaChange", tween_type);
            return;
        }
        else
        {
            IsScalingUp = true;
            // The fade down swaps eases 1 and 2, so TweenType 1 rises with easeOutCirc and falls
            // with easeInCirc.
            switch (TweenType)
            {
                default: { tween_type = 0; break; }
                case 1: { tween_type = 2; break; }
                case 2: { tween_type = 1; break; }
            }
            iTweenValueTo(exSprites[0].color.a, m_alpha_min, ScalingDownTime, "OnUpdateAlphaChange", "OnCompleteAlphaChange" , tween_type);
            return;
        }
    }

    void OnUpdateAlphaChange(float _param)
    {
        m_a = _param;
    }

    void OnCompleteAlphaChange()
    {
        StopCoroutine("waittimer_Alpha");

        // The flag is already true after a leg toward m_alpha_min. As a result, m_max_wait_time is
        // the pause at the minimum and m_min_wait_time is the pause at the maximum; a wait of zero
        // or less starts the next leg at once.
        if (IsScalingUp)
        {
            if (m_max_wait_time > 0) StartCoroutine("waittimer_Alpha", m_max_wait_time);
            else
            AlphaChangeStart();
        }
        else
        {
            if (m_min_wait_time > 0) StartCoroutine("waittimer_Alpha", m_min_wait_time);
            else
            AlphaChangeStart();
        }
    }


    IEnumerator waittimer_Alpha(float _val)
    {
        yield return new WaitForSeconds(_val);
        AlphaChangeStart();
    }
}
