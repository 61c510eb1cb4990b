/*
 * Fades the grid sprites in to defaultColor and sways this object with device tilt through a
 * low-pass filter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBGGrid : MonoBehaviour {
    public List<exSprite> grid;
    Color alphaZero = new Color(1f, 1f, 1f, 0f);
    public Color defaultColor = new Color(1f, 1f, 1f, 0.25f);
    public float gyroPower = 1.0f;

    private const float accelerometerUpdateInterval = 1.0f / 30.0f;  //0.033f
    private const float lowPassKernelWidthInSeconds = 0.1f;
    private const float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;//0.33

    Vector3 pos = Vector3.zero;

    void Start () {
        foreach(exSprite tmp in grid) {
            tmp.color = alphaZero;
            tmp.Commit();
        }
        StartCoroutine(FadeIn());

        // Scales gyroPower by 1 - 0.333 = 0.667, so the default of 1.0 becomes about 0.667.
        float accelerometerOff = 1.0f - lowPassFilterFactor;    //0.66
        gyroPower *= accelerometerOff;

        pos = transform.localPosition;
    }

    void LateUpdate()
    {
        Vector3 accel = Input.acceleration;

        // Only x and y follow the tilt; z keeps the transform's value.
        pos.x = accel.x * gyroPower;
        pos.y = accel.y * gyroPower;

        // Each frame moves a third of the way toward the tilt target: with accel.x at 0.3 and
        // gyroPower at 0.667, the target x is 0.2, and starting from 0 the object reaches about
        // 0.067.
        pos = Vector3.Lerp(transform.localPosition, pos, lowPassFilterFactor);

        transform.localPosition = pos;
    }

    IEnumerator FadeIn()
    {
        int index = 0;
        while (true)
        {
            foreach (exSprite tmp in grid)
            {
                // The RGB difference is zero, so only alpha rises, by 0.125 per second, reaching
                // 0.25 in about two seconds.
                tmp.color = tmp.color + (defaultColor - alphaZero) * 0.5f * Time.deltaTime;

                if (tmp.color.a > defaultColor.a)
                {
                    ++index;
                }
                else
                {
                    tmp.Commit();
                }
            }

            yield return null;

            if (index == grid.Count)
            {
                break;
            }
        }
    }
}
