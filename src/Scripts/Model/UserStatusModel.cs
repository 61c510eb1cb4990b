/*
 * Serializable user statistics with derived star totals and percentages, where a stage count below
 * 1 is replaced by 1 as divisor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserStatusModel : BaseModel<UserStatusModel>
{
	public int	id;
	public int	worldId;
	public int 	stageId;
	public int 	oneShotCount;
	public int 	star1Count;
	public int 	star2Count;
	public int 	star3Count;
	public int  elapsedDays; //ログインからの経過日数
	
	//商品クリア済みデータ
	public List<UserStatusProductModel> products;
	
	public UserStatusModel()
	{
		this.products = new List<UserStatusProductModel>();
	}
	
	public int maxStarCount
	{
		get{ return stageId * 3; }
	}
	
	//0除算対策の追加
	private float maxStarCountZeroDivide
	{
		get{ return maxStarCount < 1 ? 1.0f : maxStarCount; }
	}
	//0除算対策の追加
	private float stageIDZeroDivide
	{
		get{ return stageId < 1 ? 1.0f : stageId; }
	}
	
	public int totalStarCount
	{
		get{ return (star1Count * 1) + (star2Count * 2) + (star3Count * 3); }
	}
	
	public int totalStarRate
	{
		// With stageId 10 and counts 2, 3, 4: total 2+6+12 = 20 of 30, and 66.67% rounds to 67.
		get{ return Mathf.RoundToInt(totalStarCount / maxStarCountZeroDivide * 100.0f); }
	}
	
	public float star1Rate
	{
		// Float division, so 2 of 10 stages gives 20; with stageId 0 the divisor is 1, giving
		// count × 100.
		get{ return Mathf.Round((star1Count) / stageIDZeroDivide * 100.0f); }
	}
	
	public float star2Rate
	{
		get{ return Mathf.Round((star2Count) / stageIDZeroDivide * 100.0f); }
	}
	
	public float star3Rate
	{
		get{ return Mathf.Round((star3Count) / stageIDZeroDivide * 100.0f); }
	}
}
