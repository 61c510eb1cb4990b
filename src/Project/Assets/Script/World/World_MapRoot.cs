/*
 * Builds the world map from per-world map assets, places the player's and friends' profile icons
 * on stage points, and plays scripted progress effects such as clearing a stage, reaching a
 * checkpoint, crossing into the next world and present boxes. Init must run first. It records the
 * world list, finds the map controller and GUI parent, creates icons and adds one map per asset;
 * later calls resolve stage and world ids to transforms through that list and the map controller.
 * The public effect coroutines turn the controller off and notify the parent SceneWorld for the
 * length of the effect. ProcessButton routes map clicks to the three events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class World_MapRoot : MonoBehaviour {
	
	/// <summary>
	/// Raised by ProcessButton with the number parsed from the clicked stage point's name.
	/// </summary>
	public event Action<int> OnClickStagePoint;
	/// <summary>
	/// Raised by ProcessButton with the world number parsed from the clicked checkpoint's name.
	/// </summary>
	public event Action<int> OnClickCheckPoint;
	/// <summary>
	/// Raised with the clicked icon's object name, which createIcon sets to the account id or
	/// "empty".
	/// </summary>
	public event Action<string> OnClickFacebookIcon;
	
	/// <summary>
	/// Indexed by world id minus the first world id; its length decides how many maps Init builds,
	/// including maps past the last opened world.
	/// </summary>
	[SerializeField]
	MapAsset[] m_Assets;
	
	[SerializeField]
	GameObject m_IconMePrefab;
	
	[SerializeField]
	GameObject m_IconFriendPrefab;
	
	/// <summary>
	/// Supplies the GUI camera to opened maps and becomes the click callback target of every icon
	/// button createIcon makes.
	/// </summary>
	EX2D_GUIController mParent;
	
	World_MapController mMap;
	
	WorldListModel mWorldList;
	
	Transform mMyIcon;
	
	/// <summary>
	/// The one icon group currently expanded, or null; ProcessButton collapses it when another
	/// group expands.
	/// </summary>
	World_IconLayout mExpandedIcons;
	
	/// <summary>
	/// Friend icons grouped by stage id; filled before maps are built so createOpenMap can attach
	/// them to stage points.
	/// </summary>
	World_IconList mFriendIcons = new World_IconList();
	
	/// <summary>
	/// すべてのマップを生成する
	/// もちろんマップは世界の解放状況によって生成されるものとされないものがある
	/// </summary>
	/// <param name="worldList">World list.</param>
	public void Init(WorldListModel worldList, UserModel user) {
		// リストを参照するために記録しておく
		mWorldList = worldList;
		
		// Finds root components
		mMap = gameObject.GetComponentInChildren<World_MapController>();
		// Must be found before createMyIcon and createFriendIcons run, because createIcon hands it
		// to each button, and before createOpenMap reads its camera.
		mParent = gameObject.GetComponentInParents<EX2D_GUIController>();
		
		// Generate my icon
		createMyIcon();
		
		// Generate friend icons
		createFriendIcons();
		
		// Setups map manager
		int firstIndex = worldList.First.id;
		int lastIndex = worldList.Last.id;
		// Scroll range covers only opened worlds; with first id 2 and last id 4 the range is 1 to
		// 3.
		mMap.SetScrollRange(1f, lastIndex - firstIndex + 1);
		
		// Instantiates maps
		int lastRangeIndex = firstIndex + m_Assets.Length - 1; // Latest prefab index
		for (int index = firstIndex; index <= lastRangeIndex; ++index) {
			// Relative numbering starts at 1 to match the scroll range set above.
			int relative = index - firstIndex + 1;
			mMap.AddMap(relative, createMap(index, user));
		}
	}
	
	/// <summary>
	/// Drops subscribers and stops running effects so no callback or coroutine outlives the object.
	/// </summary>
	void OnDestroy() {
		OnClickStagePoint = null;
		OnClickCheckPoint = null;
		OnClickFacebookIcon = null;
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Picks one of three effects from the player's stage. Example with world 2 holding stages 11
	/// to 20: stage 20 reaches the checkpoint; world 2 with stage 10 enters world 2 from world 1;
	/// any other stage steps to the next stage.
	/// </summary>
	public IEnumerator MoveToNext(MyModel my) {
		int myStage = my.stageId;
		int myWorld = my.worldId;
		
		// While false, ProcessButton ignores map clicks, so the player cannot act during the
		// effect.
		ControllerEnabled = false;
		notifyStartEffect();
		
		if(myStage == mWorldList[myWorld].lastStageId) {
			// Checkpoint
			yield return StartCoroutine(moveToCheckPoint(myWorld));
		}
		else if(myStage + 1 == mWorldList[myWorld].firstStageId) {
			// Next world
			yield return StartCoroutine(moveToNextWorld(myWorld));
		}
		else {
			// Next stage
			yield return StartCoroutine(moveToNextStage(myStage));
		}
		
		notifyEndEffect();
		ControllerEnabled = true;
	}
	
	/// <summary>
	/// The icon is placed on the world's last stage at once, the stage's clear effect plays, then
	/// the icon walks to the checkpoint over 0.5 seconds.
	/// </summary>
	IEnumerator moveToCheckPoint(int worldId) {
		int currentStage = mWorldList[worldId].lastStageId;
		
		// ---------------------
		// うちのアイコンとチェックポイントの演出
		
		// うちのアイコン出現
		mMyIcon.gameObject.SetActive(true);
		// トレジャーを解放
		ShowStage(currentStage);
		// アイコンを問答無用で配置
		placeIconOnStagepoint(mMyIcon, currentStage, 0);
		
		// トレジャーのクリア演出が終わるのを待つ
		yield return StartCoroutine(getStageButton(currentStage).SetClearedWithEffect());
		
		// チェックポイントへ移動する演出が終わるのを待つ
		yield return StartCoroutine(placeIconOnCheckpointWithAnimation(mMyIcon, worldId, 0, 0.5f));
	}

	/// <summary>
	/// worldId is the world being entered, so currentStage is the last stage of the previous world
	/// and currentStage + 1 is the first stage of the new one.
	/// </summary>
	IEnumerator moveToNextWorld(int worldId) {
		int currentStage = mWorldList[worldId - 1].lastStageId;

		// 橋と旗を見つける
		mMyIcon.gameObject.SetActive(true);
		// The porter belongs to the previous world's map.
		Transform porter = getPorter(worldId-1);

		// クリック属性だけ外して固定
		porter.gameObject.GetComponentInChildren<BoxCollider>().enabled = false;
		
		// トレジャーを用意
		HideStage(currentStage + 1);
		// The previous world's last stage shows as cleared while the new world's first stage
		// starts hidden and is unlocked by the flag effect below.
		ClearStage(currentStage);

		// アイコンを配置
		placeIconOnCheckpoint(mMyIcon, worldId-1, 0);
		
		// 次のワールドの境界線にカメラを向ける
		yield return StartCoroutine(CenteringStage(currentStage+1, 0.5f));
		// 旗を上げる
		yield return StartCoroutine(getStageButton(currentStage+1).SetUnlockedWithEffect());
		// 元の場所に戻してから橋を渡る
		yield return StartCoroutine(CenteringStage(currentStage, 0.5f));
		// The icon stays hidden while the porter travels, then lands on the new stage once the
		// porter arrives.
		mMyIcon.gameObject.SetActive(false);
		// ゆっくり歩けよ
		yield return new WaitForSeconds(0.25f);
		// SE
		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.WORLDRELEASE,9999,false);
		
		// 移動
		StartCoroutine( CenteringStage(currentStage+1, 0.5f) );
		// Camera centering, started on the line above and not awaited, runs alongside this 0.75
		// second porter move.
		yield return StartCoroutine(placeOnStagepointWithAnimation(porter, currentStage+1, Vector3.zero, 0.75f));
		yield return new WaitForSeconds(0.25f);

		// アイコンを着地
		placeIconOnStagepoint(mMyIcon, currentStage+1, 0);
		mMyIcon.gameObject.SetActive(true);
		
		// 橋を上げて封鎖
		yield return new WaitForSeconds(0.25f);
		
		// The porter is raised 1000 local units over one second; the tween is not awaited, so the
		// coroutine returns while it is still moving.
		Vector3 pos = porter.localPosition;
		pos.y += 1000;
		iTween.MoveTo(porter.gameObject,
		              iTween.Hash(
			"position", pos,
			"time", 1.0f,
			"isLocal", true,
			"easetype", iTween.EaseType.linear
			)
		              );
	}
	
	/// <summary>
	/// The current stage is cleared, then the next stage is unlocked while the camera centers on it
	/// over one second in parallel, then the icon walks there in 0.3 seconds.
	/// </summary>
	IEnumerator moveToNextStage(int stageId) {
		// ---------------------
		// 棒立ちしているうちのアイコンとすすめたら光るトレジャーの演出
		
		// うちのアイコン登場
		mMyIcon.gameObject.SetActive(true);
		// 次のトレジャーを隠す
		HideStage(stageId+1);
		// 現在のトレジャーを表示
		ShowStage(stageId);
		// ところでアイコンを配置
		placeIconOnStagepoint(mMyIcon, stageId, 0);
		
		// 現在のトレジャーをクリア演出
		yield return StartCoroutine(getStageButton(stageId).SetClearedWithEffect());
		
		// 次のトレジャーをカメラに合わせてスケーリング
		StartCoroutine( CenteringStage(stageId+1, 1.0f) );
		
		// 次のトレジャー解放演出
		yield return StartCoroutine(getStageButton(stageId+1).SetUnlockedWithEffect());
		
		// うちのアイコンを移動
		yield return StartCoroutine(placeIconOnStagepointWithAnimation(mMyIcon, stageId+1, 0, 0.3f));
		yield return new WaitForSeconds(0.25f);
	}
	
	
	/// <summary>
	/// Places the closed box with no sound, wait or controller lock.
	/// </summary>
	public void PutPresentBox(int stageId) {
		var boxSpawner = getStagepoint(stageId).gameObject.GetComponent<World_PresentBox>();
		boxSpawner.SpawnClosedBox();
	}
	
	/// <summary>
	/// Plays the appearance sound, spawns the closed box and holds input for 0.75 seconds.
	/// </summary>
	public IEnumerator AppearPresentBox(int stageId) {
		ControllerEnabled = false;
		notifyStartEffect();
		
		var boxSpawner = getStagepoint(stageId).gameObject.GetComponent<World_PresentBox>();
		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.STAGEAPPEARANCE,9999,false);
		boxSpawner.SpawnClosedBox();
		yield return new WaitForSeconds(0.75f);
		
		notifyEndEffect();
		ControllerEnabled = true;
	}
	
	/// <summary>
	/// Spawns the closed and then the opened box, waits two seconds for the effect, then removes
	/// the box.
	/// </summary>
	public IEnumerator OpenPresentBox(int stageId) {
		ControllerEnabled = false;
		notifyStartEffect();
		
		var boxSpawner = getStagepoint(stageId).gameObject.GetComponent<World_PresentBox>();
		boxSpawner.SpawnClosedBox();
		Singleton<gameSoundBase>.GetInstance().PlaySE(gameSoundBase.seID.STAGECLEAR,9999,false);
		boxSpawner.SpawnOpenedBox();
		yield return new WaitForSeconds(2.0f);
		boxSpawner.DestroyBox();
		
		notifyEndEffect();
		ControllerEnabled = true;
	}
	
	void notifyStartEffect() {
		// SceneWorld is looked up in the parents on every call instead of cached.
		gameObject.GetComponentInParents<SceneWorld>().StartMapEffect();
	}
	
	void notifyEndEffect() {
		gameObject.GetComponentInParents<SceneWorld>().EndMapEffect();
	}
	
	/// <summary>
	/// Returns true when a map button was handled. Returns false for buttons outside the map, for
	/// map buttons while the controller is off or the map is under control, and for map buttons
	/// with no matching tag or photo; only the last two cases log the name.
	/// </summary>
	public bool ProcessButton(EX2D_Button iButton) {
		if(iButton.transform.IsChildOf(mMap.transform)) {
			if(!ControllerEnabled || mMap.IsUnderControl) {
				return false;
			}
			else if(iButton.gameObject.tag == "StagePoint") {
				// int.Parse throws if the name is not an integer; stage point names are stage ids,
				// which getStageButton also relies on.
				int stageId = int.Parse(iButton.name);
				if(OnClickStagePoint != null) {
					OnClickStagePoint(stageId);
				}
				return true;
			}
			else if(iButton.gameObject.tag == "CheckPoint") {
				int worldNum = int.Parse(iButton.name);
				if(OnClickCheckPoint != null) {
					OnClickCheckPoint(worldNum);
				}
				return true;
			}
			else if(iButton.gameObject.GetComponent<EX2D_FacebookPhoto>() != null) {
				var layout = iButton.gameObject.GetComponentInParents<World_IconLayout>();
				// A photo outside any icon layout is consumed without raising an event.
				if(layout == null) {
					return true;
				}
				else if(layout == mExpandedIcons) {
					StartCoroutine(layout.CollapseWithAnimation());
					mExpandedIcons = null;
					if(OnClickFacebookIcon != null) {
						OnClickFacebookIcon(iButton.name);
					}
					return true;
				}
				else {
					// A group with fewer than two icons has nothing to choose between, so the
					// event fires right away; the group still expands and replaces any other
					// expanded group.
					if(iButton.gameObject.GetComponentInParents<World_IconLayout>().IconNum < 2) {
						if(OnClickFacebookIcon != null) {
							OnClickFacebookIcon(iButton.name);
						}
					}
					
					StartCoroutine(layout.ExpandWithAnimation());
					if(mExpandedIcons != null) {
						StartCoroutine(mExpandedIcons.CollapseWithAnimation());
					}
					mExpandedIcons = layout;
					return true;
				}
			}
		}
		Debug.Log(iButton.name);
		return false;
	}
	
	/// <summary>
	/// 指定のワールド番号のマップを生成する
	/// </summary>
	/// <param name="worldId">World ID</param>
	MapObject createMap(int worldId, UserModel user) {
		// Worlds up to the list's last id are opened; any later asset gets a hidden map.
		if(worldId <= mWorldList.Last.id) {
			return createOpenMap(worldId, user);
		}
		else {
			return createHiddenMap(worldId);
		}
	}
	
	/// <summary>
	/// 未解放の世界のマップを生成する
	/// </summary>
	/// <returns>Result.</returns>
	/// <param name="worldId">World ID</param>
	MapObject createHiddenMap(int worldId) {
		var asset = m_Assets[worldId - mWorldList.First.id];
		// Hidden maps get no first stage, root or camera and are built with backgrounds only.
		var builder = new MapObjectBuilder(worldId, 0, asset, null, null);
		MapObject result = null;
		using(builder) {
			builder.BuildBackgrounds(true);
			result = builder.GetResult();
			result.SetLayer(gameObject.layer);
		}
		return result;
	}
	
	/// <summary>
	/// 解放済みの世界のマップを生成する
	/// </summary>
	/// <returns>Result.</returns>
	/// <param name="worldId">World ID</param>
	MapObject createOpenMap(int worldId, UserModel user) {
		
		int firstStage = mWorldList[worldId].firstStageId;
		MapAsset asset = m_Assets[worldId-mWorldList.First.id];
		GameObject rootObject = this.gameObject;
		Camera uiCamera = mParent.GUICamera;
		
		var builder = new MapObjectBuilder(worldId, firstStage, asset, rootObject, uiCamera);
		MapObject result = null;
		using(builder) {
			builder.BuildBackgrounds(false);
			builder.BuildDecorations();
			builder.BuildRoad();
			
			int myStage = user.my.stageId;
			int myWorld = user.my.worldId;
			int firstIndex = mWorldList[worldId].firstStageId;
			int lastIndex = mWorldList[worldId].lastStageId;
			
			// State-dependent stuff
			for(int index = firstIndex; index <= lastIndex; ++index) {
				// Stage state example with the player on stage 7 of world 1 holding stages 1 to
				// 10: stages 1 to 7 are cleared with their stars, 8 is unlocked, 9 and 10 stay
				// locked.
				int star = 0;
				MapObjectBuilder.StageState state = MapObjectBuilder.StageState.LOCKED;
				if(index <= myStage) {
					state = MapObjectBuilder.StageState.CLEARED;
					star = user.GetStar(index);
				}
				// Checked after the cleared test, so the stage after the player's one is unlocked
				// only in worlds up to the player's own.
				if(worldId <= myWorld && index == myStage + 1) {
					state = MapObjectBuilder.StageState.UNLOCKED;
				}
				builder.BuildStage(index, star, state);
			}
			// The checkpoint is flagged only on the player's world, and only when the player
			// stands on that world's last stage.
			builder.BuildCheckpoint(worldId == myWorld && myStage == mWorldList[myWorld].lastStageId);
			
			result = builder.GetResult();
			result.SetLayer(gameObject.layer);
			
			// Runs after GetResult because stage points exist only in the built map.
			for(int index = firstIndex; index <= lastIndex; ++index) {
				Transform[] icons = mFriendIcons[index];
				if(icons != null && icons.Length > 0) {
					var iconHolder = result.GetStagepoint(index).gameObject.GetComponent<World_IconLayout>();
					for(int i = 0, sz = icons.Length; i < sz; ++i) {
						// Friends start at depth 1; the player's icon is placed at depth 0 by the
						// placement helpers.
						iconHolder.Add(i + 1, icons[i]);
						icons[i].localScale = Vector3.one;
						icons[i].gameObject.SetActive(true); // Only activates here!
					}
					// Collapses
					iconHolder.Collapse();
				}
			}
		}
		return result;
	}
	
	public void ShowIconOnStage(int stageId) {
		// Guards calls made before Init has created the icon.
		if(mMyIcon == null) {
			return;
		}
		
		mMyIcon.gameObject.SetActive(true);
		placeIconOnStagepoint(mMyIcon, stageId, 0);
	}
	
	public void ShowIconOnCheckpoint(int worldId) {
		if(mMyIcon == null) {
			return;
		}
		
		mMyIcon.gameObject.SetActive(true);
		placeIconOnCheckpoint(mMyIcon, worldId, 0);
	}
	
	void createMyIcon() {
		// A uid that does not parse as a number, such as "empty", gets no photo in createIcon.
		string uid = "empty";
		if(API_UserConnectFacebook.IsConnected) {
			uid = ModelCacheHelper.GetUser().facebookUser.facebookAccount;
		}
		mMyIcon = createIcon(uid, true);
		mMyIcon.gameObject.SetActive(false);
	}
	
	void createFriendIcons() {
		// Without synced friend ids no friend icons are made and stage points get none.
		if(!API_FriendSetFacebookIds.IsSynced) {
			return;
		}
		FacebookUserListModel friends = ModelCacheHelper.GetFacebookUsers();
		foreach(FacebookUserModel friend in friends) {
			// 最初のステージ−１に表示する場合があるので
			// ０にアクセスしないように最小値を入れて調整する
			int stageId = Mathf.Max(1, friend.stageId);
			// Friends on stages that mWorldList.Contains rejects get no icon.
			if(!mWorldList.Contains(stageId)) {
				continue;
			}
			Transform icon = createIcon(friend.facebookAccount, false);
			icon.gameObject.SetActive(false);
			mFriendIcons.Add(stageId, icon);
		}
	}
	
	Transform createIcon(string uid, bool me) {
		GameObject prefab = me ? m_IconMePrefab : m_IconFriendPrefab;
		var result = Instantiate(prefab) as GameObject;
		// The name carries the uid so ProcessButton can pass it on through OnClickFacebookIcon.
		result.name = uid;
		result.SetLayerRecursively(gameObject.layer);
		EX2D_Button btn = result.GetComponent<EX2D_Button>();
		if(btn != null) {
			btn.CallBackClass = mParent;
		}
		
		long facebookId;
		// Only numeric ids load a photo.
		if(long.TryParse(uid, out facebookId)) {
			var pic = result.GetComponent<EX2D_FacebookPhoto>();
			pic.Refresh(uid);
		}
		
		return result.transform;
	}
	
	void placeIconOnStagepoint(Transform icon, int stageId, int depth) {
		// Adding to the stage point's layout and collapsing lays the icon out at once.
		World_IconLayout holder = getStagepoint(stageId).gameObject.GetComponent<World_IconLayout>();
		holder.Add(depth, icon);
		icon.localScale = Vector3.one;
		holder.Collapse();
	}
	
	IEnumerator placeIconOnStagepointWithAnimation(Transform icon, int stageId, int depth, float time) {
		World_IconLayout holder = getStagepoint(stageId).gameObject.GetComponent<World_IconLayout>();
		holder.Add(depth, icon);
		icon.localScale = Vector3.one;
		// The target is read after Add, so it is the icon's slot in the layout; Collapse runs only
		// after the move finishes.
		Vector3 targetPos = holder.GetWorldPositionFor(depth);
		yield return StartCoroutine(placeWithAnimation(icon, targetPos, Vector3.zero, time));
		holder.Collapse();
	}
	
	void placeIconOnCheckpoint(Transform icon, int worldId, int depth) {
		World_IconLayout holder = getCheckpoint(worldId).gameObject.GetComponent<World_IconLayout>();
		holder.Add(depth, icon);
		icon.localScale = Vector3.one;
		holder.Collapse();
	}
	
	/// <summary>
	/// Same steps as the stage point version, using the world's checkpoint layout.
	/// </summary>
	IEnumerator placeIconOnCheckpointWithAnimation(Transform icon, int worldId, int depth, float time) {
		World_IconLayout holder = getCheckpoint(worldId).gameObject.GetComponent<World_IconLayout>();
		holder.Add(depth, icon);
		icon.localScale = Vector3.one;
		Vector3 targetPos = holder.GetWorldPositionFor(depth);
		yield return StartCoroutine(placeWithAnimation(icon, targetPos, Vector3.zero, time));
		holder.Collapse();
	}
	
	/// <summary>
	/// 指定の場所が中心に表示されるようにマップを移動
	/// </summary>
	/// <param name="stageId">Stage ID</param>
	public void CenteringStage(int stageId) {
		// Moves the map at once with no animation.
		mMap.SetPosition(getStagepoint(stageId).position);
	}
	
	/// <summary>
	/// 指定の場所が中心に表示されるようにマップをアニメーション付きで移動
	/// </summary>
	/// <param name="stageId">Stage ID</param>
	/// <param name="time">Time</param>
	public IEnumerator CenteringStage(int stageId, float time) {
		yield return StartCoroutine(mMap.SetPositionWithAnimation(getStagepoint(stageId).position, time));
	}
	
	/// <summary>
	/// ステージポイントに配置
	/// </summary>
	/// <param name="t">指定の Transform を</param>
	/// <param name="stageId">ステージIDの位置に</param>
	void placeOnStagepoint(Transform t, int stageId, Vector3 localOffset) {
		// Snaps the transform with no animation; used by no method in this class.
		place(t, getStagepoint(stageId).position, localOffset);
	}
	
	/// <summary>
	/// ステージポイントにアニメーション付きで配置
	/// </summary>
	/// <param name="t">指定の Transform を</param>
	/// <param name="stageId">ステージIDの位置に</param>
	/// <param name="time">アニメーションの時間</param>
	IEnumerator placeOnStagepointWithAnimation(Transform t, int stageId, Vector3 localOffset, float time) {
		yield return StartCoroutine(placeWithAnimation(t, getStagepoint(stageId).position, localOffset, time));
	}
	
	
	/// <summary>
	/// Keeps the transform's own z, converts the world point into the parent's local space when
	/// there is a parent, then adds the local offset.
	/// </summary>
	void place(Transform t, Vector3 worldPosition, Vector3 localOffset) {
		if(t == null) {
			return;
		}
		Vector3 pos = worldPosition;
		pos.z = t.position.z; // 自身の配置先行対応
		if(t.parent != null) {
			pos = t.parent.InverseTransformPoint(pos);
		}
		pos += localOffset;
		t.localPosition = pos;
	}
	
	IEnumerator placeWithAnimation(Transform t, Vector3 worldPosition, Vector3 localOffset, float time) {
		if(t == null) {
			yield break;
		}
		Vector3 pos = worldPosition;
		pos.z = t.position.z; // 自身の配置先行対応
		if(t.parent != null) {
			pos = t.parent.InverseTransformPoint(pos);
		}
		pos += localOffset;
		
		iTween.MoveTo(t.gameObject,
		              iTween.Hash(
			"position", pos,
			"time", time,
			"isLocal", true,
			"easetype", iTween.EaseType.linear
			)
		              );
		// The wait matches the tween time, so callers that yield on this resume when the move
		// ends.
		yield return new WaitForSeconds(time);
	}
	
	/// <summary>
	/// 指定のトレジャーを隠状態にする
	/// </summary>
	/// <param name="stageId">Stage ID</param>
	public void HideStage(int stageId) {
		// "Hidden" maps to the button's locked state.
		getStageButton(stageId).SetLocked();
	}
	
	/// <summary>
	/// 指定のトレジャーを通常状態にする
	/// </summary>
	/// <param name="stageId">Stage ID</param>
	public void ShowStage(int stageId) {
		getStageButton(stageId).SetUnlocked();
	}
	
	/// <summary>
	/// 指定のトレジャーを攻略済み状態にする
	/// </summary>
	/// <param name="stageId">Stage ID</param>
	public void ClearStage(int stageId) {
		getStageButton(stageId).SetCleared();
	}
	
	Transform getStagepoint(int stageId) {
		// Finds which world holds the stage, then asks that world's map for the stage point.
		int worldId = mWorldList.StageToWorld(stageId).id;
		return mMap.GetMap(worldId).GetStagepoint(stageId);
	}
	
	Transform getCheckpoint(int worldId) {
		return mMap.GetMap(worldId).Checkpoint;
	}
	
	Transform getPorter(int worldId) {
		return mMap.GetMap(worldId).Porter;
	}
	
	StageButton getStageButton(int stageId) {
		// Searches every active object tagged StagePoint by name on each call and returns null
		// when none matches.
		GameObject[] stagePoints = GameObject.FindGameObjectsWithTag("StagePoint");
		GameObject stage = stagePoints.FirstOrDefault((c)=> { return c.name == stageId.ToString(); });
		return stage != null ? stage.GetComponent<StageButton>() : null;
	}
	
	/// <summary>
	/// Forwards to the map controller, so the lock lasts as long as the map does.
	/// </summary>
	public bool ControllerEnabled {
		get {
			return mMap.ControllerEnabled;
		}
		set {
			mMap.ControllerEnabled = value;
		}
	}
}
