/*
 * Item selection menu opened during play. On open it marks items whose game slot is already set
 * and fills each slot view with the owned count. Tapping items toggles them in the pending list
 * mUseItems. The use button sends that list to the item-use API, then closes. Both close paths end
 * in CloseSetParam, which turns on the game slot for each pending item and unpauses the game.
 * Tapping an unowned item opens a shop dialog, and a finished purchase refreshes the user data and
 * redraws the slots.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム選択画面.
/// </summary>
public class Menu_Item : MenuBase
{
	[Serializable]
	private class Item {
		public ItemId id;
		public Item_Use slot;
	}
	
	[SerializeField]
	private Item[] m_Items;
	
	[SerializeField]
	private EX2D_Label m_LabelItem;
	
	[SerializeField]
	private EX2D_Label m_LabelItemDescription;
	
	private List<ItemId> mUseItems = new List<ItemId>();
	
	/// <summary>
	/// Deferred LINQ query, so each Contains call re-reads the game's current slot state.
	/// </summary>
	private IEnumerable<ItemId> mUsingItems;
	
	public GameObject refUseButton = null;
	
	public override void OnOpened()
	{
		base.OnOpened();
		m_LabelItem.text = string.Empty;
		m_LabelItemDescription.text = string.Empty;
		
		mUsingItems = m_Items.Where(item => { return Singleton<GameBase>.Instance.getItemSlot((int)item.id.ToWeaponType()); }).Select(item => item.id);
		foreach (var item in m_Items) {
			item.slot.SetItem(item.id);
		}
		setupItems();
		refUseButton.GetComponent<EX2D_Button>().Disable();
		
		Singleton<GameBase>.Instance.SetItemMenuOpenFlag = true;
		ControllerEnabled = false;
		// Only the stage lookup is guarded; tracking always runs, and it sends stage 0 when no
		// GameBase instance exists.
		int tmpStageId = 0;
		if (GameBase.GetInstance() != null)
			tmpStageId = GameBase.GetInstance().getNowStage();
			TrackHelper.Track("Item", tmpStageId.ToString());
			
	}
	
	private void setupItems()
	{
		foreach (var item in m_Items) {
			// Items already in use and items pending selection are tracked separately; a selected
			// item shows one fewer, e.g. owned 3 and selected shows 2.
			var added = mUsingItems.Contains(item.id);
			var selected = mUseItems.Contains(item.id);
			var itemModel = ModelCacheHelper.GetUser().GetItem(item.id);
			var count = itemModel != null ? itemModel.count : 0;
			
			item.slot.SetEmpty(count <= 0);
			if (count > 0) {
				item.slot.SetCount(selected ? count - 1 : count);
			}
			item.slot.SetUsing(added);
			item.slot.SetSelected(selected);
		}
	}

	// Method invoked when button pressed (override)
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		base.OnButtonPressed(iButton);

		switch (iButton.name) {
		case BackKeyName:
		case "btn_close":
			// Closing is ignored while any dialog is a child of DialogManager.
			if (DialogManager.Instance.transform.childCount > 0) return;
			gameSoundBase.Instance.PlaySE(gameSoundBase.seID.CANCEL);
			closeCancel();
			break;
		
		// 閉じる
		case "btn_Use":
			gameSoundBase.Instance.PlaySE(gameSoundBase.seID.CANCEL);
			ControllerEnabled = false;
			
			// With nothing selected, Use closes like cancel and makes no API call.
			if (mUseItems.Count > 0) {
				closeUse();
			} else {
				closeCancel();
			}
			break;
				
		default:
			OnItemButtonPressed(iButton);
			break;
		}
	}
	
	private void closeUse()
	{
		ConnectingAnimation.Instance.StartAnimation();
		ControllerEnabled = false;
		// Item ids are sent as their integer values in string form.
		API_ItemUse.Connect(mUseItems.Select(id => ((int)id).ToString()), 
			(ItemListModel result) => { 
				ControllerEnabled = false;
				// CloseSetParam is set as the close handler before Close, so the used items get
				// their game slots.
				onClose = CloseSetParam;
				ConnectingAnimation.Instance.EndAnimation();
				Close();
			}, 
			Dialog_NetworkError.CreateErrorHandler()
		);
	}
	
	private void closeCancel()
	{
		// Clearing first means CloseSetParam turns on no slots on cancel.
		mUseItems.Clear();
		ControllerEnabled = false;
		onClose = CloseSetParam;
		Close();
	}
	
	
	private void OnItemButtonPressed(EX2D_Button iButton)
	{
		gameSoundBase.Instance.PlaySE(gameSoundBase.seID.CANCEL);
		var slot = iButton.gameObject.GetComponent<Item_Use>();
		var id = m_Items.FirstOrDefault(item => item.slot == slot).id;
		// Items already occupying a game slot cannot be selected, and the labels are left
		// unchanged.
		if (mUsingItems.Contains(id)) {
			Debug.Log(id.ToString() + " is now using");
			return;
		}
		m_LabelItem.text = LocalizedTextManager.GetInstance()[id.ToNameId()];
		m_LabelItemDescription.text = LocalizedTextManager.GetInstance()[id.ToDescriptionId()];
		
		var item = ModelCacheHelper.GetUser().GetItem(id);
		
		// Unowned items (missing or zero count) lead to the shop instead of selection.
		if (item == null || item.count == 0) {
			Debug.Log("Not have " + id);
			openItemShop(id);
			return;
		}
		
		// A second tap on a pending item deselects it and restores the full count.
		if (mUseItems.Contains(id)) {
			mUseItems.Remove(id);
			slot.SetCount(item.count);
			slot.SetSelected(false);
		} else {
			mUseItems.Add(id);
			slot.SetCount(item.count - 1);
			slot.SetSelected(true);
		}
		
		// Use is enabled only while at least one item is pending.
		if (mUseItems.Count > 0) {
			refUseButton.GetComponent<EX2D_Button>().Enable();
		} else {
			refUseButton.GetComponent<EX2D_Button>().Disable();
		}
		
	}
	
	private void openItemShop(ItemId itemId)
	{
		ControllerEnabled = false;
		ConnectingAnimation.Instance.StartAnimation();
		API_PaymentsProductInfo.Connect(new [] { itemId.ToPaymentId() },
			(PaymentsProductListModel result) => {
				// The product is looked up by the same payment id that was requested.
				var product = result[itemId.ToPaymentId()];
				ConnectingAnimation.Instance.EndAnimation();
				Dialog_ItemShop.Open(product, 
					() => { purchase(product); ControllerEnabled = true; }, 
					() => { ControllerEnabled = true; }
				);
			}, 
			Dialog_NetworkError.CreateErrorHandler()
		);
	}
	
	private void purchase(PaymentsProductModel product)
	{
		// Success refreshes user data, which re-enables the controller when done; the second
		// callback only re-enables the controller.
		PurchaseHelper.AuthAndPurchase(product.productId, () => { refresh(); }, () => { ControllerEnabled = true; }, Dialog_NetworkError.CreateErrorHandler());
	}
	
	private void refresh()
	{
		ConnectingAnimation.Instance.StartAnimation();
		API_UserRefresh.Connect(result => { 
			setupItems();
			ControllerEnabled = true;
			ConnectingAnimation.Instance.EndAnimation(); 
		}, Dialog_NetworkError.CreateErrorHandler());
	}


	private void DialogCloseWait()
	{
		StartCoroutine(DialogClosing());
	}
	
	private IEnumerator DialogClosing()
	{
		int cnt = 0;
		// Waits exactly one frame before re-enabling input.
		while (cnt < 1) {
			yield return null;
			cnt++;
		}
		ControllerEnabled = true;
		yield break;
	}
	
	private void CloseSetParam()
	{
		if (mUseItems.Count > 0) {
			//閉じる前にスロットの表示を更新
			foreach (var id in mUseItems) {
				Singleton<GameBase>.GetInstance().setItemSlot((int)id.ToWeaponType(), true);
			}
		}
		mUseItems.Clear();
		ReturnGame();
	}


	private void ReturnGame()
	{
		// Clears the menu-open flag set in OnOpened and resumes the game.
		Singleton<GameBase>.GetInstance().setIsBlockMove(true);
		Singleton<GameBase>.Instance.SetItemMenuOpenFlag = false;
		Singleton<GameBase>.GetInstance().GamePause(false);
	}
	
	protected override void Destroyed()
	{
		base.Destroyed();
	}

}
