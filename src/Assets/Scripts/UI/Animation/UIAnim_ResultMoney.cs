/*
 * Plays a two-stage scale pop with iTween and reports the end by message. Awake sets m_StartScale
 * one frame later. StartScaleAnimation tweens to m_SecondStartScale after m_DelayTime, then
 * StartSecondScaleAnimation tweens to unit scale, and CompleteHandler sends m_FuncName to
 * m_CallBackObject with this GameObject as the argument.
 */
using UnityEngine;
using System.Collections;

public class UIAnim_ResultMoney : MonoBehaviour {

	[SerializeField] private Vector3					m_StartScale;
	[SerializeField] private Vector3					m_SecondStartScale;
	[SerializeField] private float					m_DelayTime;
	[SerializeField] private float					m_AnimTime;
	[SerializeField] private float					m_SecondAnimTime;
	[SerializeField] private iTween.EaseType			m_Easing;
	[SerializeField] private GameObject					m_CallBackObject;
	[SerializeField] private string						m_FuncName;


	// Use this for initialization
	void Awake()
	{
		StartCoroutine(ScaleInit());
	}

	IEnumerator ScaleInit()
	{
		yield return null;

		transform.localScale = m_StartScale;
	}
	
	public void StartScaleAnimation()
	{
		// iTween calls the oncomplete methods by name, so StartSecondScaleAnimation and
		// CompleteHandler must keep these names.
		iTween.ScaleTo(gameObject,iTween.Hash("x",m_SecondStartScale.x,"y",m_SecondStartScale.y,"z",m_SecondStartScale.z,"time",m_AnimTime,"delay",m_DelayTime,"oncomplete","StartSecondScaleAnimation","easetype",m_Easing));
	}

	void StartSecondScaleAnimation()
	{
		transform.localScale = m_SecondStartScale;
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "z", 1.0f, "time", m_SecondAnimTime, "oncomplete", "CompleteHandler", "easetype", m_Easing));
	}

	void CompleteHandler()
	{
		transform.localScale = Vector3.one;
		if (m_CallBackObject == null)
			return;

		// An empty name skips the callback.
		if (m_FuncName.Length == 0)
			return;

		m_CallBackObject.SendMessage(m_FuncName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
