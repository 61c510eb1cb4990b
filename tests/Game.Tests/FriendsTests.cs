// Facebook friends through their stand-ins: connect, invite, energy requests, the message inbox, wall posts, achievements.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class FriendsTests : IDisposable
{
	/// <summary>
	/// A new class instance is made for every test, so each test takes the next uid and gets a
	/// Facebook account of its own. The unguarded increment relies on test parallelization being
	/// off for the assembly.
	/// </summary>
	static int sNextUid = 200001;
	readonly Harness game = new Harness();
	readonly string me = (sNextUid++).ToString();

	/// <summary>
	/// Field initializers run before this body in declaration order, so the Harness and its DataDir
	/// and this test's uid already exist when device() writes the settings copy.
	/// </summary>
	public FriendsTests() { device(); }

	public void Dispose() { game.Dispose(); }

	string screen() { return game.Session.Screen(); }

	GameServer.User serverUser() { return Harness.Server.UserOf(CookieManager.GetMainToken()); }

	// this test's own device: a Facebook account of its own (the server keeps accounts across tests), the friends of
	// Player/device.json, and the given app requests
	void device(params object[] requests)
	{
		// Always starts from the template next to the binaries rather than
		// DeviceSettings.FilePath, so requests from an earlier call do not carry over.
		var root = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device.json")));
		root["facebook"]["me"]["uid"] = long.Parse(me);
		root["facebook"]["appRequests"] = JArray.FromObject(requests);
		string file = Path.Combine(game.DataDir, "device.json");
		File.WriteAllText(file, root.ToString());
		// Reload must follow the variable change, or the game keeps the settings it read before.
		Environment.SetEnvironmentVariable("DEVICE_SETTINGS", file);
		DeviceSettings.Reload();
	}

	// an app request as a friend's game sends it
	static object request(string id, long sender, FacebookRequests type, int world = 0)
	{
		// JArray.FromObject keeps these property names as the JSON keys. The message comes out
		// like "REQUEST_LIFE from 100002", which the inbox assertions match.
		return new { request_id = id, sender_uid = sender, message = type + " from " + sender, data = new { type = type.ToString(), world_id = world } };
	}

	// what the game logs while act runs (the Facebook stand-in logs the requests and wall posts it sends)
	static string logged(Action act)
	{
		// The console is restored in finally even if act throws. The captured text is then written
		// to the real console so it still shows in the test output.
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(console); console.Write(log); }
		return log.ToString();
	}

	void firstLaunch()
	{
		game.Session.Tap("Btn");
		game.Session.Tap("TermsCheckBox");
		game.Session.Tap("btn_ok");
		game.Session.Wait(2);
	}

	// first launch, then connect Facebook as the world map's menus do: confirm, connect, close the result
	void connect()
	{
		firstLaunch();
		Dialog_FacebookStart.Open(() => FacebookConnectHelper.ConnectFacebook(null));
		game.Session.Wait(1);
		game.Session.Tap("Dialog_FacebookStart/Root/btn_ok");
		game.Session.Wait(2);
		Assert.Contains("Connected!", screen());
		game.Session.Tap("Dialog_FacebookResult/Root/btn_ok");
	}

	void toTitleMainAgain()
	{
		game.Session.Wait(2);
		game.Session.Tap("Btn");
		game.Session.Wait(2);
	}

	// from the title: Options, log in with Facebook, back to the title, start: the friends sync on the way to the map
	void connectFromOptionsAndStart()
	{
		game.Session.Tap("Btn_Option");
		game.Session.Tap("Toggle_Facebook");
		Assert.Contains("Connected to Facebook!", screen());
		game.Session.Tap("Alert(Clone)/Root/btn_close");
		toTitleMainAgain();
		game.Session.Tap("Btn_Start");
		game.Session.Type("close");  // the news page
		game.Session.Wait(3);
	}

	[Fact]
	public void ConnectingFromOptionsSyncsTheFriendsWhoPlayOntoTheMapAndTheRanking()
	{
		firstLaunch();
		connectFromOptionsAndStart();
		Assert.Equal(me, serverUser().FacebookAccount);
		foreach (var f in ModelCacheHelper.GetFacebookUsers())
			Assert.Contains("stages/" + f.stageId + "/" + f.facebookAccount + " (button)", screen());
		Assert.Equal(new[] { "Bea Friend", "Cal Friend", "Dee Friend" }, ModelCacheHelper.GetFacebookFriendsProfile().Select(p => p.name));
		var ranking = game.Call<StageRankingListModel>((ok, err) => API_FriendStageRanking.Connect(1, ok, err));
		Assert.Equal(new[] { "100004", "100003", "100002" }, ranking.rankings.Select(r => r.facebookAccount));

		game.Session.Tap("btn_menu");
		game.Session.Tap("Btn_Home");
		toTitleMainAgain();
		game.Session.Tap("Btn_Option");
		game.Session.Tap("Toggle_Facebook");
		Assert.Contains("Logged out of Facebook.", screen());
		Assert.Null(serverUser().FacebookAccount);
	}

	[Fact]
	public void ConnectingOnTheMapShowsTheFriendsAndTheirMessagesThere()
	{
		device(request("r1", 100002, FacebookRequests.REQUEST_LIFE));
		firstLaunch();
		game.Session.Tap("Btn_Start");
		game.Session.Wait(3);
		// The count rises from 3 to 4 once connected, with the one app request passed to device().
		Assert.Contains("badge/label_new \"3\"", screen());  // the presents
		game.Session.Tap("Btn_Request");
		game.Session.Tap("Btn_Invite");
		game.Session.Tap("Dialog_FacebookStart/Root/btn_ok");
		game.Session.Wait(2);
		Assert.Contains("stages/4/100002 (button)", screen());
		Assert.Contains("badge/label_new \"4\"", screen());
	}

	[Fact]
	public void WithNoFacebookAccountOnTheDeviceConnectingOnTheMapFailsOnceAndTheMapGoesOn()
	{
		// The constructor pointed FilePath at this test's copy in DataDir, so removing the "me"
		// property leaves the shared template untouched.
		var root = JObject.Parse(File.ReadAllText(DeviceSettings.FilePath));
		root["facebook"]["me"].Parent.Remove();
		File.WriteAllText(DeviceSettings.FilePath, root.ToString());
		DeviceSettings.Reload();
		firstLaunch();
		game.Session.Tap("Btn_Start");
		game.Session.Wait(3);
		game.Session.Tap("Btn_Request");
		game.Session.Tap("Btn_Invite");
		string log = logged(() => { game.Session.Tap("Dialog_FacebookStart/Root/btn_ok"); game.Session.Wait(2); });
		// Exactly one match: the failed login is logged once and not retried.
		Assert.Single(Regex.Matches(log, "Facebook login failed"));
		Assert.Contains("Connection Failed", screen());
		game.Session.Tap("Dialog_FacebookResult/Root/btn_ok");
		Assert.DoesNotContain("Dialog_Facebook", screen());
		Assert.Contains("World_Menu/Btn_Request \"Energy\" (button)", screen());
		Assert.False(API_UserConnectFacebook.IsConnected);
	}

	[Fact]
	public void InvitingAFriendFoundBySearchSendsTheRequestAndReservesIt()
	{
		connect();
		Singleton<MenuManager>.GetInstance().Open<Menu_Invite>(null);
		game.Session.Wait(2);
		Assert.Contains("100006/label_name \"Fay Stranger\"", screen());
		game.Session.Tap("text_search");
		game.Session.Type("eli");
		Assert.DoesNotContain("Fay Stranger", screen());
		string log = logged(() => game.Session.Tap("100005/btn_invite"));
		Assert.Contains("app request to 100005: Join me!", log);
		Assert.Contains("100005", serverUser().Invited);
		Assert.DoesNotContain("100005", screen());
	}

	[Fact]
	public void AskingAFriendForEnergySendsTheRequestAndDisablesThem()
	{
		connect();
		Singleton<MenuManager>.GetInstance().Open<Menu_RequestEnergyList>(null);
		game.Session.Wait(2);
		string log = logged(() => game.Session.Tap("100003/btn_request"));
		Assert.Contains("app request to 100003: Help Request", log);
		Assert.Contains("100003/btn_request \"Send\" (button, disabled)", screen());
		// Only the tapped friend is disabled. The others can still be asked.
		Assert.Contains("100002/btn_request \"Send\" (button)", screen());
	}

	[Fact]
	public void AskingFriendsForUnlockHelpSkipsThoseWhoHelped()
	{
		connect();
		// Friends listed as having helped start disabled, before any tap.
		Menu_RequestUnlockList.Open(1, new[] { "100002" }, null);
		game.Session.Wait(2);
		Assert.Contains("100002/btn_request \"Send\" (button, disabled)", screen());
		Assert.Contains("app request to 100003: Help Request / Help me unlock", logged(() => game.Session.Tap("100003/btn_request")));
		Assert.Contains("100003/btn_request \"Send\" (button, disabled)", screen());
	}

	List<FacebookAppRequestData> appRequests()
	{
		// The error callback is never called here. A failure shows only as Call's "no answer".
		return game.Call<List<FacebookAppRequestData>>((ok, err) => Singleton<FacebookService>.GetInstance().GetAppRequests((l, result) => ok(l)));
	}

	[Fact]
	public void TheInboxSendsEnergyToAFriendWhoAsked()
	{
		device(request("r1", 100002, FacebookRequests.REQUEST_LIFE), request("r2", 100004, FacebookRequests.SEND_LIFE));
		connect();
		IEnumerable<FacebookAppRequestData> left = null;
		Menu_Message.Open(appRequests(), l => left = l);
		game.Session.Wait(2);
		Assert.Contains("r1/label_message \"REQUEST_LIFE from 100002\"", screen());
		string log = logged(() => game.Session.Tap("r1/btn_submit"));
		Assert.Contains("app request to 100002: Energy Gift", log);
		Assert.DoesNotContain("r1", screen());
		// The answered request is gone from the device's list, and the other one is kept.
		Assert.Equal(new[] { "r2" }, appRequests().Select(r => r.request_id));
		game.Session.Tap("Menu_Message/btn_close");
		Assert.Equal(new[] { "r2" }, left.Select(r => r.request_id));
	}

	[Fact]
	public void EachKindOfMessageDoesItsAction()
	{
		device(request("r1", 100002, FacebookRequests.SEND_LIFE), request("r2", 100003, FacebookRequests.REQUEST_UNLOCK, 1),
			request("r3", 100004, FacebookRequests.SEND_UNLOCK, 1), request("r4", 100002, FacebookRequests.INVITE));
		connect();
		var user = ModelCacheHelper.GetUser();
		game.Call<StagePlayModel>((ok, err) => API_StagePlay.Connect(1, user.equipments[0].id, ok, err));
		// Hart is read after the stage play call, so the +1 checked below comes from the SEND_LIFE
		// message alone.
		int energy = Singleton<EnergyManager>.GetInstance().Hart;
		bool closed = false;
		// Nothing taps close here. closed turning true shows the inbox closed itself once the last
		// message was answered.
		Menu_Message.Open(appRequests(), l => closed = true);
		game.Session.Wait(2);

		game.Session.Tap("r1/btn_submit");
		Assert.Equal(energy + 1, Singleton<EnergyManager>.GetInstance().Hart);
		Assert.Contains("app request to 100003: Unlock Help", logged(() => game.Session.Tap("r2/btn_submit")));
		game.Session.Tap("r3/btn_submit");
		var unlock = game.Call<WorldUnlockInfoModel>((ok, err) => API_WorldUnlockInfo.Connect(1, ok, err));
		Assert.Equal(new[] { "100004" }, unlock.unlockFacebookAccounts);
		// An INVITE message is answered with no app request sent back.
		Assert.DoesNotContain("app request to", logged(() => game.Session.Tap("r4/btn_submit")));
		Assert.True(closed);
		Assert.Empty(appRequests());
	}

	[Fact]
	public void WallPostsAreConfirmedThenPostedOrCancelled()
	{
		connect();
		bool? posted = null;
		FacebookPostToWallHelper.ConfirmPostRank1(2, ok => { if (ok) FacebookPostToWallHelper.PostRank1(2, p => posted = p); });
		game.Session.Wait(1);
		// The first "yes" confirms. The second answers the dialog showing the post text, and only
		// that one logs the post.
		game.Session.Type("yes");
		Assert.Contains("I'm No.1 among my friends on Stage 2!", screen());
		Assert.Contains("wall post posted", logged(() => game.Session.Type("yes")));
		Assert.True(posted);

		FacebookPostToWallHelper.ConfirmPostWorldClear(1, ok => { if (ok) FacebookPostToWallHelper.PostWorldClear(1, p => posted = p); });
		game.Session.Wait(1);
		game.Session.Type("yes");
		// posted is still true from the first post, so the false below proves the cancel reached
		// the callback.
		game.Session.Type("no");
		Assert.False(posted);
	}

	[Fact]
	public void FriendAchievementsUnlockOnGooglePlayAndAreUploaded()
	{
		firstLaunch();
		game.Session.Tap("GooglePlay/Btn_Achievement");
		Assert.True(Singleton<GooglePlusService>.GetInstance().IsSignedIn());
		connectFromOptionsAndStart();
		Assert.Contains(301, serverUser().Uploaded);
		Assert.Contains("301", PlayerPrefs.GetString("GooglePlayAchievements"));
	}

	[Fact]
	public void DisconnectingClearsTheCachedFacebookProfile()
	{
		connect();
		Assert.True(PlayerPrefs.HasKey("FacebookMyProfile") && API_FriendSetFacebookIds.IsSynced);
		FacebookConnectHelper.LogoutFacebook(null);
		game.Session.Wait(2);
		Assert.Null(ModelCacheHelper.LoadFacebookMyProfile());
		Assert.False(API_FriendSetFacebookIds.IsSynced);
		Assert.False(PlayerPrefs.HasKey("FacebookMyProfile"));
		// Same data folder, so this checks that the disconnection survives a relaunch.
		game.Restart();
		Assert.False(API_UserConnectFacebook.IsConnected);
	}
}
