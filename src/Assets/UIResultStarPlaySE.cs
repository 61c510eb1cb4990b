/*
 * Plays the VALUESTAR sound at a pitch raised by 0.1 per index, so index 3 gives 1.3.
 */
using UnityEngine;

public class UIResultStarPlaySE : MonoBehaviour {
    private float pitch = 1.0f;

    public void SetPitch(int index)
    {
        pitch = 1.0f + (index * 0.1f);
    }

    public void PlayStarSE()
    {
        Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.VALUESTAR, pitch, 9999, false);
    }
}
