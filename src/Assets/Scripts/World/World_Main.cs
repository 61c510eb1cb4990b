/*
 * Runs the world map screen. On opening it keeps the open arguments, plays the map music and
 * fetches the world list. It then additively loads the map scene for area 1, builds a chain of map
 * tasks and runs them after a fade. While the map is shown, clicks on stages, checkpoints and
 * Facebook icons open menus, with input switched off until they close. A Facebook connection
 * change clears the arguments and rebuilds the map. Network errors load the title scene.
 */
using System.Collections;
using UnityEngine;
using System.Linq;

public class World_Main : EX2D_GUIController
{
	#region object class
	
	/// <summary>
	/// Carries the arguments of Open through GUIManager as the payload that OnOpened reads back.
	/// </summary>
	private class OpenArgs
	{
		public OpenEffect           openEffect;
		public int                  lastPlayedStageId;
		public EquipmentModel       newEquipment;
	}
	
	#endregion
	#region enum
	
	public enum OpenEffect
	{
		NONE,
		GOTO_NEXT,
		GOTO_AND_OPEN_NEXT,
	}
	
	#endregion
	#region parameter

	/// <summary>
	/// Static, so it persists across openings of this screen. createEffect sets it from the saved
	/// flag when no new equipment arrived, and the first-load callback clears it afterwards.
	/// </summary>
	static bool sFirstLoad = true;

	private OpenEffect			mOpenEffect		 = OpenEffect.NONE;
	private int					mLastPlayedStageId	 = 0;
	private EquipmentModel		mNewEquipment = null;
	private World_MapRoot		mMapRoot 	 = null;

	#endregion

	#region unitymethod

	void Start()
	{
		SceneWorld seneWorld = this.gameObject.GetComponentInParents<SceneWorld> ();
		seneWorld.OnStartMapEffect += onStartMapEffect;
		seneWorld.OnEndMapEffect   += onEndMapEffect;
		Singleton<NotificationManager>.GetInstance().OnFacebookConnectionStateChanged += onFacebookConnectionStateChanged;
	}

	void OnDestroy()
	{
		SceneWorld sceneWorld = this.gameObject.GetComponentInParents<SceneWorld>();
		if( sceneWorld != null )
		{
			sceneWorld.OnStartMapEffect -= onStartMapEffect;
			sceneWorld.OnEndMapEffect   -= onEndMapEffect;
		}

		if( Singleton<NotificationManager>.GetInstance() != null )
		{
			Singleton<NotificationManager>.GetInstance().OnFacebookConnectionStateChanged -= onFacebookConnectionStateChanged;
		}

		StopAllCoroutines ();
	}

	public static void Open( OpenEffect openEffect, int lastPlayedStageId, EquipmentModel newEquipment )
	{
		GUIManager.GetInstance().OpenGUI<World_Main>( "None",
           	new OpenArgs(){
				openEffect                  = openEffect,
				lastPlayedStageId           = lastPlayedStageId,
				newEquipment                = newEquipment
			} );
	}
	
	public override void OnOpened ()
	{
		base.OnOpened ();

		// Expects the OpenArgs supplied by Open. The values are copied into fields so that
		// onFacebookConnectionStateChanged can reset them later.
		OpenArgs args = payloadObject as OpenArgs;
		mOpenEffect					= args.openEffect;
		mLastPlayedStageId			= args.lastPlayedStageId;
		mNewEquipment				= args.newEquipment;

		Debug.Log( "last played stage: " + mLastPlayedStageId );
		Debug.Log( "new equipment: " + (mNewEquipment == null ? "none" : mNewEquipment.id.ToString()) );

		PlayStartBGM();

		getWorldList( );

		TrackHelper.TrackMilestone( Milestone.World );
	}
	
	private void PlayStartBGM( )
	{
        Singleton<gameSoundBase>.GetInstance().PlayBGM( gameSoundBase.bgmID.MAP );
    }
	
	public override void OnButtonPressed( EX2D_Button iButton )
	{
        if ( mMapRoot != null )
		{
			mMapRoot.ProcessButton( iButton );
		}
	}
	
	#endregion
	#region method

	private void getWorldList()
	{
		// Input stays off until the world list arrives; if the request fails, the error handler
		// loads the title scene instead.
		ControllerEnabled = false;
		API_WorldList.Connect( onGetWorldList,
		                       Dialog_NetworkError.CreateErrorHandler( () =>
                       {
                           Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
                       } ) );
	}

	private void onGetWorldList( WorldListModel result )
	{
		ControllerEnabled = true;
		// The map is centred on the task's starting stage before the fade, and the task executes
		// only after the one-second fade-out completes.
		StartCoroutine( loadMap( 1, ()=>
       	{
			World_Task task = createEffect( );
			sFirstLoad = false;

			int startId = task.StartingStage;
			if( startId > 0 )
			{
				mMapRoot.CenteringStage( startId );
			}
			task.Prepare( );
			Singleton<CommonFade>.Instance.FadeOut( ()=>
           	{
				StartCoroutine( task.Execute( this ) );
			}, 1f );
		} ) );
	}

//メイン処理
	private void onSuccessStageInfo( StageModel stageModel )
	{
		// The suit atlas and the play request both use the first equipped item; the boost value
		// from the play response is handed to the game scene.
		int timeOut = 10;

		// スーツのアトラス画像を生成
		SuitsTextureLoader.LoadAtlas(
			ModelCacheHelper.GetUser().equipments[0].id, timeOut,
			( Texture2D atlas ) =>
			{
				API_StagePlay.Connect( stageModel.id, ModelCacheHelper.GetUser().equipments[0].id, ( StagePlayModel result ) =>
				{
					// ゲームシーンを読み込み、開始します
					SceneGame.CleanLoad (
						stageModel,
						ModelCacheHelper.GetUser().equipments[ 0 ],
						atlas,
						result.boostValue,
						0,
						ModelCacheHelper.GetUser().my.money );
				},
				Dialog_NetworkError.CreateErrorHandler(
					()=>
					{
						Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
					} ) );
			},
			// エラー時にタイトルへ移行
			Dialog_NetworkError.CreateErrorHandler(
				()=>
				{
					Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
				} ) );
	}

	/// <summary>
	/// First-time path: it fetches stage 1, loads the suit atlas and then the suit icon, and then
	/// registers play. Only the atlas is passed on to the game scene.
	/// </summary>
	private void GetFirstTimeStageInfo()
	{
		API_StageInfo.Connect( 1,
		                      ( StageModel firstStageModel ) =>
		                      {
			LoadFirstTxture( firstStageModel );
		}, Dialog_NetworkError.CreateErrorHandler( GotoTitle )
		                      );
	}
	
	private void LoadFirstTxture(StageModel stageModel )
	{
		float timeOut = 10;
		int suitsID = ModelCacheHelper.GetUser().equipments[ 0 ].id;

		SuitsTextureLoader.LoadAtlas(
			suitsID, timeOut,
			( Texture2D atlas ) =>
				{
					SuitsTextureLoader.LoadIcon(suitsID,
					                            timeOut,
					                            (Texture2D icon) =>
					                            {
								PlayFirstTimeFirstStage(stageModel, atlas);
							},
					                            Dialog_NetworkError.CreateErrorHandler(GotoTitle) );
			},
			Dialog_NetworkError.CreateErrorHandler( GotoTitle ) );
	}
	
	private void PlayFirstTimeFirstStage( StageModel stageModel, Texture2D atlas )
	{
		API_StagePlay.Connect(
			stageModel.id,
			ModelCacheHelper.GetUser().equipments[ 0 ].id,
			( StagePlayModel result ) =>
			{
				SceneGame.CleanLoad (
					stageModel,
					ModelCacheHelper.GetUser().equipments[ 0 ],
					atlas,
					result.boostValue,
					0,
					ModelCacheHelper.GetUser().my.money );
			}, Dialog_NetworkError.CreateErrorHandler( GotoTitle ) );
	}
	
	void GotoTitle()
	{
		Singleton<SceneLoader>.GetInstance().CleanLoad("Title");
	}

	private void onStartMapEffect( )
	{
		// Pushing saves the current input state, so onEndMapEffect restores what it was rather
		// than forcing it on.
		PushControllerState( );
		ControllerEnabled = false;
	}
	private void onEndMapEffect( )
	{
		PopControllerState( );
	}

	private void onFacebookConnectionStateChanged( bool connected )
	{
		// After the reset, the rebuilt map gets no suit reward and positions itself with SetToNext
		// from stage 0.
		mOpenEffect          = OpenEffect.NONE;
		mLastPlayedStageId   = 0;
		mNewEquipment        = null;
		StartCoroutine( reloadMap( 1 ) );
	}
	private IEnumerator reloadMap( int area )
	{
		if( mMapRoot != null )
		{
			Destroy( mMapRoot.gameObject );
			mMapRoot = null;
		}
		
		Resources.UnloadUnusedAssets();
		// Destroy and the unload only take effect later; this one-frame wait keeps loadMap's
		// FindObjectOfType from picking up the old map root.
		yield return null;

		yield return StartCoroutine( loadMap( area, ()=>
       	{
			World_Task task = createEffect();

			Debug.LogWarning( "task.StartingStage2:"+task.StartingStage );

			int startId = task.StartingStage;
			if( startId > 0 )
			{
				mMapRoot.CenteringStage( startId );

			}
			task.Prepare( );
			// Unlike the first load, there is no fade here, so the task runs at once.
			StartCoroutine( task.Execute( this ) );
		} ) );
	}

	private IEnumerator loadMap( int area, System.Action callback )
	{
		// MapはStage5つで1Map。 1-5, 6-10, 11-15とloadする
		int lastWorldId  = area * 5;
		// The scene name pads both ids to two digits. Example: area 3 gives worlds 11–15 and the
		// scene "world11-15".
		int firstWorldId = lastWorldId - 4;
		
		Application.LoadLevelAdditive( string.Format( "world{0:D2}-{1:D2}", firstWorldId, lastWorldId ) );
		// An additive load finishes at the end of the frame, so the new World_MapRoot can only be
		// found after this yield.
		yield return null;
		
		mMapRoot = FindObjectOfType( typeof( World_MapRoot ) ) as World_MapRoot;
		TransformExtension.AddChild( transform, mMapRoot.transform, true );
		
		mMapRoot.OnClickStagePoint     += onClickStagePoint;
		mMapRoot.OnClickCheckPoint     += onClickCheckPoint;
		mMapRoot.OnClickFacebookIcon   += onTouchFacebookIcon;
		
		// The map receives only the cached worlds whose ids fall within this area's range.
		var worldList                   = ModelCacheHelper.GetWorldList().worlds.Where( w => firstWorldId <= w.id && w.id <= lastWorldId ).ToList();
		WorldListModel worldListModel   = new WorldListModel() { worlds = worldList };
		mMapRoot.Init( worldListModel, ModelCacheHelper.GetUser() );

		if( callback != null )
		{
			callback();
		}
	}

	private World_Task createEffect( )
	{
		// Task order: GetSuits if new equipment arrived, then SetBoxes, then one positioning task
		// chosen by mOpenEffect.
		World.SequentialTasks task = new World.SequentialTasks( mMapRoot );
		
		if( mNewEquipment != null )
		{
			task.Add( new World.GetSuits( mMapRoot, mLastPlayedStageId, mNewEquipment ) );
		}
		
		if( mNewEquipment == null )
		{
			// Example: the first open without new equipment finds no saved flag, so it saves the
			// flag and passes true to SetBoxes. Later opens pass false unless new equipment
			// arrived.
			if( !World_SaveData.GetworldSuits() )
			{
				sFirstLoad = true;
				World_SaveData.worldSuitsSave( "true" );
			}
			else
			{
				sFirstLoad = false;
			}
		}
		task.Add( new World.SetBoxes( mMapRoot, sFirstLoad || mNewEquipment != null ) );
		
		if( mOpenEffect == OpenEffect.NONE )
		{
			task.Add( new World.SetToNext( mMapRoot, mLastPlayedStageId ) );
		}
		else if( mOpenEffect == OpenEffect.GOTO_NEXT )
		{
			task.Add( new World.MoveToNext( mMapRoot, false ) );
		}
		else if( mOpenEffect == OpenEffect.GOTO_AND_OPEN_NEXT )
		{
			task.Add( new World.MoveToNext( mMapRoot, true ) );
		}
		
		return task;
	}
	
	void onClickStagePoint( int stageId )
	{
		// Both branches turn input off, and the callback that closes the menu turns it back on.
		if( Singleton<EnergyManager>.GetInstance().IsEmpty )
		{
			ControllerEnabled = false;
			Singleton<MenuManager>.GetInstance().Open<Menu_RequestEnergy>( ()=> ControllerEnabled = true );
		}
		else
		{
			ControllerEnabled = false;
			Menu_StageInfo.Open( stageId, ()=> ControllerEnabled = true );
		}
	}
	void onClickCheckPoint( int worldId )
	{
		ControllerEnabled = false;
		Menu_RequestUnlock.Open( worldId, ( bool unlocked ) =>
		{
			Debug.Log ("unlocked: " + unlocked);
			ControllerEnabled = true;
			if( unlocked )
			{
				TrackHelper.TrackMilestone ( Milestone.Unlocked );
				// After an unlock, the map animates forward using the user's current progress.
				StartCoroutine( mMapRoot.MoveToNext( ModelCacheHelper.GetUser().my ) );
			}
		} );
	}
	
	/// <summary>
	/// Overrides only the setter, so the map's touch controls are switched along with this
	/// controller whenever a map is loaded.
	/// </summary>
	public override bool ControllerEnabled
	{
		set
		{
			if( mMapRoot != null )
			{
				mMapRoot.ControllerEnabled = value;
			}
			base.ControllerEnabled = value;
		}
	}
	
	private void onTouchFacebookIcon( string facebookID )
	{
		OpenFriendsStatus( facebookID );
	}
	
	/// <summary>
	/// Lookup order: with no friend data, show the player's own status with an empty account; for a
	/// friend's account, show that friend; for the player's own Facebook id, show their own status;
	/// otherwise do nothing.
	/// </summary>
	private void OpenFriendsStatus( string facebookAccount )
	{
		// 友達データがそもそもない場合
		if (ModelCacheHelper.GetFacebookUsers() == null)
		{
			OpenStatus(string.Empty, ModelCacheHelper.GetUser().my.id);
			return;
		}
		
		// 友達データの中にタッチされたユーザーが居た場合
		FacebookUserModel friend =
			ModelCacheHelper.GetFacebookUsers().GetFacebookUser( facebookAccount );
		if( friend != null )
		{
			OpenStatus( facebookAccount, friend.userId );
			return;
		}
		
		// どのユーザーにも一致しない場合
		if (ModelCacheHelper.LoadFacebookMyProfile().uid != facebookAccount)
		{
			return;
		}

		//fbidが一致した場合、自分のステータスを見る
		UserModel user = ModelCacheHelper.GetUser();
		OpenStatus(facebookAccount , user.my.id );
	}
	
	private void OpenStatus( string fbAccount, int id )
	{
		// Input stays off through the request and the menu. MenuStatusClose re-enables it both
		// when the menu closes and on a network error.
		ControllerEnabled = false;
        Singleton<gameSoundBase>.Instance.PlaySE( gameSoundBase.seID.OK, 9999, false );//SEを鳴らす
		Singleton<ConnectingAnimation>.I.StartAnimation();
		API_UserStatus.Connect( id, ( UserStatusModel result ) =>
		       {
			Singleton<ConnectingAnimation>.I.EndAnimation();
			ControllerEnabled = false;
			Singleton<MenuManager>.Instance.Open<Menu_Status>( 
				new Menu_Status.StatusMessageData( result, fbAccount ),
				this.MenuStatusClose );
		}, Dialog_NetworkError.CreateErrorHandler( this.MenuStatusClose )
		                      );
	}
	
	void MenuStatusClose()
	{
		ControllerEnabled = true;
	}

	#endregion
}
