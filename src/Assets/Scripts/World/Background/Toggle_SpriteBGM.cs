/*
 * Shows one of two sprites for whether background music (bgm true) or sound effects (bgm false)
 * are enabled, and Toggle flips that setting and refreshes the pair.
 */
using UnityEngine;

public class Toggle_SpriteBGM : MonoBehaviour
{
	public exSpriteBase spriteOn;
	public exSpriteBase spriteOff;

	public bool bgm = true;

	// Use this for initialization
	void Start ()
	{
		var isOn = bgm ? SaveData.SystemSaveData.BGEnabled : SaveData.SystemSaveData.SEEnabled;

		spriteOn.enabled  = isOn;
		// spriteOff always mirrors spriteOn, so exactly one of the pair is visible.
		spriteOff.enabled = !spriteOn.enabled;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void Toggle()
	{
		if (bgm)
		{
			SaveData.SystemSaveData.BGEnabled = !SaveData.SystemSaveData.BGEnabled;
		}
		else
		{
			SaveData.SystemSaveData.SEEnabled = !SaveData.SystemSaveData.SEEnabled;
		}

		var isOn = bgm ? SaveData.SystemSaveData.BGEnabled : SaveData.SystemSaveData.SEEnabled;
		spriteOn.enabled  = isOn;
		spriteOff.enabled = !spriteOn.enabled;
	}
}
