/*
 * A present list: one scroll-view cell per present, each cell named by the present's id. Accepting
 * a present calls the server and finds the gains by comparing item counts and money with values
 * read before the call. It shows those gains in a dialog, then animates the cell away and drops
 * the present from mPresents. Closing, or removing the last cell, hands the remaining presents to
 * the caller's onClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Menu_PresentList : MenuBase
{
	private class OpenArgs
	{
		public IEnumerable<PresentModel> presents;

		public Action<IEnumerable<PresentModel>> onClose;
	}

	[SerializeField]
	private GameObject m_CellPrefab;

	[SerializeField]
	private EX2D_ScrollView_Helper m_ScrollView;

	private Dictionary<int, PresentModel> mPresents;

	private Action<IEnumerable<PresentModel>> mOnClose;

	public static void Open(IEnumerable<PresentModel> presents, Action<IEnumerable<PresentModel>> onClose)
	{
		MenuManager.GetInstance().Open<Menu_PresentList>(new OpenArgs
		{
			presents = presents,
			onClose = onClose
		}, null);
	}

	public override void OnOpened()
	{
		base.OnOpened();
		OpenArgs openArgs = payloadObject as OpenArgs;
		mOnClose = openArgs.onClose;
		// Keyed by id so that removePresent can drop accepted entries, and the remaining values
		// are what the caller receives. LINQ's ToDictionary throws if two presents share an id.
		mPresents = openArgs.presents.ToDictionary((PresentModel present) => present.id);
		if (Singleton<CameraImageEffect>.Instance != null)
		{
			Singleton<CameraImageEffect>.Instance.StartBlur();
		}
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		ControllerEnabled = false;
		CreateList(openArgs.presents);
	}

	private void CreateList(IEnumerable<PresentModel> presents)
	{
		m_ScrollView.Clear();
		int index = 0;
		foreach (PresentModel present in presents)
		{
			GameObject cell = UnityEngine.Object.Instantiate(m_CellPrefab) as GameObject;
			// The cell name is the present id as text; OnButtonPressed parses it back, and
			// removePresent finds the cell by it.
			cell.name = present.id.ToString();
			cell.GetComponent<Cell_Present>().Setup(present);
			cell.GetComponentInChildren<EX2D_Button>().CallBackClass = this;
			// Staggers the slide-in animation: index 0 waits 10 frames and index 3 waits 16.
			cell.GetComponent<UIAnim_ListSlideIn>().waitFrame = index * 2 + 10;
			m_ScrollView.AddItem(cell);
			index++;
		}
		ControllerEnabled = true;
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
	}

	private void closeThis()
	{
		// The caller's callback runs inside the base close action with whatever is left; for
		// example, opening with 5 presents and accepting 2 passes back 3.
		onClose = delegate
		{
			if (mOnClose != null)
			{
				mOnClose(mPresents.Values);
			}
		};
		ControllerEnabled = false;
		Close();
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// Button presses are ignored while the list is scrolling.
		if (m_ScrollView.ScrollView.IsScrolling())
		{
			return;
		}
		switch (iButton.name)
		{
		case BackKeyName:
		case "btn_close":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);
			closeThis();
			break;
		case "btn_blue":
		{
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.OK, 9999);
			ControllerEnabled = false;
			// The id comes from the name of the Cell_Present above the pressed button.
			Cell_Present cell = iButton.gameObject.GetComponentInParents<Cell_Present>();
			acceptPresent(int.Parse(cell.gameObject.name));
			break;
		}
		default:
			Debug.Log(iButton.name);
			break;
		}
	}

	private void acceptPresent(int id)
	{
		// Items and money are read before the request, and the callback subtracts them from the
		// post-accept values. For example, money going from 100 to 150 gives 50, and an item count
		// going from 3 to 5 gives 2; items with no gain are left out.
		List<ItemModel> prevItems = ModelCacheHelper.GetUser().items;
		int prevMoney = ModelCacheHelper.GetUser().my.money;
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		API_PresentAccept.Connect(id, delegate(PresentAcceptModel result)
		{
			List<ItemModel> addedItems = new List<ItemModel>();
			int addedMoney = ModelCacheHelper.GetUser().my.money - prevMoney;
			foreach (ItemModel resultItem in result.items)
			{
				int cnt = resultItem.count;
				ItemModel prevItem = prevItems.Find((ItemModel prev) => prev.id == resultItem.id);
				if (prevItem != null)
				{
					cnt -= prevItem.count;
				}
				if (cnt > 0)
				{
					addedItems.Add(new ItemModel
					{
						id = resultItem.id,
						count = cnt
					});
				}
			}
			Singleton<ConnectingAnimation>.Instance.EndAnimation();
			// The list is hidden while the accepted dialog is open; when the dialog closes, the
			// clipper is updated, the list is shown again, and the cell is removed.
			m_ScrollView.gameObject.SetActive(false);
			Dialog_PresentAccepted.Open(addedItems, addedMoney, delegate
			{
				m_ScrollView.UpdateClipper();
				m_ScrollView.gameObject.SetActive(true);
				removePresent(id);
			});
		}, Dialog_NetworkError.CreateErrorHandler());
	}

	private void removePresent(int id)
	{
		GameObject cell = m_ScrollView.Items.FirstOrDefault((GameObject go) => go.name == id.ToString());
		if (cell)
		{
			cell.GetComponent<UIAnim_ListSlideIn>().RemoveMoving(delegate
			{
				m_ScrollView.RemoveItem(cell, true);
				mPresents.Remove(id);
				ControllerEnabled = true;
				// Removing the last cell closes the menu automatically.
				if (m_ScrollView.ItemCount == 0)
				{
					closeThis();
				}
			});
		}
	}

	protected override bool OnTouchMoved(Vector3 inputPosition, Vector3 deltaPosition)
	{
		// Touch drags are forwarded to the scroll view, and the move is reported as handled.
		m_ScrollView.ScrollView.Scroll(inputPosition, deltaPosition);
		return true;
	}

	private void OnDestroy()
	{
		mOnClose = null;
	}
}
