/*
 * Lists the player's cached Facebook friends so that unlock requests for one world can be sent to
 * them one at a time. Friends who already approved, as passed in by Menu_RequestUnlock, have their
 * buttons disabled. A friend's button is also disabled once a request to them is posted. Cells
 * reuse the energy request cell and its tag, and a button maps back to a friend through the cell's
 * name, which is the uid. Opening makes no server call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Menu_RequestUnlockList : MenuBase
{
	private class OpenArgs
	{
		public int worldId;

		public IEnumerable<string> unlockApprover;
	}

	[SerializeField]
	private GameObject m_CellPrefab;

	[SerializeField]
	private EX2D_ScrollView_Helper m_ScrollView;

	private int mWorldId;

	private IEnumerable<string> mUnlockApprover;

	private List<FacebookProfileModel> mFriendsAll;

	/// <summary>
	/// onClose is handed to MenuManager along with the payload, and the blur starts here rather
	/// than in OnOpened.
	/// </summary>
	public static void Open(int worldId, IEnumerable<string> unlockApprover, Action onClose)
	{
		Singleton<MenuManager>.GetInstance().Open<Menu_RequestUnlockList>(new OpenArgs
		{
			worldId = worldId,
			unlockApprover = unlockApprover
		}, onClose);
		if (Singleton<CameraImageEffect>.Instance != null)
		{
			Singleton<CameraImageEffect>.Instance.StartBlur();
		}
	}

	public override void OnOpened()
	{
		base.OnOpened();
		OpenArgs openArgs = payloadObject as OpenArgs;
		mWorldId = openArgs.worldId;
		mUnlockApprover = openArgs.unlockApprover;
		mFriendsAll = (from f in ModelCacheHelper.GetFacebookFriendsProfile()
		select f).ToList();
		GetComponentInChildren<UI_TitleBar_Instantiate>().StartAnimation();
		createList(mFriendsAll);
	}

	private void createList(IEnumerable<FacebookProfileModel> list)
	{
		m_ScrollView.Clear();
		int index = 0;
		foreach (FacebookProfileModel user in list)
		{
			GameObject cellObject = Instantiate(m_CellPrefab) as GameObject;
			cellObject.name = user.uid.ToString();
			Cell_RequestEnergy cell = cellObject.GetComponent<Cell_RequestEnergy>();
			cell.ButtonRequest.CallBackClass = this;
			cell.ButtonRequest.gameObject.tag = "ButtonRequestEnergy";
			cell.SetName(user.name);
			cell.RefreshFacebookIcon(user.uid.ToString());
			m_ScrollView.AddItem(cellObject);
			// Rows wait 10 frames plus two per row, so the third row waits 14.
			cellObject.GetComponent<UIAnim_ListSlideIn>().waitFrame = index * 2 + 10;
			index++;
		}
		// Approver cells are disabled after the loop, because makeCellRequested finds cells
		// through m_ScrollView.Items. mUnlockApprover is enumerated on every rebuild, search
		// results included, so approvers stay disabled.
		foreach (string approverId in mUnlockApprover)
		{
			makeCellRequested(approverId);
		}
		ControllerEnabled = true;
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name)
		{
		case BackKeyName:
		case "btn_close":
			Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);
			StartFadeOut(delegate
			{
				Close(false);
			});
			break;
		case "text_search":
		{
			EX2D_TextField textField = iButton.gameObject.GetComponent<EX2D_TextField>();
			textField.Open(delegate(Keyboard.RESULT result, string text)
			{
				if (string.IsNullOrEmpty(text))
				{
					createList(mFriendsAll);
				}
				else
				{
					createList(searchFriends(text));
				}
			});
			break;
		}
		default:
			// The tag set in createList marks request buttons, and the parent cell's name gives
			// the friend uid.
			if (iButton.gameObject.tag == "ButtonRequestEnergy")
			{
				Cell_RequestEnergy cell = iButton.gameObject.GetComponentInParents<Cell_RequestEnergy>();
				string friendId = cell.gameObject.name;
				requestUnlock(friendId);
			}
			else
			{
				Debug.Log(iButton.name);
			}
			break;
		}
	}

	protected override bool OnTouchMoved(Vector3 inputPosition, Vector3 deltaPosition)
	{
		m_ScrollView.ScrollView.Scroll(inputPosition, deltaPosition);
		return true;
	}

	/// <summary>
	/// The cell is disabled only when the post reports it was sent; controls come back either way.
	/// </summary>
	private void requestUnlock(string friendId)
	{
		ControllerEnabled = false;
		beginConnectingAnimation();
		FacebookPostRequestHelper.PostRequestUnlock(new string[]
		{
			friendId
		}, mWorldId, delegate(bool posted)
		{
			if (posted)
			{
				makeCellRequested(friendId);
			}
			endConnectingAnimation();
			ControllerEnabled = true;
		});
	}

	/// <summary>
	/// A query starting with a letter matches the full name case-insensitively ("jo" matches "John
	/// Smith"). First and last names are always matched case-sensitively.
	/// </summary>
	private IEnumerable<FacebookProfileModel> searchFriends(string searchName)
	{
		if (mFriendsAll == null || mFriendsAll.Count == 0)
		{
			return new FacebookProfileModel[0];
		}
		return mFriendsAll.Where(delegate(FacebookProfileModel u)
		{
			if (char.IsLetter(searchName[0]))
			{
				return u.name.ToLower().Contains(searchName.ToLower()) || u.first_name.Contains(searchName) || u.last_name.Contains(searchName);
			}
			return u.first_name.Contains(searchName) || u.last_name.Contains(searchName) || u.name.Contains(searchName);
		});
	}

	/// <summary>
	/// Does nothing when the uid has no cell, such as an approver filtered out by a search or
	/// missing from the cached friends.
	/// </summary>
	private void makeCellRequested(string uid)
	{
		GameObject cellObject = m_ScrollView.Items.FirstOrDefault((GameObject go) => go.name == uid);
		if (cellObject != null)
		{
			cellObject.GetComponentInChildren<EX2D_Button>().Disable();
		}
	}
}
