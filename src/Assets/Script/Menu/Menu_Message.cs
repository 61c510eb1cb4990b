/*
 * Lists incoming Facebook app requests as message cells, each with a button whose action depends
 * on the request's decrypted type. Open packs the requests and a close callback into OpenArgs, and
 * OnOpened reads them back from payloadObject. initList decrypts and parses each request, drops
 * unreadable ones from mRequests, and stores a closure per button in mButtonDelegates, keyed by
 * the button's instance id. Each action deletes the Facebook request first. Only if that succeeds
 * does it send energy or an unlock, or confirm with the server, then close the menu once no
 * requests remain. On close, the caller receives the requests still left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.MiniJSON;

public class Menu_Message : MenuBase
{
	public GameObject CellPrefab;
	
	[SerializeField]
	private EX2D_ScrollView_Helper m_ScrollView;
	
	/// <summary>
	/// Requests not yet handled or dropped, keyed by request_id; its values are what mOnClose
	/// receives.
	/// </summary>
	private Dictionary<string, FacebookAppRequestData> mRequests;
	private Action<IEnumerable<FacebookAppRequestData>> mOnClose;
	
	/// <summary>
	/// Carries Open's arguments through MenuManager as the menu's payload.
	/// </summary>
	class OpenArgs {
		public IEnumerable<FacebookAppRequestData> requests;
		public Action<IEnumerable<FacebookAppRequestData>> onClose;
	}
	public static void Open(IEnumerable<FacebookAppRequestData> requests, Action<IEnumerable<FacebookAppRequestData>> onClose)
	{
		Singleton<MenuManager>.GetInstance().Open<Menu_Message>(new OpenArgs { requests = requests, onClose = onClose }, null);
	}

	public override void OnOpened()
	{
		base.OnOpened();
		
		var args = payloadObject as OpenArgs;
		mOnClose = args.onClose;
		// ToDictionary throws if two requests share a request_id.
		mRequests = args.requests.ToDictionary(req => req.request_id);

		if (CameraImageEffect.Instance != null)
			CameraImageEffect.Instance.StartBlur();
			
		ConnectingAnimation.Instance.StartAnimation();
		ControllerEnabled = false;

		// Iterates args.requests rather than mRequests, so initList can remove entries from the
		// dictionary while looping.
		initList(args.requests);
	}

	private void initList(IEnumerable<FacebookAppRequestData> requests)
	{
		m_ScrollView.Clear(true, true);
		
		int count = 0;
		foreach(var request in requests) {
			JSONInStream data = null;
			FacebookRequests type;
			try {
				var jsonData = request.data;
				// Empty data, a missing type, or any decrypt or parse exception removes the
				// request without building a cell, so the caller will not get it back on close.
				if (string.IsNullOrEmpty(jsonData)) {
					Debug.LogError("empty message");
					mRequests.Remove(request.request_id);
					continue;
				}
				jsonData = AES.DecryptSharedKey(request.data);
				data = new JSONInStream (jsonData);
				if (!data.Has("type")) {
					Debug.LogError("unknown message type");
					mRequests.Remove(request.request_id);
					continue;
				}
				data.Content("type", out type);
			} catch (Exception ex) {
				Debug.LogError(ex.Message);
				mRequests.Remove(request.request_id);
				continue;
			}

			var cellObj = Instantiate(CellPrefab) as GameObject;
			cellObj.name = request.request_id;
			var cell = cellObj.GetComponent<FriendMessageCell>();
			cell.ButtonSubmit.CallBackClass = this;
			cell.SetMessage(request.message);
			cell.RefreshFacebookIcon(request.sender_uid.ToString());

			// The closure is keyed by the button's instance id so OnButtonPressed can map a press
			// back to this request.
			var buttonInstanceId = cell.ButtonSubmit.gameObject.GetInstanceID();
			Message.Common_msg labelId = Message.Common_msg.WORLD_MESSAGE_OK;
			// Copied into locals so each closure captures this request's own values.
			var requestId = request.request_id;
			var senderUid = request.sender_uid;
			Action action = null;
			// REQUEST_ types answer by sending and SEND_ types by receiving; unknown types only
			// delete the request, under an OK label.
			switch(type) {
			case FacebookRequests.REQUEST_LIFE:
				action = createSendEnergyDelegate(senderUid, requestId);
				labelId = Message.Common_msg.WORLD_SEND;
				break;
			case FacebookRequests.SEND_LIFE:
				action = createReceiveEnergyDelegate(senderUid, requestId);
				labelId = Message.Common_msg.WORLD_RECEIVE;
				break;
			case FacebookRequests.REQUEST_UNLOCK:
				int worldId;
				data.Content("world_id", out worldId);
				action = createSendUnlockDelegate(senderUid, worldId, requestId);
				labelId = Message.Common_msg.WORLD_SEND;
				break;
			case FacebookRequests.SEND_UNLOCK:
				int worldId2;
				data.Content("world_id", out worldId2);
				action = createReceiveUnlockDelegate(senderUid, worldId2, requestId);
				labelId = Message.Common_msg.WORLD_RECEIVE;
				break;
			default:
				Debug.LogWarning("Unknown request type: " + type.ToString());
				action = createDeleteRequestDelegate(requestId);
				labelId = Message.Common_msg.WORLD_MESSAGE_OK;
				break;
			}
			cell.SetButtonLabel(labelId);
			mButtonDelegates.Add(buttonInstanceId, action);

			// Slide-in delay is 10 frames plus 2 per earlier cell.
			cellObj.GetComponent<UIAnim_ListSlideIn>().waitFrame = count * 2 + 10;
			m_ScrollView.AddItem(cellObj, true, false);
			
			++count;
		}
		ControllerEnabled = true;
		ConnectingAnimation.Instance.EndAnimation();
	}

	private void closeThis()
	{
		// The remaining requests are passed to mOnClose through the base onClose hook, which is
		// set just before Close.
		onClose = () => {
			if (mOnClose != null) {
				mOnClose(mRequests.Values);
			}
		};
		Close();
	}

	private Dictionary<int, Action> mButtonDelegates = new Dictionary<int, Action>();
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// Presses are ignored while the list is scrolling.
		if (m_ScrollView.ScrollView.IsScrolling()) {
			return;
		}

		if (iButton.name == "btn_close" || iButton.name == BackKeyName) {
			closeThis();
			return;
		}

		var id = iButton.gameObject.GetInstanceID();
		Action action;
		// Any button other than close or back runs its stored closure, if it has one.
		if (mButtonDelegates.TryGetValue(id, out action) && action != null) {
			action();
			return;
		}
		Debug.Log(iButton.name);
	}


	protected override bool OnTouchMoved (Vector3 inputPosition, Vector3 deltaPosition)
	{
		m_ScrollView.ScrollView.Scroll(inputPosition, deltaPosition);
		return true;
	}

	private void closeIfNoRequests()
	{
		if (mRequests.Count == 0)
			closeThis();
	}

	private void deleteRequest(string requestId, Action<bool> callback)
	{
		// On a successful delete, the request leaves mRequests and its cell, found by name, leaves
		// the list; the callback gets the result either way.
		Singleton<FacebookService>.GetInstance().DeleteAppRequest(requestId, 
			(bool deleted) => 
			{
				if (deleted) {
					mRequests.Remove(requestId);
					var target = m_ScrollView.Items.FirstOrDefault(go => go.name == requestId);
					if (target != null) {
						m_ScrollView.RemoveItem(target, true);
					}
				}
				if (callback != null)
					callback(deleted);
			});
	}

	private void sendEnergy(string toUid, string requestId)
	{
		// Each action runs only after its request is deleted; if deletion fails, nothing more
		// happens and the cell stays.
		deleteRequest(requestId, (bool deleted) =>
			{
				if (deleted) {
					FacebookPostRequestHelper.PostSendEnergy(toUid, 
						(bool complete) => { 
							// Closes when the last request is gone, whether or not the post
							// completed.
							closeIfNoRequests();
						}
					);
				}
			}); // request削除
	}

	private void receiveEnergy(string fromUid, string requestId)
	{
		deleteRequest(requestId, (bool deleted) =>
			{
				if (deleted) {
					API_FriendRequireAccept.Connect(fromUid, 
						(MyModel result) => {
							closeIfNoRequests();
						},
						Dialog_NetworkError.CreateErrorHandler()
					);
				}
			});
	}

	private void sendUnlock(string toUid, int worldId, string requestId)
	{
		deleteRequest(requestId, (bool deleted) =>
			{
				if (deleted) {
					FacebookPostRequestHelper.PostSendUnlock(toUid, worldId, 
						(bool complete) => { 
							closeIfNoRequests();
						}
					);
				}
			}); 
	}

	private void receiveUnlock(string fromUid, int worldId, string requestId)
	{
		deleteRequest(requestId, (bool deleted) =>
			{
				if (deleted) {
					API_WorldUnlockApprove.Connect(worldId, fromUid, 
						(EmptyModel result) => {
							closeIfNoRequests();
						},
						Dialog_NetworkError.CreateErrorHandler()
					);
				}
			});
	}
	
	private Action createDeleteRequestDelegate(string requestId)
	{
		// Unknown request types only delete, then close once nothing is left.
		return () => deleteRequest(requestId, (bool deleted) => closeIfNoRequests());
	}
	
	private Action createSendEnergyDelegate(long uid, string requestId)
	{
		return () => sendEnergy(uid.ToString(), requestId);
	}
	
	private Action createReceiveEnergyDelegate(long uid, string requestId)
	{
		return () => receiveEnergy(uid.ToString(), requestId);
	}
	
	private Action createSendUnlockDelegate(long uid, int worldId, string requestId)
	{
		return () => sendUnlock(uid.ToString(), worldId, requestId);
	}
	
	private Action createReceiveUnlockDelegate(long uid, int worldId, string requestId)
	{
		return () => receiveUnlock(uid.ToString(), worldId, requestId);
	}
	
	private void OnDestroy()
	{
		// Drops the caller's callback and all per-button closures.
		mOnClose = null;
		mButtonDelegates.Clear();
	}
}
