/*
 * Shows the player's cached Facebook friends as a scrollable list where each friend can be asked
 * for energy. On open it fetches which friends were already asked, builds one cell per friend and
 * disables the button of each friend already asked. Each cell's GameObject name is the friend's
 * uid: a button press is mapped back to a friend through it, and a cell is found again by it. The
 * search field rebuilds the same list from a filtered view of the cached profiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Menu_RequestEnergyList : MenuBase
{
	[SerializeField]
	private GameObject m_CellPrefab;

	[SerializeField]
	private EX2D_ScrollView_Helper m_ScrollView;

	private List<FacebookProfileModel> mFriendsAll;

	private List<string> mFriendsRequired;

	public override void OnOpened()
	{
		base.OnOpened();
		// Controls stay disabled until createList finishes; if the request fails, the error
		// handler closes the menu instead.
		API_FriendRequiredList.Connect(delegate(FacebookRequiredListModel result)
		{
			mFriendsAll = (from f in ModelCacheHelper.GetFacebookFriendsProfile()
			select f).ToList();
			mFriendsRequired = result.requiredList;
			GetComponentInChildren<UI_TitleBar_Instantiate>().StartAnimation();
			createList(mFriendsAll);
		}, Dialog_NetworkError.CreateErrorHandler(delegate
		{
			Close();
		}));
		ControllerEnabled = false;
		if (Singleton<CameraImageEffect>.Instance != null)
		{
			Singleton<CameraImageEffect>.Instance.StartBlur();
		}
	}

	/// <summary>
	/// Clears and rebuilds every cell, so both search and reset go through here. Each cell is added
	/// to the scroll view before makeCellRequired runs, because that method looks cells up in
	/// m_ScrollView.Items.
	/// </summary>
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
			if (mFriendsRequired.Find((string uid) => uid == user.uid) != null)
			{
				makeCellRequired(user.uid);
			}
			// Staggers the slide-in by two frames per row: the first row waits 5 frames, the
			// fourth waits 11.
			cellObject.GetComponent<UIAnim_ListSlideIn>().waitFrame = index * 2 + 5;
			index++;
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
			// The tag set in createList marks request buttons, and the parent cell's name supplies
			// the friend uid.
			if (iButton.gameObject.tag == "ButtonRequestEnergy")
			{
				Cell_RequestEnergy cell = iButton.gameObject.GetComponentInParents<Cell_RequestEnergy>();
				string friendId = cell.gameObject.name;
				requestEnergy(friendId);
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

	private void requestEnergy(string friendId)
	{
		ControllerEnabled = false;
		beginConnectingAnimation();
		// On success the cell is disabled before the Facebook post, and controls return after the
		// post whether or not it was sent. On failure controls return only when the error dialog
		// closes.
		API_FriendRequire.Connect(friendId, delegate
		{
			makeCellRequired(friendId);
			FacebookPostRequestHelper.PostRequestEnergy(new string[]
			{
				friendId
			}, delegate(bool posted)
			{
				endConnectingAnimation();
				ControllerEnabled = true;
			});
		}, delegate(string error)
		{
			endConnectingAnimation();
			Dialog_NetworkError.Open(error, delegate
			{
				ControllerEnabled = true;
			});
		});
	}

	/// <summary>
	/// Lazy filter, run when createList enumerates it. A query starting with a letter matches the
	/// full name case-insensitively ("jo" matches "John Smith"), while first and last names stay
	/// case-sensitive. Callers pass only non-empty text, so searchName[0] exists.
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
	/// Does nothing when the uid has no cell, for example when a search filtered that friend out.
	/// </summary>
	private void makeCellRequired(string uid)
	{
		GameObject cellObject = m_ScrollView.Items.FirstOrDefault((GameObject go) => go.name == uid);
		if (cellObject != null)
		{
			cellObject.GetComponentInChildren<EX2D_Button>().Disable();
		}
	}
}
