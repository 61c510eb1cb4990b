/*
 * Chains UI animations: each UIAnim plays its Animation and, once told it has ended, starts each
 * follow-up in next. A disabled or inactive follow-up is not started; the same end method is
 * called on it instead, so the links after it still run.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnim : MonoBehaviour {

	public Animation			anim;
	public List<UIAnim>		next;

	public bool endFlag;
	
	/**
	 * @brief アニメーションを開始する
	 */
	public virtual void StartAnimation()
	{
		if(anim != null)
			anim.Play();
	}

	/**
	 * @brief UIアニメーションの終了
	 */
	public virtual void OnCompleteUIAnimEnd()
	{
		foreach(var ui in next)
		{
			if(ui == null)
				continue;

			// そのオブジェクトが非アクティブだと終わることができないのでスキップする
			if(!ui.enabled || !ui.gameObject.activeInHierarchy)
			{
				ui.OnCompleteUIAnimEnd();	
				continue;
			}

			ui.StartAnimation();
		}
		
		OncompleteAnim();

	}

	/**
	 * @brief アニメーション完了
	 */
	protected virtual void OncompleteAnim()
	{

	}
	
	
	/**
	 * @brief 次のアニメーションを開始する(ダイアログを抜けて直接次のアニメーションへとぶ用)
	 */
	protected void NextAnim()
	{
		// Only a UIAnim with endFlag set reports the end, by setting animEnd to 1 on the nearest
		// EX2D_GUIController found in its parents.
		if (endFlag)
		{
			var ui = this.gameObject.GetComponentInParents<EX2D_GUIController>();
			if (ui != null)
			{
				ui.animEnd = 1;
			}
		}

		foreach(var ui in next)
		{
			if(ui == null)
				continue;

			// そのオブジェクトが非アクティブだと終わることができないのでスキップする
			if(!ui.enabled || !ui.gameObject.activeInHierarchy)
			{
				ui.NextAnim();	
				continue;
			}

			ui.StartAnimation();
		}
	}
}
