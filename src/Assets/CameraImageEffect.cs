/*
 * Makes a render texture the size of the screen and passes it, with the width and height, to
 * UIBlurPlane's FadeIn.
 */
using UnityEngine;

/// <summary>
/// メニューの背景に画面のぼかし画像を敷く
/// </summary>
public class CameraImageEffect : Singleton<CameraImageEffect>
{
	public void StartBlur()
	{
		// Depth buffer bits is 0, so the texture has no depth buffer.
		var texture = new RenderTexture(Screen.width, Screen.height, 0);
		Singleton<UIBlurPlane>.Instance.FadeIn(Screen.width, Screen.height, texture);
	}
}
