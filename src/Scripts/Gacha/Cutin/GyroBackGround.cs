/*
 * Shifts this object's local x and y with device tilt, easing toward the target a third of the way
 * each frame.
 */
using UnityEngine;

public class GyroBackGround : MonoBehaviour
{
    private const float accelerometerUpdateInterval = 1.0f / 30.0f;
    private const float lowPassKernelWidthInSeconds = 0.1f;
    /// <summary>
    /// 0.0333 / 0.1 gives a factor of about 0.333 per frame.
    /// </summary>
    private const float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
    private Vector3 pos;
    private float maxMove = 32.0f;

    void Start()
    {
        // Limits the range to 32 × 2/3 ≈ 21.3 units per axis at full tilt.
        float diff = 2.0f / 3.0f;
        maxMove *= diff;
        pos = transform.localPosition;
    }

    void LateUpdate()
    {
        Vector3 acceleration = Input.acceleration;
        pos.x = acceleration.x * maxMove;
        pos.y = acceleration.y * maxMove;

        // z is unchanged, because pos.z stays equal to the start position.
        pos = Vector3.Lerp(transform.localPosition, pos, lowPassFilterFactor);

        transform.localPosition = pos;
    }
}
