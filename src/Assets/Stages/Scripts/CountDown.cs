/*
 * Animates a countdown sprite once, starting from Start. After wait_time it scales the sprite and
 * lowers its alpha every frame. When alpha reaches zero it destroys the object, which also ends
 * the coroutine. IsGoAction chooses between two parameter sets and two scale routines.
 */
using UnityEngine;
using System.Collections;

public class CountDown : MonoBehaviour {

	public exSprite exsp;

	public bool IsGoAction;

	private float StartScale;
	private float XEndScale;
	private float x_scale;
	private float xupval;
	private float YEndScale;
	private float y_scale;
	private float yupval;

	private bool IsCountAnimation;
	private float wait_time;
	private float alphaColor = 1f;

	void Start () {
		StartCoroutine("CountAnimation");
	}

	void Update () {
	
	}

	/// <summary>
	/// In normal mode x grows 4.5x per step while y shrinks to 0.75x, with a 0.4 s delay. In Go
	/// mode both axes grow 2.5x, with a 0.2 s delay.
	/// </summary>
	private void setParam() {
		if (!IsGoAction) {
			StartScale = 1f;
			XEndScale = 20f;
			x_scale = 1f;
			xupval = 4.5f;
			YEndScale = 0.1f;
			y_scale = 1f;
			yupval = 0.75f;
			wait_time = 0.4f;
		} else {
			StartScale = 1f;
			XEndScale = 20f;
			x_scale = 1f;
			xupval = 2.5f;
			YEndScale = 20f;
			y_scale = 1f;
			yupval = 2.5f;
			wait_time = 0.2f;
		}
	}
	
	private void ScaleChange() {
		x_scale *= xupval;
		y_scale *= yupval;

		// In normal mode y shrinks, so YEndScale is a floor. Example: y goes 1, 0.75, 0.56 and so
		// on down to 0.1, while x goes 1, 4.5, then is capped at 20.
		if (y_scale <= YEndScale) {
			y_scale = YEndScale;
		}

		if (x_scale >= XEndScale) {
			x_scale = XEndScale;
		}

		// Starting from 1, alpha is still 0.025 after 13 steps and reaches -0.05 on the 14th,
		// which destroys the object.
		alphaColor -= 0.075f;

		if (alphaColor <= 0f) {
			Destroy(gameObject);
		} else {
			exsp.color = new Color(1f,1f,1f,alphaColor);
			exsp.scale = new Vector2 (x_scale, y_scale);
			exsp.Commit ();
		}
	}

	private void ScaleChangeGo() {
		x_scale *= xupval;
		y_scale *= yupval;
		
		// In Go mode y grows, so YEndScale is a cap. Both axes go 1, 2.5, 6.25, 15.625 and then
		// 20.
		if (y_scale >= YEndScale) {
			y_scale = YEndScale;
		}
		
		if (x_scale >= XEndScale) {
			x_scale = XEndScale;
		}
		
		alphaColor -= 0.075f;
		
		if (alphaColor <= 0f) {
			Destroy(gameObject);
		} else {
			exsp.color = new Color(1f,1f,1f,alphaColor);
			exsp.scale = new Vector2 (x_scale, y_scale);
			exsp.Commit ();
		}
	}

	private IEnumerator CountAnimation() {
		IsCountAnimation = true;
		setParam();

		yield return new WaitForSeconds(wait_time);

		while (IsCountAnimation) {
			if (!IsGoAction) {
				ScaleChange ();
			} else {
                ScaleChangeGo();
            }
			yield return new WaitForSeconds(0f);
		}
	}


}
