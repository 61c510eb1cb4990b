/*
 * Shows a sprite animation and a localized text near the top-right of the parent camera, and fades
 * both in and out. StartAnimation and EndAnimation start the FadeIn and FadeOut coroutines by
 * name. Each first stops the opposite coroutine, so a fade cut off midway reverses from the
 * sprite's current alpha.
 */
using UnityEngine;
using System.Collections;

public class ConnectingAnimation : Singleton<ConnectingAnimation>
{
	exSprite sprite;
	TextMesh textMesh;

	void Start()
	{
		var cam = transform.parent.GetComponent<Camera>();
		var cameraY = -cam.orthographicSize;
		var cameraX = cam.orthographicSize * cam.aspect;

		// x is half the view width minus 20 and y is orthographicSize minus 10: orthographicSize
		// 160 and aspect 1.5 give (220, 150).
		transform.localPosition = new Vector3(cameraX - 20, -cameraY - 10, -990);
		
		textMesh = GetComponentInChildren<TextMesh>();
		textMesh.text = Singleton<LocalizedTextManager>.Instance [Message.Common_msg.CONNECTING_MESSAGE];
		textMesh.font.RequestCharactersInTexture("ABC", 999);

		sprite = GetComponent<exSprite>();

		GetComponent<exSpriteAnimation>().Stop();

		sprite.color = new Color(1,1,1,0);
	}

	public void StartAnimation()
	{
		gameObject.SetActive(true);;

		GetComponent<exSpriteAnimation>().PlayDefault();

		StopCoroutine("FadeOut");
		StartCoroutine("FadeIn");
	}

	IEnumerator FadeIn()
	{
		Color startColor = sprite.color;
		Color nowColor = sprite.color;

		Color textColor = textMesh.color;
		textColor.a = 0;
		Color textFirst = textMesh.color;
		textFirst.a = 0;
		Color endColor = textMesh.color;
		endColor.a = 1;

		while(nowColor.a < 1)
		{
			// The sprite alpha rises at four times its starting gap per second, so every fade-in
			// takes about a quarter second: from alpha 0.5 it climbs at 2 per second. The text
			// restarts from alpha 0.
			nowColor += ((Color.white - startColor) * 4) * Time.deltaTime;
			sprite.color = nowColor;
			
			textColor += ((endColor - textFirst) * 4) * Time.deltaTime;
			textMesh.color = textColor;

			yield return 0;
		}

		sprite.color = Color.white;
		textMesh.color = endColor;
	}

	public void EndAnimation()
	{
		// Unity cannot start a coroutine on an inactive object, so an indicator that is already
		// hidden is left as it is.
		if (gameObject.activeInHierarchy == false)
		{
			return ;
		}

		StopCoroutine("FadeIn");

		StopCoroutine("FadeOut");
		StartCoroutine("FadeOut");
	}
	
	IEnumerator FadeOut()
	{
		Color startColor = sprite.color;
		Color nowColor = sprite.color;
		Color alphaZero = new Color(1,1,1,0);

		Color textColor = textMesh.color;
		textColor.a = 1;
		Color textFirst = textMesh.color;
		textFirst.a = 1;
		Color endColor = textMesh.color;
		endColor.a = 0;

		while(nowColor.a > 0)
		{
			nowColor += ((alphaZero - startColor) * 2) * Time.deltaTime;
			sprite.color = nowColor;
			
			textColor += ((endColor - textFirst) * 2) * Time.deltaTime;
			textMesh.color = textColor;

			yield return 0;
		}

		GetComponent<exSpriteAnimation>().Stop();
		sprite.color = new Color(1,1,1,0);
		gameObject.SetActive(false);

		textMesh.color = endColor;
	}
}
