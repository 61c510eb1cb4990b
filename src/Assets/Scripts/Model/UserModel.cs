/*
 * Serializable player record; the constructor creates every list empty so a new instance never
 * hands out a null list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserModel : BaseModel<UserModel>
{
	public string 			key;
	public MyModel 			my;
	public FacebookUserModel	facebookUser;
	public List<int> 		stars;
	public List<ItemModel> 	items;
	public List<EquipmentModel> equipments;	
	public string			videoLegal;
	public int				videoLegalState;
	public int				diamondLimit;
	public string			facebookTag;
	public string			youtubeTag;
	public List<int>		stageRewards;
	public List<InformationModel> informations;
	public int						newsID;
	public string					update;
		
	public UserModel()
	{
		stars 		= new List<int>();
		items 		= new List<ItemModel>();
		equipments 	= new List<EquipmentModel>();
		stageRewards = new List<int>();
		informations = new List<InformationModel>();
		newsID		 = 0;
		videoLegal	= string.Empty;
		facebookTag = string.Empty;
		youtubeTag  = string.Empty;
	}
	
	/// <summary>
	/// stars is indexed by stageId - 1; stages outside 1..stars.Count read as 0 instead of
	/// throwing.
	/// </summary>
	public int GetStar(int stageId)
	{
		if(stageId <= 0 || stageId > stars.Count)
		{
			return 0;
		}
		return stars[stageId - 1];
	}
	
	/// <summary>
	/// Pads stars with zeros up to stageId and keeps the best result: from [3], UpdateStar(3, 2)
	/// gives [3, 0, 2], and a later UpdateStar(3, 1) leaves 2. Non-positive ids are ignored.
	/// </summary>
	public void UpdateStar(int stageId, int star)
	{
		if(stageId <= 0)
		{
			return;
		}
		
		while(stageId > stars.Count)
		{
			stars.Add(0);
		}
		stars[stageId - 1] = Math.Max(star, stars[stageId - 1]);
	}
	
	/// <summary>
	/// Returns the first item whose id equals the enum's integer value, or null.
	/// </summary>
	public ItemModel GetItem(ItemId id)
	{
		return items.Find(delegate(ItemModel model) {
			return model.id == (int)id;
		});
	}
}
