/*
 * Plays a frame-by-frame sprite animation on an exSprite and switches three break-effect objects
 * on or off. The frame names, frame count, loop flag and interval come from a CharacterAnimation
 * component on the SpriteNames entry picked by motion_id. Play sets the motion, resets to frame 0
 * and restarts AnimationLoop. The loop draws the current frame, advances sp_id and then waits
 * INTERVAL seconds.
 */
using UnityEngine;
using System.Collections;

public class CharacterAnimationBase : MonoBehaviour {

	public exSprite exsp;

	private float INTERVAL;
	public GameObject[] SpriteNames;

	private int motion_id;
	private int sp_id;

	public GameObject ShotPoint;
	public GameObject ShotPointEffect;
	public GameObject YellowBreak;
	public GameObject RedBreak;
	public GameObject GreenBreak;

	void Start () {
        Play(0);
	}

	void Update () {
	
	}

	public void Play(int _motion_id) {
		ChangeSpriteMotion(_motion_id);

		// Stopping by name before starting means only one AnimationLoop runs at a time.
		StopCoroutine("AnimationLoop");
		StartCoroutine("AnimationLoop");
	}



	private void setSprite() {
		exsp.SetSprite(exsp.atlas, exsp.atlas.GetIndexByName(SpriteNames[motion_id].GetComponent<CharacterAnimation>().getSpriteName(sp_id)), false);
		exsp.Commit();
	}

	private IEnumerator AnimationLoop() {
		bool IsTimerReset = false;
		while (!IsTimerReset) {
			if (!IsTimerReset) {
				setSprite();
				ChangeSpriteID();
				yield return new WaitForSeconds(INTERVAL);
			}
		}
	}


	private void ChangeSpriteMotion(int _motion_id) {
		sp_id = 0;
		motion_id = _motion_id;
		setINTERVAL();
	}

	private void ChangeSpriteID() {
		int sp_length = SpriteNames[motion_id].GetComponent<CharacterAnimation>().getSpriteNameLength();

		sp_id++;

		// Example: with 4 frames sp_id goes from 3 to 4; a looping motion wraps to 0, and a
		// non-looping one stays on frame 3.
		if (sp_id >= sp_length) {
			if (!SpriteNames[motion_id].GetComponent<CharacterAnimation>().getIsRoopAnimation()) {
				sp_id = sp_length - 1;
			} else {
				sp_id = 0;
            }
		}
	}

    private void setINTERVAL() {
		INTERVAL = SpriteNames[motion_id].GetComponent<CharacterAnimation>().getIINTERVAL();
    }

	public GameObject getShotPoint() {
		return ShotPoint;
	}

	public GameObject getShotPointEffect() {
		return ShotPointEffect;
	}

	/// <summary>
	/// Turning an effect on also restarts its WeaponAnimation at motion 0.
	/// </summary>
	public void setYellowBreak(bool _IsActive) {
		YellowBreak.SetActive(_IsActive);
		if (_IsActive) {
			YellowBreak.GetComponent<WeaponAnimation>().Play(0);
		}
	}


	public void setRedBreak(bool _IsActive) {
		RedBreak.SetActive(_IsActive);
		if (_IsActive) {
			RedBreak.GetComponent<WeaponAnimation>().Play(0);
		}
	}

	public void setGreenBreak(bool _IsActive) {
		GreenBreak.SetActive(_IsActive);
		if (_IsActive) {
			GreenBreak.GetComponent<WeaponAnimation>().Play(0);
		}
	}
}
