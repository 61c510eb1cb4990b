// The world map: SceneWorld, World_Main and the map scene, World_Menu, energy, unlocks, presents, status and stage info.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// Same per-test Harness as the title tests. Server state lives in the static Harness.Server, which
/// outlives each instance.
/// </summary>
public class WorldTests : IDisposable
{
	readonly Harness game = new Harness();

	public void Dispose() { game.Dispose(); }

	string screen() { return game.Session.Screen(); }

	/// <summary>
	/// Asserts that Tap found its target, with the name as the failure message, so a missing button
	/// fails here instead of at a later assert.
	/// </summary>
	void tap(string name) { Assert.True(game.Session.Tap(name), name); }

	/// <summary>
	/// Looks up the server's record for the client's current main token on every read, so it
	/// reflects changes made since. Writers hold Server.Sync.
	/// </summary>
	GameServer.User user { get { return Harness.Server.UserOf(CookieManager.GetMainToken()); } }

	// a new player whose server state is then set (and fetched), on the world map after Start on the title
	void toWorld(Action<GameServer.User> set = null)
	{
		// The same terms sequence as a first launch, so each call makes a new account.
		tap("Btn"); tap("TermsCheckBox"); tap("btn_ok");
		game.Session.Wait(2);
		if (set != null)
		{
			// The change is made under the server lock, then UserRefresh pulls it into the client
			// before Btn_Start. Without the refresh, the map would be built from the state at
			// account creation.
			lock (Harness.Server.Sync) set(user);
			game.Call<UserModel>((ok, err) => API_UserRefresh.Connect(ok, err));
		}
		tap("Btn_Start");
		game.Session.Wait(3);
	}

	// the server's state changed, then the map loaded again after a fade, as a finished stage loads it
	void reload(Action<GameServer.User> set, Action<UserModel> load = null)
	{
		lock (Harness.Server.Sync) set(user);
		// game.Call runs the API with its ok/err callbacks and returns the model, which the
		// optional load action receives.
		var me = game.Call<UserModel>((ok, err) => API_UserRefresh.Connect(ok, err));
		// A zero-wait fade-in whose callback either runs the caller's load with the fresh model or
		// does a plain CleanLoad, as a finished stage would.
		Singleton<CommonFade>.Instance.FadeIn(() => { if (load != null) load(me); else SceneWorld.CleanLoad(); }, 0f);
		game.Session.Wait(3);
	}

	// cleared stages with their stars; the worlds up to world are unlocked
	static Action<GameServer.User> cleared(int world, params int[] stars)
	{
		// Stars are indexed by stage id from 1. For example, cleared(1, 3, 2, 1) sets Stars[1]=3,
		// Stars[2]=2 and Stars[3]=1, with StageId 3 and WorldId 1. With no star arguments, StageId
		// becomes 0.
		return u => {
			for (int i = 0; i < stars.Length; i++) u.Stars[i + 1] = stars[i];
			u.StageId = stars.Length;
			u.WorldId = world;
		};
	}

	static StageButton node(int stageId)
	{
		// Nodes are named by stage id. First throws if no StagePoint has that name.
		return GameObject.FindGameObjectsWithTag("StagePoint").First(g => g.name == stageId.ToString()).GetComponent<StageButton>();
	}

	static string state(int stageId)
	{
		var n = node(stageId).transform;
		// A disabled collider means locked; otherwise an active CrystalBlue means cleared, and
		// anything else is open.
		if (!n.GetComponent<BoxCollider>().enabled) return "locked";
		return n.Find("CrystalBlue").gameObject.activeSelf ? "cleared" : "open";
	}

	static int stars(int stageId)
	{
		var n = node(stageId).transform;
		// Counts the enabled star sprites under Stars, or 0 when the Stars group is hidden.
		return n.Find("Stars").gameObject.activeSelf ? n.Find("Stars").Cast<Transform>().Count(s => s.GetComponent<exSprite>().enabled) : 0;
	}

	[Fact]
	public void TheMapShowsTheServersWorldsAndIsDragged()
	{
		toWorld();
		Assert.Equal(9, GameObject.FindGameObjectsWithTag("StagePoint").Length);
		Assert.Equal("open", state(1));
		// Range(2, 8) covers stages 2 through 9, so only stage 1 is open.
		Assert.All(Enumerable.Range(2, 8), id => Assert.Equal("locked", state(id)));
		Assert.Contains("stages/1/empty (button)", screen());  // my icon on the next stage
		var front = GameObject.Find("MapFront").transform;
		float x = front.localPosition.x;
		// A 300-unit swipe to the left must move the map more than 100 units.
		game.Session.Swipe("DragArea", -300, 0);
		Assert.True(front.localPosition.x < x - 100);
	}

	[Fact]
	public void WithNoPinchComponentTheMapIsStillHeldInItsRange()
	{
		toWorld();
		var controller = GameObject.Find("Map").GetComponent<World_MapController>();
		// Reflection nulls the private pinch field. A 600-unit swipe right must then still be
		// held, moving the map less than 100 units.
		typeof(World_MapController).GetField("m_MapScale", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, null);   // left unassigned
		var front = GameObject.Find("MapFront").transform;
		float x = front.localPosition.x;
		game.Session.Swipe("DragArea", 600, 0);
		Assert.True(front.localPosition.x < x + 100);   // held at the edge of its range
	}

	[Fact]
	public void StageNodesFollowTheClearedStagesTheirStarsAndTheUnlockedWorlds()
	{
		toWorld(cleared(1, 3, 2, 1));
		// Stage 4 stays locked even though stage 3 is cleared, because only world 1 is unlocked.
		// After the reload with world 2 and stage 4 cleared, stage 5 is open and stages 6 and 7
		// stay locked.
		Assert.Equal(new[] { "cleared", "cleared", "cleared", "locked" }, new[] { 1, 2, 3, 4 }.Select(state));
		Assert.Equal(new[] { 3, 2, 1 }, new[] { 1, 2, 3 }.Select(stars));
		Assert.Contains("buttons/1 \"Unlock\" (button)", screen());  // world 1's checkpoint, with my icon
		reload(cleared(2, 3, 3, 3, 1));
		Assert.Equal(new[] { "cleared", "open", "locked", "locked" }, new[] { 4, 5, 6, 7 }.Select(state));
	}

	[Fact]
	public void AfterAClearTheBoxOpensOnANewSuitAndTheMapMovesToTheNextStage()
	{
		toWorld();
		// Clears stage 1 with 2 stars, grants suit 3, and loads with GOTO_AND_OPEN_NEXT for stage
		// 1. First throws if the refreshed model has no equipment with id 3.
		reload(u => { cleared(1, 2)(u); u.Suits.Add(3); },
			r => SceneWorld.CleanLoad(World_Main.OpenEffect.GOTO_AND_OPEN_NEXT, 1, r.equipments.First(e => e.id == 3)));
		game.Session.Wait(2);  // the box on stage 1 opens
		Assert.Contains("Dialog_GetSuits/Root/label_name \"V-Ray Suit\"", screen());
		tap("Dialog_GetSuits/Root/btn_ok");
		game.Session.Wait(4);
		Assert.Contains("stages/3/BoxClosed", screen());  // the next box appears
		Assert.Equal(new[] { "cleared", "open" }, new[] { 1, 2 }.Select(state));
		Assert.Contains("Menu_StageInfo/label_condition \"Clear within 10 shots\"", screen());  // stage 2
	}

	[Fact]
	public void TheWorldMenuTogglesSoundShowsAchievementsAndHelpAndGoesToTheTitle()
	{
		toWorld();
		Assert.Contains("badge/label_new \"3\"", screen());  // the three welcome presents
		tap("btn_menu");
		// The starting flags are saved, so the checks hold whatever the defaults are.
		bool bgm = SaveData.SystemSaveData.BGEnabled, se = SaveData.SystemSaveData.SEEnabled;
		tap("Btn_BGM");
		tap("Btn_SE");
		Assert.Equal(!bgm, SaveData.SystemSaveData.BGEnabled);
		Assert.Equal(!se, SaveData.SystemSaveData.SEEnabled);
		var music = GameObject.Find("BGM" + Singleton<gameSoundBase>.GetInstance().getNowBGMID()).audio;
		Assert.Equal(!bgm, music.isPlaying);   // the toggle reaches the music at once
		tap("Btn_BGM");
		Assert.Equal(bgm, GameObject.Find("BGM" + Singleton<gameSoundBase>.GetInstance().getNowBGMID()).audio.isPlaying);
		tap("Btn_Achievement");
		Assert.True(Singleton<GooglePlusService>.GetInstance().IsSignedIn());
		tap("Btn_Help");
		Assert.Contains("Menu_Help", screen());
		game.Session.Back();
		game.Session.Wait(1);
		Assert.DoesNotContain("Menu_Help", screen());
		tap("btn_menu");
		tap("Btn_Home");
		game.Session.Wait(2);
		Assert.Contains("Title_Init/Btn", screen());
	}

	[Fact]
	public void WithNoEnergyAStageOpensTheEnergyMenuWhichOffersARefill()
	{
		// Energy is 0 and recovery starts now. The "04:5" prefix accepts any remaining time from
		// 04:59 down to 04:50, which allows for the seconds spent loading.
		toWorld(u => { u.Action = 0; u.RecoverFrom = DateTime.Now; });
		Assert.Contains("Hart/label_hart \"0\"", screen());
		Assert.Contains("Hart/label_time \"04:5", screen());  // counting down to the next point
		// Taps stage 1's node, which is named by its id.
		tap("1");
		game.Session.Wait(1);
		Assert.DoesNotContain("Menu_StageInfo", screen());
		Assert.Contains("Menu_RequestEnergy/Btn_Buy (button)", screen());
		// In C# the "\\n" is a backslash and an n, the form the screen text uses for the label's
		// line break.
		Assert.Contains("Btn_Buy/label \"Full Energy Refill\\n$0.99\"", screen());
		tap("Btn_Buy");
		Assert.Contains("Dialog_AuthAge", screen());  // the purchase goes through PurchaseHelper
	}

	[Fact]
	public void EnergyCountsDownToTheNextPointAndStopsAtItsMaximum()
	{
		toWorld();
		var energy = EnergyManager.GetInstance();
		// The arguments are read as current, maximum, seconds left and interval, as the asserts
		// bear out. With 2 seconds left, the label reads 00:01 one second later. Three seconds on,
		// the point has been added (3 to 4) and a fresh 300-second countdown shows 04:5x. From 4
		// with 1 second left, five seconds reach the maximum of 5, with no rest and "MAX".
		energy.Reset(3, 5, 2, 300);
		game.Session.Wait(1);
		Assert.Contains("label_time \"00:01\"", screen());
		game.Session.Wait(3);
		Assert.Equal(4, energy.Hart);
		Assert.Contains("label_time \"04:5", screen());
		energy.Reset(4, 5, 1, 300);
		game.Session.Wait(5);
		Assert.True(energy.IsFull);
		Assert.Equal(5, energy.Hart);
		Assert.Equal(0f, energy.RecoverRest);
		Assert.Contains("label_time \"MAX\"", screen());
	}

	[Fact]
	public void TheCheckpointUnlocksTheNextWorldByStarsAndPastTheLastWorldSaysWait()
	{
		toWorld(cleared(1, 3, 2, 1));
		tap("buttons/1");  // the checkpoint (nearer than stage 1's node of the same name)
		game.Session.Wait(1);
		// 3 + 2 + 1 = 6 stars, all six that world 1 can give.
		Assert.Contains("Left/label_stars \"6/6\"", screen());
		Assert.Contains("Right/btn_buy/label \"$0.99\"", screen());  // by purchase, through PurchaseHelper
		tap("btn_star");
		game.Session.Wait(5);
		Assert.Equal(2, user.WorldId);
		Assert.Equal("open", state(4));

		// Stages 1 to 10 cleared with three stars each and world 3 unlocked. The world 3
		// checkpoint then only shows the wait dialog, and closing it leaves no unlock menu open.
		reload(cleared(3, 3, 3, 3, 3, 3, 3, 3, 3, 3));
		tap("buttons/3");
		game.Session.Wait(1);
		Assert.Contains("World 4 is coming soon!", screen());
		tap("Dialog_WaitForUpdate/Root/btn_ok");
		game.Session.Wait(1);
		Assert.DoesNotContain("Menu_RequestUnlock", screen());
	}

	[Fact]
	public void BelowTheNeededStarsUnlockIsDisabledAndThreeFriendsUnlockInstead()
	{
		// 2 + 2 + 1 = 5 of 6 stars, so the star unlock is disabled. Three approvers for world 1
		// let the friend unlock raise WorldId to 2 instead.
		toWorld(u => { cleared(1, 2, 2, 1)(u); u.Approvers[1] = new System.Collections.Generic.List<string> { "1", "2", "3" }; });
		tap("buttons/1");
		game.Session.Wait(1);
		Assert.Contains("Left/label_stars \"5/6\"", screen());
		Assert.Contains("Left/btn_star \"Unlock\" (button, disabled)", screen());
		tap("btn_friend_unlock");
		game.Session.Wait(5);
		Assert.Equal(2, user.WorldId);
	}

	void openStatus()
	{
		tap("btn_menu");
		tap("Btn_Status");
		game.Session.Wait(2);
	}

	[Fact]
	public void PresentsAreAcceptedFromTheStatusScreenForTheirItemsAndMoney()
	{
		toWorld();
		int money = ModelCacheHelper.GetUser().my.money, slow = ModelCacheHelper.GetUser().GetItem(ItemId.SLOW).count;
		openStatus();
		tap("btn_present");
		game.Session.Wait(2);
		// Present cells are named by id, so the trailing "/" makes each tap name the button inside
		// that cell.
		var ids = user.Presents.Select(p => p.id + "/").ToArray();  // the cells are named by present id
		tap(ids[0] + "btn_blue");
		game.Session.Wait(1);
		Assert.Contains("Cell_PresentAccepted(Clone)/label_name \"Slow Bomb\"", screen());
		tap("Dialog_PresentAccepted/Root/btn_ok");
		game.Session.Wait(2);
		Assert.DoesNotContain("Content/" + ids[0], screen());
		tap(ids[1] + "btn_blue");
		game.Session.Wait(1);
		tap("Dialog_PresentAccepted/Root/btn_ok");
		game.Session.Wait(2);
		// Taken in server order, the first present gives one Slow Bomb and the second gives 50
		// money.
		Assert.Equal(money + 50, ModelCacheHelper.GetUser().my.money);
		Assert.Equal(slow + 1, ModelCacheHelper.GetUser().GetItem(ItemId.SLOW).count);
		tap("Menu_PresentList/btn_close");
		game.Session.Wait(1);
		Assert.Contains("badge/label_new \"1\"", screen());  // the world menu's badge counts what is left
	}

	[Fact]
	public void TheStatusShowsMyStatisticsAndItemsAndSellsItems()
	{
		toWorld(cleared(1, 3, 2));
		openStatus();
		Assert.Contains("label_stage \"2\"", screen());
		Assert.Contains("label_total \"5/6\"", screen());
		// cleared(1, 3, 2) gives stage 2 and 3 + 2 = 5 of 6 stars. The item count is shown
		// zero-padded.
		Assert.Contains("btn_item(slow)/label_num \"02\"", screen());
		Assert.Contains("btn_msg \"Messages\" (button, disabled)", screen());  // no messages
		tap("btn_item(slow)");
		game.Session.Wait(1);
		Assert.Contains("Dialog_StatusShop/Root/item_name \"Slow Bomb\"", screen());
		tap("btn_Purchase");
		Assert.Contains("Dialog_AuthAge", screen());
	}

	[Fact]
	public void AFailedRefreshAfterAPaidItemEndsTheConnectingAnimation()
	{
		toWorld();
		// With a birthday stored, the purchase skips Dialog_AuthAge, which the unpaid-flow tests
		// land on, and reaches Dialog_PurchaseResult.
		game.Call<EmptyModel>((ok, err) => API_UserAgeUpdateBirthday.Connect(1990, 1, ok, err));
		openStatus();
		tap("btn_item(slow)");
		game.Session.Wait(1);
		Store.MarkNextPurchasePaid();
		tap("btn_Purchase");
		game.Session.Wait(1);
		Harness.Server.Stop();
		// The server is down while the result's OK triggers the refresh. The finally restarts it
		// on the same port even if the tap throws, so the error dialog and Dispose can still reach
		// it.
		try { tap("Dialog_PurchaseResult/Root/btn_ok"); game.Session.Wait(2); }
		finally { Harness.Server.Start(Harness.Port); }
		tap("Dialog_NetworkError/Root/btn_ok");
		game.Session.Wait(2);
		// An alpha near zero means the connecting animation has been hidden again after the error.
		Assert.True(Singleton<ConnectingAnimation>.Instance.GetComponent<exSprite>().color.a < 0.01f);
	}

	[Fact]
	public void AFriendsIconOnTheMapOpensTheirStatus()
	{
		toWorld();
		// a Facebook account of this test's own (the server keeps accounts), with the friends of Player/device.json
		var device = JObject.Parse(File.ReadAllText(DeviceSettings.FilePath));
		// Adding the user's id to 300000 gives each account its own Facebook uid. The edited copy
		// goes to DataDir and the environment variable points Reload at it, so the shared file is
		// left as it was.
		device["facebook"]["me"]["uid"] = 300000 + user.Id;
		File.WriteAllText(Path.Combine(game.DataDir, "device.json"), device.ToString());
		Environment.SetEnvironmentVariable("DEVICE_SETTINGS", Path.Combine(game.DataDir, "device.json"));
		DeviceSettings.Reload();
		FacebookConnectHelper.ConnectFacebook(null, null);
		game.Session.Wait(3);
		tap("Dialog_FacebookResult/Root/btn_ok");
		game.Session.Wait(1);
		Assert.True(API_FriendSetFacebookIds.IsSynced);
		var friend = ModelCacheHelper.GetFacebookUsers().First();
		// A friend's map icon is named by their Facebook account.
		tap(friend.facebookAccount);
		game.Session.Wait(2);
		Assert.Contains("Menu_Status/StatusView(Clone)/stage/label_stage \"" + friend.stageId + "\"", screen());
		Assert.DoesNotContain("btn_item", screen());  // a friend's status has no shop
	}

	[Fact]
	public void StartOnTheStageInfoIsAnsweredByTheServerAndLoadsTheGame()
	{
		toWorld();
		tap("1");
		game.Session.Wait(1);
		Assert.Contains("Menu_StageInfo/label_condition \"Clear within 60 sec.\"", screen());
		tap("btn_start");
		game.Session.Wait(2);
		// The server-side energy reads 4 once the start is answered.
		Assert.Equal(4, user.Action);
		Assert.NotNull(GameObject.Find("Game"));
	}

	[Fact]
	public void ASuitCostingMoreThanTheMoneyDisablesStart()
	{
		// Money 10 is enough for the default suit but below the 20 that the next suit costs.
		toWorld(u => u.Money = 10);
		tap("1");
		game.Session.Wait(1);
		Assert.Contains("btn_start \"Start\" (button)", screen());
		tap("nextSuits");  // the H-Ray suit costs 20
		Assert.Contains("btn_start \"Start\" (button, disabled)", screen());
		tap("prevSuits");
		Assert.Contains("btn_start \"Start\" (button)", screen());
	}
}
