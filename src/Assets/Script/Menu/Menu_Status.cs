/*
 * Builds and runs a status screen that shows a user's status view and, for the player's own data,
 * a fanned row of item buttons and a bottom button bar. OnOpened reads the payload into
 * messageData, then creates each view hidden; a coroutine per view polls animEnd and only then
 * shows it and starts its fade-in. Item buttons go through product lookup, a shop dialog, purchase
 * and a user refresh, with purchaseItemObject carrying the pressed button across these callbacks.
 * The bottom buttons fade this menu out and open the present or message menu, whose results are
 * handed back through worldMenuComp.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class Menu_Status : MenuBase
{
	/// <summary>
	/// Shared local Z for the status view and every item button, so they sit at the same depth in
	/// front of the menu.
	/// </summary>
	private const float   prefabPosZ           = -110.0f;
	private const string  GAPageViewScreenName = "/Status";

	/// <summary>
	/// Taken from payloadObject in OnOpened; the payload must be a StatusMessageData, since every
	/// init step and callback reads this field.
	/// </summary>
	private StatusMessageData  messageData;
	public  GameObject         prefabStatusView;
	public  GameObject         prefabUnderView;
	public	GameObject         prefabItemButton;

	// メッセージを送りたいオブジェクト
	// 回復アイテムの選択画面が出ているので、そのオブジェクトにメッセージを送る
	private GameObject purchaseItemObject;

	/// <summary>
	/// オーバーライド
	/// </summary>
	public override void OnOpened()
	{
		// The base setup runs first; the Z shift and view building below act on top of it.
		base.OnOpened();

		// Z位置変換
		this.transform.SetLocalZ(this.transform.localPosition.z + 20.0f);

		// Must be set before the Init calls, which all branch on IsSelfData.
		this.messageData = payloadObject as StatusMessageData;

		// StatusViewを作る
		this.InitStatusView();

		// ItemViewを作る
		this.InitItemView();

		// 下ボタンを作る
		this.InitUnderButton();
		
		// ぼかし開始
		if( Singleton<CameraImageEffect>.Instance != null )
		{
			// The blur is started only when the camera effect singleton exists, so the screen
			// still opens without it.
			Singleton<CameraImageEffect>.Instance.StartBlur();
		}

		// GAに送信
		Native.TrackPageView(this.GAMessage);
	}
	/// <summary>
	/// True only when present data was supplied, which the five-argument StatusMessageData
	/// constructor allows; the two-argument one leaves it null, so that data is treated as another
	/// user's profile.
	/// </summary>
	private bool IsSelfData{get{return this.messageData.mPresents != null;}}

	private void InitStatusView()
	{
		// prefab が nullならばReturn
		if( this.prefabStatusView == null )
		{
			return;
		}

		GameObject StatusObject	= GameObject.Instantiate( this.prefabStatusView ) as GameObject;
		
		StatusObject.transform.parent = this.transform;
		
		// Z位置変換
		StatusObject.transform.SetLocalZ(prefabPosZ);

		{
			// Fade-in models are reset here while the object is still active, before the coroutine
			// hides it.
			var FadeInList = StatusObject.GetComponentsInChildren<UIAnim_ModelFadeIn>();
			foreach( UIAnim_ModelFadeIn TmpComp in FadeInList )
			{
				TmpComp.FadeInInit();
			}
		}
		
		// Without present data the status view is nudged right by 10 and down by 20, because no
		// item row or bottom bar is built beside it.
		if( this.messageData.mPresents == null)
		{
			StatusObject.transform.SetLocalX(10.0f);
			StatusObject.transform.SetLocalY(-20.0f);
		}

		// Scaled with the same aspect-dependent factor as the item row so both shrink together on
		// narrower screens.
		StatusObject.transform.localScale = new Vector3(ChangeScale,ChangeScale,1.0f);
		
		// Showing is deferred until the menu's own opening animation reports its end.
		StartCoroutine(SetActiveStatusView(StatusObject));
	}
	/// <summary>
	/// Subtracts steps for each threshold the aspect falls under; aspect 1.5 is under 1.55 and
	/// 1.61, giving 1.0 - 0.05 - 0.05 = 0.9, aspect 1.33 is under all three, giving 0.8, and 1.78
	/// keeps 1.0.
	/// </summary>
	private float ChangeScale
	{
		get{
			float ret = 1.0f;
			// アスペクト比が4:3より小さいならば
			if( Singleton<MenuManager>.I.m_GUICamera.aspect < 1.35f)
			{
				ret -= 0.1f;
			}
			// アスペクト比が3:2より小さいならば
			if( Singleton<MenuManager>.I.m_GUICamera.aspect < 1.55f)
			{
				ret -= 0.05f;
			}

			// アスペクト比が16:10より小さいならば
			if( Singleton<MenuManager>.I.m_GUICamera.aspect < 1.61f)
			{
				ret -= 0.05f;
			}
			return ret;
		}
	}


	/**
	 * @brief	StatusViewの初期化
	 */
	private IEnumerator SetActiveStatusView(GameObject go)
	{
		// Hidden at once so it cannot appear before animEnd turns nonzero.
		go.SetActive(false);

		// Checked once per frame; animEnd is not set in this class.
		while( this.animEnd == 0 )
		{
			yield return null;
		}

		// StatusALLFadeInの animEndProcが終了するタイミング
		// ゲームオブジェクトが削除されていた場合はNULLが発生
		if( go == null )
		{
			// Unity objects destroyed while waiting compare equal to null, so this stops the
			// coroutine if the menu closed first.
			yield break;
		}

		go.SetActive(true);

		// StatusのViewのプロパティセット
		go.GetComponent<UIStatusView>().StatusModel = this.messageData.userStatusModel;
		// The name is supplied only for another user's profile; for one's own data it is left as
		// the view has it.
		if( this.IsSelfData == false )
		{
			go.GetComponent<UIStatusView>().FacebookName = this.messageData.facebookID;
		}

		{
			// Fade-in models are reset again after activation so they animate from their start
			// state.
			go.GetComponent<UIAnim_AllFadeIn>().StartAnimation();

			var FadeInList = go.GetComponentsInChildren<UIAnim_ModelFadeIn>();
			foreach( UIAnim_ModelFadeIn TmpComp in FadeInList )
			{
				TmpComp.FadeInInit();
			}
		}
	}

	/**
	 * @brief	ItemButtonの初期化
	 */
	private void InitItemView()
	{
		// Item purchase is offered only on the player's own status.
		if( this.IsSelfData == false )
		{
			return;
		}

		// prefab が nullならばReturn
		if( this.prefabItemButton == null )
		{
			return;
		}

		int ItemCount = 0;

		// A plain parent groups every item button so one scale and one activation apply to the
		// whole row.
		GameObject ItemObjectOrg = new GameObject("Item");
		ItemObjectOrg.transform.parent = this.transform;
		ItemObjectOrg.transform.localPosition = Vector3.zero;

		// アイテムをセットする
		foreach( UserStatusProductModel ProductModel in this.messageData.userStatusModel.products )
		{
			// ひとまずp付きならコンテニューなので除外
			if( ProductModel.productId.Contains("_p"))
			{
				// Products whose id contains "_p" get no button.
				continue;
			}

			GameObject ItemObject = GameObject.Instantiate( this.prefabItemButton ) as GameObject;
			ItemObject.transform.parent = ItemObjectOrg.transform;
			
			// Z位置変換
			ItemObject.transform.SetLocalZ(prefabPosZ);

			// Shifts each item's pivot so the rotation below swings the buttons in an arc rather
			// than around their own centres.
			ItemObject.transform.SetLocalX(60.0f);

			ItemObject.GetComponentInChildren<UIStatusItemButton>().Model = ProductModel;
			ItemObject.GetComponentInChildren<EX2D_Button>().CallBackClass = this;

			// Each button turns 10 degrees less than the one before: the first gets 20, the second
			// 10, the third 0, the fourth -10.
			ItemObject.transform.Rotate(Vector3.forward,(20.0f-(10.0f*ItemCount)));

			GameObject GoButton = ItemObject.GetComponentInChildren<EX2D_Button>().gameObject;
			// The button child is moved out along the rotated arm, so it lands on the arc.
			GoButton.transform.SetLocalX(286.0f);

			// The "btn_item" prefix is what OnButtonPressed matches to route a press to the item
			// shop.
			GoButton.name = "btn_item(" + ProductModel.productId.Replace("jp.brarovik.zennotec.", string.Empty) + ")";

			ItemCount++;
		}

		ItemObjectOrg.transform.localScale = new Vector3(ChangeScale,ChangeScale,1.0f);

		// Same deferred show as the status view, but every AllFadeIn under the row is started.
		StartCoroutine(SetActiveItemStatusView(ItemObjectOrg));
	}

	/**
	 * @brief	ItemObjectのの初期化
	 */
	private IEnumerator SetActiveItemStatusView(GameObject go)
	{
		go.SetActive(false);
		
		while( this.animEnd == 0 )
		{
			yield return null;
		}
		
		// StatusALLFadeInの animEndProcが終了するタイミング
		// ゲームオブジェクトが削除されていた場合はNULLが発生
		if( go == null )
		{
			yield break;
		}
		
		go.SetActive(true);
		
		var FadeInList = go.GetComponentsInChildren<UIAnim_AllFadeIn>();
		foreach( UIAnim_AllFadeIn Tmp in FadeInList )
		{
			Tmp.StartAnimation();
		}
	}

	private void InitUnderButton()
	{
		if( this.IsSelfData == false )
		{
			return;
		}

		// Without the prefab no bottom bar exists and PushUnderObject never receives its buttons.
		if( this.prefabUnderView == null )
		{
			return;
		}

		GameObject ButtonObject	= GameObject.Instantiate( this.prefabUnderView ) as GameObject;
		ButtonObject.transform.parent = this.transform;
		ButtonObject.transform.localPosition = Vector3.zero;
		// Anchors the bar 39 units above the camera's bottom edge; an orthographic size of 320
		// gives a local Y of -281.
		ButtonObject.transform.SetLocalY(this.SetUnderViewPosY);
		
		// Z位置変換
		ButtonObject.transform.SetLocalZ(-180.0f);
		
		// Every button in the bar reports to this menu, so presses reach OnButtonPressed and then
		// PushUnderObject.
		EX2D_Button[] Buttons = ButtonObject.GetComponentsInChildren<EX2D_Button>();
		foreach (EX2D_Button TmpButton in Buttons)
		{
			TmpButton.CallBackClass = this;
		}

		StartCoroutine(SetActiveUnderView(ButtonObject));
	}
	private float SetUnderViewPosY
	{
		get{
			return (-Singleton<MenuManager>.Instance.m_GUICamera.orthographicSize+39.0f);
		}
	}

	private IEnumerator SetActiveUnderView(GameObject go)
	{
		go.SetActive(false);

		while( this.animEnd == 0 )
		{
			yield return null;
		}

		// StatusALLFadeInの animEndProcが終了するタイミング
		// ゲームオブジェクトが削除されていた場合はNULLが発生
		if( go == null )
		{
			yield break;
		}

		go.SetActive(true);

		UIStatusUnderButton underButton = go.GetComponent<UIStatusUnderButton>();
		// The bar receives the same present and request collections later passed to the present
		// and message menus.
		underButton.Present = this.messageData.mPresents;
		underButton.Message = this.messageData.mRequests;

		go.GetComponent<UIAnim_AllFadeIn>().StartAnimation();
	}

	// GAに送るメッセージを作る
	private string GAMessage
	{
		get
		{
			// Own data without a Facebook connection yields "/Status/Open"; another user's data
			// gets "Prof-", and when connected the "Fb-My-" or "Fb-Friends-" prefix is chosen by
			// comparing the cached own uid with facebookID.
			string PostMessage = "Open";

			if(this.IsSelfData == false)
			{
				PostMessage = "Prof-" + PostMessage;
			}

			// FBとの接続がない場合は送るデータがない
			if(API_UserConnectFacebook.IsConnected)
			{
				string PostMessageFB = "Fb-";

				if(ModelCacheHelper.LoadFacebookMyProfile().uid != this.messageData.facebookID)
				{
					PostMessageFB += "My-";
				}else{
					PostMessageFB += "Friends-";
				}

				PostMessage = PostMessageFB + PostMessage;
			}

			return GAPageViewScreenName + '/' + PostMessage;
		}
	}

	// アイテムボタンが押された
	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// 下ボタンの処理
		if( PushUnderObject(iButton) == true )
		{
			// Bottom bar names are tried first; only unhandled presses fall through to items and
			// close.
			return;
		}

		// アイテムボタンの処理
		if (iButton.name.Contains("btn_item"))
		{
			// ゲームオブジェクトIDを初期化する
			this.purchaseItemObject = null;

			// The payment id is read from the UIStatusItemButton above the pressed button.
			PaymentId itemID = iButton.gameObject.GetComponentInParents<UIStatusItemButton>().PaymentID;
			this.openItemShop(itemID, iButton);
			return;
		}

		switch (iButton.name)
		{
			case BackKeyName:
			case "btn_close":
				// Input is disabled before closing so no further presses are handled during the
				// fade.
				this.ControllerEnabled = false;
				this.PushCloseButton();
				break;
		}
	}
	
	/**
	 * @brief	購入ショップを開くときの処理
	 */
	private void openItemShop(PaymentId paymentID, EX2D_Button button)
	{
		// Input stays disabled across lookup, dialog and purchase; it comes back on shop Cancel or
		// at the end of refresh.
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		this.ControllerEnabled = false;

		API_PaymentsProductInfo.Connect(
			new PaymentId[] { paymentID },

			// product info 取得できた
			(PaymentsProductListModel result) =>
			{
				Singleton<ConnectingAnimation>.Instance.EndAnimation();



				// The product list is indexed by the same id that was requested.
				Dialog_ItemShop.OpenStatusShop(result[paymentID],

					// ショップ「OK」が押された
					() => 
					{
						// メッセージを送りたいオブジェクトの登録
						this.purchaseItemObject = button.gameObject;

						// アイテム購入
						this.purchase(result[paymentID]);
					},

					// ショップ「Cancel」が押された
					() => {this.ControllerEnabled = true;}
				);
			},
			
			// product info 取得できない
			(string errorStr) =>
			{
				Singleton<ConnectingAnimation>.Instance.EndAnimation();
				Dialog_NetworkError.Open(errorStr, null);
			},
			
			null
		);
	}

	/**
	 * @brief	アイテム購入
	 */
	private void purchase(PaymentsProductModel product)
	{
		// Only success leads on to refresh, which updates the pressed item's count.
		PurchaseHelper.AuthAndPurchase(
			product.productId,
			
			// アイテム購入成功
			() => {this.refresh();},

			null,

			// error
			Dialog_NetworkError.CreateErrorHandler(null)
			);
	}

	/**
	 * @brief	ユーザーの更新　購入直後のリフレッシュ
	 */
	private void refresh()
	{
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		
		API_UserRefresh.Connect(
			(UserModel result) =>
			{	
				// The item id comes from the button stored when OK was pressed.
				int ItemID = this.purchaseItemObject.GetComponentInParents<UIStatusItemButton>().ItemID;

				if( result.items != null )
				{
					foreach (ItemModel model in result.items) 
					{
						if (model.id != ItemID)
						{
							continue;
						}

						// メッセージを送る
						this.purchaseItemObject.GetComponentInParents<UIStatusItemButton>().AddItemCount(model.count);
					}
				}

				// Cleared so a later refresh cannot write into this button.
				this.purchaseItemObject = null;

				this.ControllerEnabled = true;
				Singleton<ConnectingAnimation>.Instance.EndAnimation();
			},
			Dialog_NetworkError.CreateErrorHandler(Singleton<ConnectingAnimation>.Instance.EndAnimation),
			null
			);
	}

	/**
	 * @brief	下ボタンが押された場合の処理
	 */
	public bool PushUnderObject(EX2D_Button iButton)
	{
		// Returns true when the press was a bottom bar button so the caller stops there.
		switch (iButton.name)
		{
			case "btn_fb":
				this.PushFacebookButton();
				return true;
			case "btn_msg":
				this.PushRequestButton();
				return true;
			case "btn_present":
				this.PushPresentsButton();
				return true;
			default :
				return false;
		}
	}

	// 下ボタンを押した場合のSEを鳴らす
	private void PushUnderButtonPlaySound()
	{
		// ここで コントローラーの操作を封じているのと、警告がでるので、Disableに設定
		ControllerEnabled = false;
		// Input is disabled before the sound, so the transition that follows cannot be interrupted
		// by another press.
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999, false);
	}

	/**
	 * @brief	FBボタンが押された場合の処理
	 */
	private void PushFacebookButton()
	{
		// ボタンを押した場合のSEなど
		this.PushUnderButtonPlaySound();

		// FBログインのダイヤログを開く
		FacebookConnectHelper.ConnectFacebook(NormalClose, NormalClose);
	}
	
	/**
	 * @brief	Requestボタンが押された場合の処理
	 */
	private void PushRequestButton()
	{
		// ボタンを押した場合のSEなど
		this.PushUnderButtonPlaySound();

		// Messageメニューに遷移する
		StartFadeOut(() =>
		{
			// This menu closes inside the fade-out callback, before the message menu opens with
			// the same request collection.
			this.Close(false);

			// Message　を開く
			Menu_Message.Open(this.messageData.mRequests, OncloseMenuRequest);
		});
	}
	
	/**
	 * @brief	Presentボタンが押された場合の処理
	 */
	private void PushPresentsButton()
	{
		// ボタンを押した場合のSEなど
		this.PushUnderButtonPlaySound();
		
		// Presentメニューに遷移する
		StartFadeOut(() =>
			{
				this.Close(false);

				// Presentを開く
				Menu_PresentList.Open(messageData.mPresents, OnCloseMenuPresents);
			});
	}

	/**
	 * @brief	プレゼント画面が閉じるときに呼ばれる
	 * 			プレゼント画面が閉じるときに受け取ったプレゼントなどの情報を
	 * 			元の画面に戻して表示する
	 **/ 
	private void OnCloseMenuPresents(IEnumerable<PresentModel> presents)
	{
		// The presents are copied into a new list before being handed to the world menu.
		messageData.worldMenuComp.onGetPresentsFromStatus(new List<PresentModel>(presents));
	}

	/**
	 * @brief	リクエスト画面が閉じるときに呼ばれる
	 * 			リクエスト画面が閉じるときに受け取ったリクエストなどの情報を
	 * 			元の画面に戻して表示する
	 **/ 
	private void OncloseMenuRequest(IEnumerable<FacebookAppRequestData> requests)
	{
		// Same hand-back as presents, for requests returned from the message menu.
		messageData.worldMenuComp.onGetAppRequestsFromStatus(new List<FacebookAppRequestData>(requests));
	}

	/**
	 * @brief	閉じるボタンが押された
	 */
	public void PushCloseButton()
	{
		// The cancel sound is played only on this path; Facebook callbacks call NormalClose
		// directly.
		Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999, false);

		NormalClose();
	}

	private void NormalClose()
	{
		// The menu fade and the model fade run at the same time; the close happens in the fade
		// callback.
		this.StartFadeOut(()=>
			{
				this.Close(false);
			});

		StartCoroutine(this.ModelFadeOut());
	}

	/// <summary>
	/// Fades the material of the first MeshRenderer under each Animator child from opaque white
	/// towards transparent.
	/// </summary>
	private IEnumerator ModelFadeOut()
	{
		// カラーの名前
		string   ColorStr = "_Color";

		// 色
		Color NowC   = Color.white;
		Color StartC = NowC;
		Color EndC   = NowC;
		EndC.a = 0.0f;
		
		// 透明化するやつ
		// ----------------- 背景 -------------
		List<Material> materials = new List<Material>();

		foreach( Animator AnimRoot in GetComponentsInChildren<Animator>() )
		{
			if( AnimRoot == null )
			{
				continue;
			}

			// Reading renderer.material gives a per-renderer instance, so only this menu's models
			// fade.
			Material Mat = AnimRoot.GetComponentInChildren<MeshRenderer>().material;
			Mat.SetColor(ColorStr,StartC);
			materials.Add(Mat);
		}


		// Alpha falls by 6 per second, so from 1.0 it passes 0.1 after about 0.15 seconds; the
		// loop stops there, not at exactly 0.
		while( NowC.a > 0.1f )
		{
			yield return null;
			NowC += (EndC - StartC) * 6.0f * Time.deltaTime;

			foreach( Material Mat in materials )
			{
				Mat.SetColor(ColorStr,NowC);
			}
		}

		// メモリ開放
		for( int i = 0 ; i< materials.Count ; i++)
		{
			materials[i] = null;
		}
		materials.Clear();
	}

	public class StatusMessageData : UnityEngine.Object
	{		
		// Presetデータ
		internal IEnumerable<PresentModel>            mPresents;

		// Requestデータ
		internal IEnumerable<FacebookAppRequestData>  mRequests;

		// ステータスデータ
		internal UserStatusModel                      userStatusModel;

		// 相手のFacebookID
		internal string                               facebookID;

		// World_Menu
		internal World_Menu                           worldMenuComp;

		internal StatusMessageData()
		{
			
		}
		/// <summary>
		/// Profile of another user: presents, requests and world menu stay null, so IsSelfData is
		/// false and only the status view is built.
		/// </summary>
		public StatusMessageData(UserStatusModel result, string id)
		{
			this.userStatusModel = result;
			this.facebookID      = id;
			this.worldMenuComp   = null;
			this.mPresents       = null;
			this.mRequests       = null;
		}
		/// <summary>
		/// Full data for the player's own screen; presents being non-null is what enables item
		/// buttons and the bottom bar.
		/// </summary>
		public StatusMessageData(IEnumerable<PresentModel> presents,IEnumerable<FacebookAppRequestData> requests, World_Menu worldMenu, UserStatusModel result, string id)
		{
			this.mPresents     = presents;
			this.mRequests     = requests;
			this.worldMenuComp = worldMenu;
			this.userStatusModel = result;
			this.facebookID      = id;
		}
	}
}
