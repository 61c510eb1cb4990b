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

	public static void Open(int worldId, IEnumerable<string> unlockApprover, Action onClose)
	{
		Singleton<MenuManager>.GetInstance().Open<Menu_RequestUnlockList>(new OpenArgs
		{
			worldId = worldId,
			unlockApprover = unlockApprover
		}, onClose);
		if ((UnityEngine.Object)Singleton<CameraImageEffect>.Instance != (UnityEngine.Object)null)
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
		select (f)).ToList();
		GetComponentInChildren<UI_TitleBar_Instantiate>().StartAnimation();
		createList(mFriendsAll);
	}

	private void createList(IEnumerable<FacebookProfileModel> result)
	{
		m_ScrollView.Clear();
		int num = 0;
		foreach (FacebookProfileModel item in result)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(m_CellPrefab) as GameObject;
			gameObject.name = item.uid.ToString();
			Cell_RequestEnergy component = gameObject.GetComponent<Cell_RequestEnergy>();
			component.ButtonRequest.CallBackClass = this;
			component.ButtonRequest.gameObject.tag = "ButtonRequestEnergy";
			component.SetName(item.name);
			component.RefreshFacebookIcon(item.uid.ToString());
			m_ScrollView.AddItem(gameObject);
			gameObject.GetComponent<UIAnim_ListSlideIn>().waitFrame = num * 2 + 10;
			num++;
		}
		foreach (string item2 in mUnlockApprover)
		{
			makeCellRequested(item2);
		}
		ControllerEnabled = true;
		Singleton<ConnectingAnimation>.Instance.EndAnimation();
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (((UnityEngine.Object)iButton).name)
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
			EX2D_TextField component2 = iButton.gameObject.GetComponent<EX2D_TextField>();
			component2.Open(delegate(Keyboard.RESULT result, string text)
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
			if (iButton.gameObject.tag == "ButtonRequestEnergy")
			{
				Cell_RequestEnergy componentInParents = iButton.gameObject.GetComponentInParents<Cell_RequestEnergy>();
				string arg = componentInParents.gameObject.name;
				requestUnlock(arg);
			}
			else
			{
				Debug.Log(((UnityEngine.Object)iButton).name);
			}
			break;
		}
	}

	protected override bool OnTouchMoved(Vector3 inputPosition, Vector3 deltaPosition)
	{
		m_ScrollView.ScrollView.Scroll(inputPosition, deltaPosition);
		return true;
	}

	private void requestUnlock(string friendId)
	{
		ControllerEnabled = false;
		beginConnectingAnimation();
		FacebookPostRequestHelper.PostRequestUnlock(new string[1]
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

	private void makeCellRequested(string uid)
	{
		GameObject gameObject = m_ScrollView.Items.FirstOrDefault((GameObject go) => ((UnityEngine.Object)go).name == uid);
		if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null)
		{
			gameObject.GetComponentInChildren<EX2D_Button>().Disable();
		}
	}
}
