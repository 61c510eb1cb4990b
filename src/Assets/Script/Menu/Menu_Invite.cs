/*
 * Shows a scrollable list of the player's Facebook friends who are not app users and lets the
 * player invite them one at a time. On open it asks for those friends. The callback fills the list
 * with up to 20 of them in random order and keeps the full list for searching. The search field
 * rebuilds the list from name matches, capped at 40 cells, or shows a fresh random pick when the
 * text is empty. An invite button first checks the uid with the server, then posts a Facebook
 * invite for the uids the server returns, reserves them, and removes cells as each step confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.MiniJSON;

public class Menu_Invite : MenuBase
{
	/// <summary>
	/// Caps the cells built by initFirstList; search results use their own cap of 40 in initList.
	/// </summary>
	private const byte maxListNum = 20;
	
	[SerializeField]
	private GameObject m_CellPrefab;
	
	[SerializeField]
	private EX2D_ScrollView_Helper m_ScrollView;
	
	private List<FacebookUserData> mFriends;
	
	/// <summary>
	/// Uids of the invite in progress: set by beginInvite, narrowed in onInviteCheck, and read
	/// again by the post and reserve callbacks.
	/// </summary>
	private string[] mInviteList;
	
	/// <summary>
	/// Keyed by uid string, which is also each cell's GameObject name; both list builders reset it
	/// and removeCells shrinks it.
	/// </summary>
	private Dictionary<string, GameObject> mCells = new Dictionary<string, GameObject>();
	
	#region MenuBase
	
	public override void OnOpened()
	{
		base.OnOpened();
		ControllerEnabled = false;
		// If fetching friends fails, the menu fades out and closes.
		FacebookConnectHelper.GetNonUserFriends(onGetFriends, () => StartFadeOut(() => Close(false)));
		
		if (CameraImageEffect.Instance != null)
			CameraImageEffect.Instance.StartBlur();
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		switch (iButton.name) {
		// The back key falls through to the close button's handling.
		case BackKeyName:
			//閉じる
		case "btn_close":
			gameSoundBase.Instance.PlaySE(gameSoundBase.seID.CANCEL);
			ControllerEnabled = false;
			Close();
			break;
			
		case "text_search":
			var labelTextField = iButton.gameObject.GetComponent<EX2D_TextField>();
			labelTextField.Open((result, text) => 
			{
				if (string.IsNullOrEmpty(text)) {
					// Empty search text shows a new random pick from the stored friends, not the
					// earlier order.
					initFirstList(mFriends);
				} else {
					initList(searchFriends(text));
				}
			});
			break;
			
		default:
			if (iButton.gameObject.tag == "ButtonInvite") {
				// The list builders named each cell after its uid, so the name identifies the
				// friend to invite.
				var cell = iButton.gameObject.GetComponentInParents<Cell_Invite>();
				var uid = cell.gameObject.name;
				beginInvite(new string[] { uid });
			} else {
				Debug.Log(iButton.name);
			}
			break;
		}
	}
	#endregion

	protected override bool OnTouchMoved (Vector3 inputPosition, Vector3 deltaPosition)
	{
		m_ScrollView.ScrollView.Scroll(inputPosition, deltaPosition);
		return true;
	}
	
	private void onGetFriends(IEnumerable<FacebookUserData> list)
	{
		GetComponentInChildren<UI_TitleBar_Instantiate>().StartAnimation();
		initFirstList(list);
		mFriends = new List<FacebookUserData>(list);
	}
	
	private IEnumerable<FacebookUserData> searchFriends(string searchName)
	{
		if (mFriends == null || mFriends.Count == 0) return new FacebookUserData[0];
		return mFriends.Where(u =>
		{
			// Only the first character picks the rule: if it is a letter, the full name is
			// compared case-insensitively, but first and last names are always compared
			// case-sensitively. The caller passes only non-empty text, so searchName[0] exists.
			if (char.IsLetter(searchName[0])) {
				return u.name.ToLower().Contains(searchName.ToLower())
					|| u.first_name.Contains(searchName)
					|| u.last_name.Contains(searchName);
			}
			return u.first_name.Contains(searchName)
					|| u.last_name.Contains(searchName)
					|| u.name.Contains(searchName);
		});
	}
	
	private void initList(IEnumerable<FacebookUserData> list)
	{
		mCells.Clear();
		m_ScrollView.Clear(true, true);
		
		int count = 0;
		foreach(var user in list) {
			var cellObj = Instantiate(m_CellPrefab) as GameObject;
			cellObj.name = user.uid.ToString();
			var cell = cellObj.GetComponent<Cell_Invite>();
			cell.ButtonInvite.CallBackClass = this;
			cell.ButtonInvite.gameObject.tag = "ButtonInvite";
			cell.SetName(user.name);
			cell.RefreshFacebookIcon(user.uid.ToString());
			mCells.Add(user.uid.ToString(), cellObj);
			m_ScrollView.AddItem(cellObj, true, false);
			cellObj.GetComponent<UIAnim_ListSlideIn>().waitFrame = count * 2 + 5;

			// Stops after 40 cells even if more friends match.
			if (++count == 40) break;
		}

		ControllerEnabled = true;
		ConnectingAnimation.Instance.EndAnimation();
	}
	
	private void initFirstList(IEnumerable<FacebookUserData> list)
	{
		List<int> listIds = new List<int>();
		int lenth = list.Count();
		
		// Only the first maxListNum friends are ever candidates. For example, 50 friends give
		// lenth 20, and the loop below puts indices 0–19 in random order by redrawing any index
		// already taken.
		if (lenth > maxListNum) lenth = maxListNum;
		
		for (byte i = 0; i < lenth; ++i) {
			int rand = UnityEngine.Random.Range(0, lenth);
			while (listIds.Contains(rand)) {
				rand = UnityEngine.Random.Range(0, lenth);
			}
			listIds.Add(rand);
		}
		
		mCells.Clear();
		m_ScrollView.Clear(true, false);
		
		int count = 0;
		foreach (var id in listIds) {
			var cellObj = Instantiate(m_CellPrefab) as GameObject;
			// ElementAt walks the sequence again for each cell, using the shuffled indices.
			var user = list.ElementAt(id);
			Debug.Log("ID: " + id+ ", " + user.name);
			cellObj.name = user.uid.ToString();
			var cell = cellObj.GetComponent<Cell_Invite>();
			cell.ButtonInvite.CallBackClass = this;
			cell.ButtonInvite.gameObject.tag = "ButtonInvite";
			cell.SetName(user.name);
			cell.RefreshFacebookIcon(user.uid.ToString());
			mCells.Add(user.uid.ToString(), cellObj);
			m_ScrollView.AddItem(cellObj, true, false);
			// Staggers the slide-in: 5 frames plus 2 per earlier cell, so the third cell waits 9
			// frames.
			cellObj.GetComponent<UIAnim_ListSlideIn>().waitFrame = count * 2 + 5;
			++count;
		}

		ControllerEnabled = true;
		ConnectingAnimation.Instance.EndAnimation();
	}
	
	private void beginInvite(IEnumerable<string> uids)
	{
		mInviteList = uids.ToArray();
		API_InviteCheck.Connect(uids, onInviteCheck, Dialog_NetworkError.CreateErrorHandler());
	}
	
	private void onInviteCheck(InviteListModel result)
	{
		// Sent uids that the server did not return are treated as already invited and their cells
		// are removed.
		var invitedUids = mInviteList.Except(result.facebookAccounts);
		removeCells(invitedUids);
		
		if (result.facebookAccounts.Count == 0) {
			Debug.Log("全員招待済み");
			return;
		}
		
		mInviteList = result.facebookAccounts.ToArray();
		FacebookPostRequestHelper.PostInvite(mInviteList, onPostAppRequest);
	}

	private void onPostAppRequest(bool completed)
	{
		// A cancelled post leaves the cells in place and reserves nothing.
		if (!completed) {
			Debug.Log("Invite request has cancelled");
			return;
		}

		Debug.Log("Invite request has send\n\t" + string.Join("\n\t", mInviteList));
		
		API_InviteReserve.Connect(
			mInviteList,
			(EmptyModel result) => { removeCells(mInviteList); },
			Dialog_NetworkError.CreateErrorHandler()
			);
	}

	private void removeCells(IEnumerable<string> uids)
	{
		foreach (var uid in uids) {
			// Uids with no cell are skipped, so removing a uid twice does nothing.
			if (!mCells.ContainsKey(uid)) continue;
			var go = mCells[uid];
			m_ScrollView.RemoveItem(go, true);
			mCells.Remove(uid);
		}
	}

}
