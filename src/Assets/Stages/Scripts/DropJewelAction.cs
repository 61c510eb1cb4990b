/*
 * Animates a dropped jewel that bounces sideways to rest. Start picks a random scale, jump height
 * and direction, then starts Move. Each frame that GameBase does not report as paused, Move fades
 * the sprite in, slides X toward XMovePoint and moves Y up to JumpPoint or down to GrandPosition.
 * Each landing makes the next jump lower.
 */
using UnityEngine;
using System.Collections;

public class DropJewelAction : MonoBehaviour {

	public exSprite exsp;

	private float YForce;
	private float XForce;
	private float X_pos;
	private float Y_pos;
	private float JumpPoint;
	private bool IsJumpUp;
	private float XMovePoint;
	private bool XMoveLeft;
	private float colorAlphaVal;
	private float startRotation;
	private float GrandPosition = -32f;
	private float GravityVal = 8f;
	private float ScaleVal = 1f;

	void Start () {
		StopCoroutine ("Move");
		StartAnimationInit ();
	}

	void Update () {
	
	}

	void OnDestroy() {
		StopCoroutine ("Move");
	}

	private void StartAnimationInit() {
		ScaleVal = Random.Range (0.8f, 1f);
		YForceReset ();
		IsJumpUp = true;
		JumpPoint = Random.Range (64f,192f);
		XForceReset ();

		// This is an even coin flip for direction. The horizontal target is a third of the first
		// jump height; for example, a JumpPoint of 96 gives ±32.
		if (Random.Range(-256f, 256f) < 0f) {
			XMoveLeft = true;
			XMovePoint = -(JumpPoint / 3f);
		} else {
			XMoveLeft = false;
			XMovePoint = JumpPoint / 3f;
		}

		exsp.scale = new Vector2 (ScaleVal, ScaleVal);
		exsp.color = new Color (1f,1f,1f,colorAlphaVal);
		exsp.offset = new Vector2(X_pos, GrandPosition + Y_pos);
		gameObject.GetComponent<exSprite> ().Commit ();

		StartCoroutine ("Move");
	}

	private void YForceCurc() {
		// The force grows 1.75x per call from 0.002 (0.0035, 0.0061, and so on) and first hits the
		// 0.15 cap on the 8th call.
		YForce *= 1.75f;
		if (YForce > 0.15f) {
			YForce = 0.15f;
		}
	}

	private void YForceReset() {
		YForce = 0.002f;
	}

	private void XForceCurc() {
		XForce *= 1.75f;
		if (XForce > 0.15f) {
			XForce = 0.15f;
		}
	}

	private void XForceReset() {
		XForce = 0.001f;
	}

	private IEnumerator Move() {
		bool IsMove = true;

		while (IsMove) {

			if(!Singleton<GameBase>.GetInstance().getIsGamePause()) {

				if (colorAlphaVal < 1f) {
					colorAlphaVal += 0.08f;

					if (colorAlphaVal >= 1f) {
						colorAlphaVal = 1f;
					}
				}

				XForceCurc();
				if (!XMoveLeft) {
					X_pos += XMovePoint * XForce;

					if (X_pos >= XMovePoint) {
						X_pos = XMovePoint;
					}
				} else {
					// When moving left, XMovePoint is negative, so this addition moves left and
					// the check below clamps from underneath.
					X_pos += XMovePoint * XForce;

					if (X_pos <= XMovePoint) {
						X_pos = XMovePoint;
					}
				}

				if (IsJumpUp) {
					if (Y_pos <= JumpPoint) {
						YForceCurc ();
						Y_pos += JumpPoint * YForce;

						if (Y_pos > JumpPoint) {
							YForceReset ();
							Y_pos = JumpPoint;
							IsJumpUp = false;
						}
					}
				} else {
					if (Y_pos >= GrandPosition) {
						YForceCurc ();
						// Falling adds a fixed GravityVal of 8 per frame on top of the
						// force-scaled step, so the descent never slows below 8.
						Y_pos -= GravityVal + JumpPoint * YForce;
						
						if (Y_pos < GrandPosition) {
							YForceReset ();
							Y_pos = GrandPosition;
							IsJumpUp = true;
							// Each landing keeps 30% of the jump height, for example 128, 38.4,
							// 11.52, 3.456, 1.04, 0.31. Once the height is below 1 it stops
							// shrinking.
							if (JumpPoint >= 1f) {
								JumpPoint *= 0.3f;
							}
						}
					}
				}

				exsp.color = new Color (1f, 1f, 1f, colorAlphaVal);
				exsp.offset = new Vector2(X_pos, GrandPosition + Y_pos);
				gameObject.GetComponent<exSprite> ().Commit ();
			}
			
			// Yielding null resumes on the next frame, so the loop also keeps polling while the
			// game is paused.
			yield return null;
		}
	}
}
