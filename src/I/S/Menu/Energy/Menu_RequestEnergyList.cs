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
		API_FriendRequiredList.Connect(delegate(FacebookRequiredListModel result)
		{
			mFriendsAll = (from f in ModelCacheHelper.GetFacebookFriendsProfile()
			select (f)).ToList();
			mFriendsRequired = result.requiredList;
			GetComponentInChildren<UI_TitleBar_Instantiate>().StartAnimation();
			createList(mFriendsAll);
		}, Dialog_NetworkError.CreateErrorHandler(delegate
		{
			Close();
		}));
		ControllerEnabled = false;
		if ((UnityEngine.Object)Singleton<CameraImageEffect>.Instance != (UnityEngine.Object)null)
		{
			Singleton<CameraImageEffect>.Instance.StartBlur();
		}
	}

	private void createList(IEnumerable<FacebookProfileModel> list)
	{
		m_ScrollView.Clear();
		int num = 0;
		foreach (FacebookProfileModel user in list)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(m_CellPrefab) as GameObject;
			gameObject.name = user.uid.ToString();
			Cell_RequestEnergy component = gameObject.GetComponent<Cell_RequestEnergy>();
			component.ButtonRequest.CallBackClass = this;
			component.ButtonRequest.gameObject.tag = "ButtonRequestEnergy";
			component.SetName(user.name);
			component.RefreshFacebookIcon(user.uid.ToString());
			m_ScrollView.AddItem(gameObject);
			if (mFriendsRequired.Find((string uid) => uid == user.uid) != null)
			{
				makeCellRequired(user.uid);
			}
			gameObject.GetComponent<UIAnim_ListSlideIn>().waitFrame = num * 2 + 5;
			num++;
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
				requestEnergy(arg);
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

	private void requestEnergy(string friendId)
	{
		ControllerEnabled = false;
		beginConnectingAnimation();
		API_FriendRequire.Connect(friendId, delegate
		{
			makeCellRequired(friendId);
			FacebookPostRequestHelper.PostRequestEnergy(new string[1]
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

	private void makeCellRequired(string uid)
	{
		GameObject gameObject = m_ScrollView.Items.FirstOrDefault((GameObject go) => ((UnityEngine.Object)go).name == uid);
		if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null)
		{
			gameObject.GetComponentInChildren<EX2D_Button>().Disable();
		}
	}
}
