/*
 * Flashes a white sprite over the game-over effect and fades it back, using the FO and FI
 * coroutines, which share AlphaVal. The start methods stop both coroutines by name before starting
 * one, so the two never run together. With the end flag, the flash goes fully white, the result
 * background appears, and the fade-back destroys the effect objects. Without it, the flash stops
 * at 0.4 and the fade-back pushes the two effect objects apart vertically, then hides them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameOverEffectControll : MonoBehaviour
{
	public GameObject[] EffectObj;
	public exSprite WhiteOut;
	public GameObject GameOverBGObj;

	// ホワイトアウトのリミット値
	private float FOlimit = 0.5f;

	// アルファの値
	private float AlphaVal;
	// フェードインのリミット値
	private float FIlimit;

	// エフェクトの位置調整用
	private float BLAST_POS_Y_OFFSET;
	
	/// <summary>
	/// Needs at least two EffectObj entries; index 0 goes below centre and index 1 above.
	/// </summary>
	public void GameOverInit()
	{
		EffectObj[0].SetActive (true);
		EffectObj[1].SetActive (true);

		EffectObj [0].transform.position = new Vector3 (0f, -400f, 0f - 1000f);
		EffectObj [1].transform.position = new Vector3 (0f, 400f, 0f - 1000f);
	}

	// Use this for initialization
	void Start ()
	{
		GameOverBGObj.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// ホワイトアウト開始
	public void FadeOutStart(bool _is_end = false)
	{
		StopCoroutine ("FI");

		StopCoroutine ("FO");

		// Started by name so that the string-based StopCoroutine calls can stop it.
		StartCoroutine ("FO", _is_end);
	}

	private IEnumerator FO(bool _is_end = false)
	{
		bool IsFO = true;

		if (_is_end)
		{
			FOlimit = 1.0f;
		}
		else
		{
			FOlimit = 0.4f;
		}

		while(IsFO)
		{
			// At 60 fps this adds about 0.027 per frame, so from 0 it reaches 0.4 in about 15
			// frames.
			AlphaVal += 0.01f + Time.deltaTime;

			if(AlphaVal >= FOlimit)
			{
				AlphaVal = FOlimit;
				IsFO = false;
			}

			WhiteOut.color = new Color(1.0f, 1.0f, 1.0f, AlphaVal);
			WhiteOut.Commit();

			yield return null;
		}
		FOfinish(_is_end);
	}

	private void FOfinish(bool _is_end)
	{
		StopCoroutine ("FO");

		// 結果画面
		if (_is_end)
		{
			GameOverBGObj.SetActive(true);

			FadeInStart(_is_end);
		}
	}

	// ホワイトアウト解除開始
	public void FadeInStart(bool _is_end = false)
	{
		StopCoroutine ("FO");

		StopCoroutine ("FI");

		StartCoroutine("FI", _is_end);

	}

	private IEnumerator FI(bool _is_end = false)
	{
		bool IsFI = true;
		BLAST_POS_Y_OFFSET = 0f;

		if (_is_end)
		{
			for(int i = 0; EffectObj.Length > i; i++)
			{
				// Destroyed before the loop; the end path never moves or hides them afterwards.
				Object.Destroy(EffectObj[i].gameObject);
			}

			yield return null;
		}

		while(IsFI)
		{
			if(_is_end == false)
			{
				// The offset grows every frame and is added to the current position, so motion
				// speeds up: at 60 fps about 33 units, then 67.
				BLAST_POS_Y_OFFSET += 2000.0f * Time.deltaTime;

				for(int i = 0; EffectObj.Length > i; i++)
				{
					if(i == 0)
					{
						EffectObj[i].transform.position = new Vector3(EffectObj[i].transform.position.x, 
						                                               EffectObj[i].transform.position.y + -BLAST_POS_Y_OFFSET, 
						                                               EffectObj[i].transform.position.z);
					}
					else
					{
						EffectObj[i].transform.position = new Vector3(EffectObj[i].transform.position.x, 
						                                               EffectObj[i].transform.position.y + BLAST_POS_Y_OFFSET, 
						                                               EffectObj[i].transform.position.z);
					}

				}
			}

			AlphaVal -= 0.01f + Time.deltaTime;
			
			if(AlphaVal <= FIlimit)
			{
				AlphaVal = FIlimit;
				IsFI = false;
			}
			
			WhiteOut.color = new Color(1.0f, 1.0f, 1.0f, AlphaVal);
			WhiteOut.Commit();
			
			yield return null;
		}

		// On the end path the objects are already destroyed, so hiding them is skipped.
		if (_is_end == false)
		{
			FIfinish();
		}
	}

	private void FIfinish()
	{
		EffectObj[0].SetActive (false);
		EffectObj[1].SetActive (false);
	}

}
