/*
 * Routes the back key and touches on the game screen's buttons to the shared game singletons.
 * Buttons are told apart by GameObject name in OnButtonTouched. Opening the pause runs in three
 * steps. openPause switches input off and pauses the game. PauseOpen waits a frame and asks the
 * parent SceneGame to move the floor. The callback of that call starts WaitPause, which lifts the
 * pause and switches input back on one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲーム画面のユーザインタフェースの管理
/// </summary>
public class GameUIManager : EX2D_GUIController {

	//システムボタン（デバッグ用）
	public GameObject 			refSystemButton	= null;

	/// <summary>
	/// 初期化処理
	/// </summary>
	void Awake () {
	}

	/// <summary>
	/// 戻るキー対応処理
	/// </summary>
	public override void OnEscape() {

		//有効でなければ終了
		if( ControllerEnabled == false && BackKeyEnabled == false ) {
			// Returns only when both the controller and the back key are disabled; if either one
			// is enabled, the pause opens.
			return ;
		}

		//メニューを開く
		openPause() ;
	}

	/// <summary>
	/// ゲーム一時停止画面を開く
	/// </summary>
	public void openPause() {

		// A game that is already paused or already over makes this call a no-op, so the chain of
		// coroutines below is not started.
		if( Singleton<GameBase>.GetInstance().getIsGamePause()	== true ) {
			return ;
		}
		if( Singleton<GameBase>.GetInstance().getIsGameOver()	== true ) {
			return ;
		}
		// Input is switched off here and switched back on only in WaitPause, after the floor has
		// finished moving.
		ControllerEnabled	= false ;
		// Clearing this flag makes the ItemButton case ignore taps until something sets the flag
		// again.
		Singleton<GameBase>.GetInstance().setIsMenuItem( false ) ;
		Singleton<GameBase>.GetInstance().GamePause( true ) ;

		StartCoroutine( PauseOpen() ) ;
	}
	IEnumerator PauseOpen() {

		// Waits one frame before the boost value is read and the floor is moved.
		yield return null ;

		//現在のブーストの位置
		int			BoostValue		= Singleton<GameBase>.GetInstance().getBoostValue() ;

		//床の移動
		SceneGame	scene			= gameObject.GetComponentInParents<SceneGame>();
		// FloorPause receives the current boost value and a callback; the game stays paused until
		// that callback fires.
		scene.FloorPause( BoostValue, ()=> {

			StartCoroutine( WaitPause() ) ;
		});
	}
	IEnumerator WaitPause() {

		yield return null ;

		// Ends the pause that openPause set and gives control back to the player.
		Singleton<GameBase>.GetInstance().GamePause( false ) ;

		ControllerEnabled	= true ;
	}


	/// <summary>
	/// ボタン押下時処理
	/// </summary>
	public override void OnButtonTouched( EX2D_Button iButton ) {

		// The switch keys on the button GameObject's name, so a button renamed in the scene no
		// longer reaches any case.
		switch( iButton.name ) {
		case "SkillButton":		//スキルボタン
			Debug.Log( "SkillButton" );

			//スキルボタンが許可中のみ処理する
			if( Singleton<SkillController>.GetInstance().getSkillButtonEnable() ) {
				Singleton<SkillController>.GetInstance().SkillAction() ;
			}
			break;

		case "ShotButton":		//ショットボタン
			Singleton<CharacterAction>.GetInstance().LaserShot();
			break;

		case "PauseButton":		//ポーズボタン
			openPause();
			break;

		case "ItemButton":		//アイテムメニューボタン
			// The item menu opens only when blocks are moving, the game is not stopped and the
			// menu item flag is set; any failed check drops the tap.
			if(Singleton<GameBase>.GetInstance().getIsBlockMove() == false){
				break;
			}
			if(Singleton<GameBase>.GetInstance().getIsInGameStop()){
				break;
			}

			if(!Singleton<GameBase>.GetInstance().getIsMenuItem()){
				break;
			}
			// Clearing the flag before opening keeps a second tap from opening the menu again.
			Singleton<GameBase>.GetInstance().setIsMenuItem(false);

			//ポーズを入れることでゲームを止める
			Singleton<GameBase>.GetInstance().GamePause( true ) ;
			// Block movement is stopped and the game paused, while the time scale is reset to 1
			// before the item menu opens.
			Singleton<GameBase>.GetInstance().setIsBlockMove(false);


			Time.timeScale	= 1.0f ;
			Singleton<MenuManager>.Instance.Open<Menu_Item>( null );
			break;

		case "wtes_SBButton":	//スローボンバーボタン
			// Toggles the slow bomb: an active slot is switched off with a slow wait of 0, an
			// inactive one is switched on with 0.05.
			if( Singleton<GameBase>.GetInstance().getItemSlot( (int)WeaponType.SLOW_BOMB ) == true ) {
				Singleton<GameBase>.GetInstance().setSlowWait( 0f ) ;
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.SLOW_BOMB, false ) ;
			}
			else {
				Singleton<GameBase>.GetInstance().setSlowWait( 0.05f ) ;
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.SLOW_BOMB, true ) ;
			}
			break;

		case "wtes_HLButton":	//ヒントレーザーボタン
			// The slot flag follows whether the hint laser loop was started or stopped by this
			// button.
			if( Singleton<GameBase>.GetInstance().getItemSlot( (int)WeaponType.HINT_LASER ) == true ) {
				Singleton<HintLaserController>.GetInstance().HintLaserStop() ;
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.HINT_LASER, false ) ;
			}
			else {
				Singleton<HintLaserController>.GetInstance().HintLaserShot() ;
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.HINT_LASER, true ) ;
			}
			break;

		case "wtes_YButton":	//余力ボーナスボタン
			// This case and the two after it only flip their slot flag.
			if( Singleton<GameBase>.GetInstance().getItemSlot( (int)WeaponType.YELLOW_BREAK ) == true ) {
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.YELLOW_BREAK, false ) ;
			}
			else {
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.YELLOW_BREAK, true ) ;
			}
			break;

		case "wtes_RButton":	//復活ボタン
			if( Singleton<GameBase>.GetInstance().getItemSlot( (int)WeaponType.RED_BREAK ) == true ) {
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.RED_BREAK, false ) ;
			}
			else {
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.RED_BREAK, true ) ;
			}
			break;


		case "wtes_GButton":	//武器強化ボタン
			if( Singleton<GameBase>.GetInstance().getItemSlot( (int)WeaponType.GREEN_BREAK ) == true ) {
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.GREEN_BREAK, false ) ;
			}
			else {
				Singleton<GameBase>.GetInstance().setItemSlot( (int)WeaponType.GREEN_BREAK, true ) ;
			}
			break;

		case "wtes_Z_TButton":	//各種テスト用ボタン
			break;

		case "wtes_StageClear_Button":	//各種テスト用ボタン

			Singleton<CharacterAction>.GetInstance().DebugRoomClear() ;
			break;

		case "SystemButton":
			break;
		}
	}

	//デバッグ用メニュー表示・非表示
	private void OnClick () {

		if( refSystemButton == null ) {
			return ;
		}
		if( refSystemButton.activeInHierarchy == false ) {
			return ;
		}
	}
}
