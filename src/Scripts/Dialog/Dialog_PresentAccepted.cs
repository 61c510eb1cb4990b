/*
 * Lists the items and money just received in a scrolling view. Open stores the items and the
 * amount in OpenArgs. OnOpened copies the items into an array and finds the scroll helper, but the
 * cells are built later, the first time ControllerEnabled is set to true. Touch drags scroll the
 * list, and OK or back plays a sound and closes the dialog.
 */
using System.Linq;
using UnityEngine;
using System.Collections;

public class Dialog_PresentAccepted : DialogBase
{
	[SerializeField]
    GameObject m_CellPrefab;

	private EX2D_ScrollView_Helper mScrollView;

	private ItemModel[] mDiffItems;
	private int mDiffMoney;

	private bool mInitializedList = false;

	public static void Open(System.Collections.Generic.IEnumerable<ItemModel> diffItems, int diffMoney, System.Action onClose)
	{
		Singleton<DialogManager>.GetInstance().Open<Dialog_PresentAccepted>(
			new OpenArgs {
				diffItems = diffItems,
				diffMoney = diffMoney,
			}, onClose);
	}

	private class OpenArgs {
		public System.Collections.Generic.IEnumerable<ItemModel> diffItems;
		public int diffMoney;
	}

	public override void OnOpened()
	{
		base.OnOpened();
		OpenArgs args = payloadObject as OpenArgs;
		// ToArray reads the sequence once, so later changes to the caller's collection do not
		// change the list.
		this.mDiffItems = args.diffItems.ToArray();
		this.mDiffMoney = args.diffMoney;
        this.mScrollView = base.gameObject.GetComponentInChildren<EX2D_ScrollView_Helper>();

		mInitializedList = false;
	}

    public override void OnButtonPressed(EX2D_Button iButton)
    {
		switch (iButton.name)
		{
		case "btn_ok" :
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999, false);

			CloseAnimation();
			break;
		case BackKeyName :
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999, false);

			CloseAnimation();
		break;
		}
	}

	protected override bool OnTouchMoved(Vector3 inputPosition, Vector3 deltaPosition)
	{
		this.mScrollView.ScrollView.Scroll (inputPosition, deltaPosition);
		return true;
	}

	public override bool ControllerEnabled
	{
		set
		{
			// Cells are built only when input is enabled, and mInitializedList makes this happen
			// at most once per open, so toggling ControllerEnabled again adds no duplicates.
			if (value && !mInitializedList && mDiffItems != null)
			{
				for (int i = 0, count = mDiffItems.Length; i < count; ++i)
				{
					ItemModel item = mDiffItems[i];
					
					GameObject obj = Instantiate(m_CellPrefab) as GameObject;
					obj.GetComponent<Cell_PresentAccepted>().SetItem((ItemId)item.id, item.count);
					mScrollView.AddItem(obj, true, false);
				}

				// A money cell is added after the item cells only for a positive amount; zero or a
				// negative amount adds none.
				if (mDiffMoney > 0)
				{
					GameObject obj = Instantiate(m_CellPrefab) as GameObject;
                    obj.GetComponent<Cell_PresentAccepted>().SetMoney(mDiffMoney);
					mScrollView.AddItem(obj, true, false);
				}

				mScrollView.ScrollView.Scroll(new Vector3(0, -200, 0));

				mInitializedList = true;
			}
			
			base.ControllerEnabled = value;
		}
	}
}
