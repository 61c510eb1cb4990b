// Missions (World_Menu → Menu_MissionList → Menu_MissionInfo → SceneGame → Menu_MissionClear / Menu_MissionFail)
// and the tutorial (SceneTutorial → TutorialManager: comics, tutorial stages and map, title; World_Menu → item comic).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// Each test gets a new Harness from this field, so it starts with a new data folder and a new game
/// session, and Dispose deletes that folder; the assembly turns test parallelization off, so the
/// one shared server sees one test at a time.
/// </summary>
public class MissionTutorialTests : IDisposable
{
	readonly Harness game = new Harness();

	public void Dispose() { game.Dispose(); }

	string screen() { return game.Session.Screen(); }

	void tap(string name) { Assert.True(game.Session.Tap(name), name); }

	/// <summary>
	/// Looks up the server's record for whichever account the client's main token belongs to right
	/// now, so it follows any change of login and is read again on each use.
	/// </summary>
	GameServer.User user { get { return Harness.Server.UserOf(CookieManager.GetMainToken()); } }

	/// <summary>
	/// Goes through the title's first-run steps by tap (start, accept the terms, confirm), then
	/// waits two seconds before the next tap.
	/// </summary>
	void newUser() { tap("Btn"); tap("TermsCheckBox"); tap("btn_ok"); game.Session.Wait(2); }

	/// <summary>
	/// Continues from the first run with the title menu's start button and allows three seconds for
	/// the world map to come up.
	/// </summary>
	void toWorld() { newUser(); tap("Btn_Start"); game.Session.Wait(3); }

	// from the world map's menu to the info of a mission, started with the standard suit
	void startMission(string cell)
	{
		tap("btn_menu"); tap("btn_mission");
		game.Session.Wait(2);
		tap(cell);
		game.Session.Wait(2);
		tap("btn_start");
		game.Session.Wait(3);
	}

	[Fact]
	public void AMissionIsChosenPlayedAndClearedForItsReward()
	{
		toWorld();
		tap("btn_menu"); tap("btn_mission");
		game.Session.Wait(2);
		Assert.Contains("event_1/label_name \"Laser Festival\"", screen());
		Assert.Contains("mission_2/label_name \"Sharpshooter\"", screen());
		tap("mission_1");
		game.Session.Wait(2);
		Assert.Contains("Menu_MissionInfo/label_condition \"Clear within 60 sec.\"", screen());
		// The suit arrows are checked on the second suit, then turned back so the mission starts
		// with the first one.
		tap("nextSuits");
		Assert.Contains("label_suit_name \"H-Ray Suit\"", screen());
		tap("prevSuits");
		tap("btn_start");
		game.Session.Wait(3);
		// A wait follows each shot so the next room or the clear screen is up before the next tap.
		tap("ShotButton");
		game.Session.Wait(3);
		tap("ShotButton");
		game.Session.Wait(5);
		Assert.Contains("Menu_MissionClear/label_reward \"You got Gems x30!\"", screen());
		// The 100 money a new user starts with, as the failed-mission test shows, plus the 30 gems
		// of the reward gives 130.
		Assert.Equal(130, ModelCacheHelper.GetUser().my.money);
		tap("btn_world");
		game.Session.Wait(4);
		Assert.Contains("World_Menu/btn_menu", screen());
	}

	[Fact]
	public void AFailedMissionLeadsBackToTheMissionList()
	{
		toWorld();
		startMission("mission_1");
		// Sixty-two seconds outlasts the 60-second clear condition shown in the mission info by
		// two.
		game.Session.Wait(62);
		tap("btn_cancel");   // no continue
		game.Session.Wait(2);
		Assert.Contains("Menu_MissionFail/title \"Mission Failed\"", screen());
		tap("btn_mission");
		game.Session.Wait(2);
		Assert.Contains("Menu_MissionList/List/Content/parent/mission_1", screen());
		// A failure gives no reward, so money stays at the starting 100.
		Assert.Equal(100, ModelCacheHelper.GetUser().my.money);
	}

	[Fact]
	public void ASuitWonInAnEventMissionIsAddedAndChosen()
	{
		newUser();
		// The server runs beside the test thread, so its user record is changed only under
		// Server.Sync; EventClears is keyed by event id, here 1.
		lock (Harness.Server.Sync) user.EventClears[1] = 2;   // the third clear of the event: the Trace Suit
		// Play must come before clear for the same event and mission ids; Call runs frames until a
		// callback fires and rethrows an error code as ApiException.
		game.Call<EventMissionPlayModel>((ok, err) => API_EventMissionPlay.Connect(1, 1, ok, err));
		game.Call<EventMissionClearModel>((ok, err) => API_EventMissionClear.Connect(1, new[] { 0, 1 }, ok, err));
		// Suit id 6 must reach both the cached user's equipment and the suit selection's last
		// choice.
		Assert.Contains(ModelCacheHelper.GetUser().equipments, e => e.id == 6);
		Assert.Equal(6, UI_SuitsSelect.LastEquipment);
	}

	[Fact]
	public void AnEventMissionClearDeletesTheEventShotLogAndKeepsTheMissionOne()
	{
		newUser();
		game.Call<EventMissionPlayModel>((ok, err) => API_EventMissionPlay.Connect(1, 1, ok, err));
		// Both logs are written before the clear; the clear must delete only the event log, and
		// the mission log's 0,1 still reads back as "1".
		API_MissionPlay.SaveShotCount(new[] { 0, 1 });
		API_EventMissionPlay.SaveShotCount(new[] { 0, 2 });
		game.Call<EventMissionClearModel>((ok, err) => API_EventMissionClear.Connect(1, new[] { 2 }, ok, err));
		Assert.Equal("", API_EventMissionPlay.GetShotCount());
		Assert.Equal("1", API_MissionPlay.GetShotCount());
	}

	/// <summary>
	/// Sets the event's clear count on the server, then asks for a new mission list, so the wrapper
	/// is built from the server's answer with that count; eventMissions[0] is the first event
	/// mission in it.
	/// </summary>
	MissionModelWrapper eventMission(int clears)
	{
		lock (Harness.Server.Sync) user.EventClears[1] = clears;
		return new MissionModelWrapper(game.Call<MissionListModel>((ok, err) => API_MissionList.Connect(ok, err)).eventMissions[0]);
	}

	[Fact]
	public void TheEventMissionOffersTheRewardOfItsNextClear()
	{
		newUser();
		Assert.Equal("Gems", eventMission(3).rewardName);   // past the last reward: the default one
		// With 2 clears on the server the coming clear is the third, so the clear menu counts 3
		// and offers the suit that the event's third clear gives.
		Menu_MissionClear.Open(eventMission(2));
		game.Session.Wait(1);
		Assert.Contains("label_clear \"Cleared 3 times!\"", screen());
		Assert.Contains("label_reward \"New suit: Trace Suit!\"", screen());
	}

	[Fact]
	public void ANewPlayerWalksTheTutorialFromTheMapThroughItsStagesAndTheTitleToTheItemComic()
	{
		// Resets the step that the Harness constructor saved as TutorialEnd, so the game treats
		// this device as new.
		TutorialSaveData.InitTutorialStep();
		newUser();
		tap("Btn_Start");
		tap("1");   // the world map takes no input before it takes a new player into the Tutorial scene
		Assert.DoesNotContain("Menu_StageInfo", screen());
		game.Session.Wait(3);
		Assert.Contains("Comic_Opening/NextButton", screen());
		// Four taps page through the opening comic to its end.
		for (int i = 0; i < 4; i++) tap("NextButton");
		game.Session.Wait(2);
		Assert.Contains("TutorialDummyGame/Label \"Dummy Stage01\"", screen());
		// Tapping the dummy game finishes the first tutorial stage at once; after it the saved
		// step must be FirstWorldMap.
		tap("TutorialDummyGame");
		game.Session.Wait(4);
		Assert.Equal(Tutorial.TutorialStep.FirstWorldMap, TutorialSaveData.TutorialData);
		Assert.Contains("Target:2/CrystalRed \"open\"", screen());
		tap("Target:2");
		game.Session.Wait(2);
		Assert.Contains("Menu_StageInfo/TitleBar/TitleBar(Clone)/label \"Stage 2\"", screen());
		tap("btn_start");
		game.Session.Wait(2);
		Assert.Contains("\"Dummy Stage02\"", screen());
		tap("TutorialDummyGame");
		game.Session.Wait(3);
		Assert.Contains("Dialog_GetSuits/Root/label_name \"H-Ray Suit\"", screen());   // the present of stage 2
		tap("btn_ok");
		game.Session.Wait(3);
		Assert.Contains("Target:3/CrystalRed \"open\"", screen());
		tap("Target:3");
		game.Session.Wait(2);
		tap("nextSuits");   // the arrow: shown once, the suit stays
		Assert.DoesNotContain("nextSuits \">\" (button)", screen());
		tap("btn_start");
		game.Session.Wait(2);
		Assert.Contains("\"Dummy Stage03\"", screen());
		tap("TutorialDummyGame");
		game.Session.Wait(4);
		// Clearing the third stage saves OnTitle and brings the title back.
		Assert.Equal(Tutorial.TutorialStep.OnTitle, TutorialSaveData.TutorialData);

		// back on the title; the next visit to the map shows the item comic and ends the tutorial
		tap("Btn");
		game.Session.Wait(2);
		tap("Btn_Start");
		game.Session.Type("close");   // the news page shown to a returning player
		game.Session.Wait(3);
		Assert.Equal(Tutorial.TutorialStep.ItemDispComic, TutorialSaveData.TutorialData);
		Assert.Contains("Comic_ItemTutorial/NextButton", screen());
	}

	[Fact]
	public void AQuitDuringTheItemComicShowsItAgainOnTheNextLaunchUpToTheEnd()
	{
		// TutorialSave refuses an earlier step, as StorageTests checks, and the Harness left
		// TutorialEnd saved, so the reset must come before OnTitle can be saved.
		TutorialSaveData.InitTutorialStep();
		TutorialSaveData.TutorialSave(Tutorial.TutorialStep.OnTitle);   // the tutorial stages walked
		toWorld();
		Assert.Contains("Comic_ItemTutorial/NextButton", screen());
		// Restart runs the game again on the same data folder with the comic never paged through,
		// as a quit would leave it.
		game.Restart();
		tap("Btn");
		game.Session.Wait(2);
		tap("Btn_Start");
		game.Session.Type("close");   // the news page shown to a returning player
		game.Session.Wait(3);
		// The item comic has three pages; leaving the last one saves TutorialEnd.
		for (int i = 0; i < 3; i++) tap("Comic_ItemTutorial/NextButton");
		Assert.Equal(Tutorial.TutorialStep.TutorialEnd, TutorialSaveData.TutorialData);
		Assert.DoesNotContain("Comic_", screen());
	}

	[Fact]
	public void TutorialStarsFollowTheScore()
	{
		TutorialManager.CreateTutorialManager();
		// Stage 0's thresholds are checked on both sides: 30000 gives 3 stars and 29999 gives 2,
		// while 15000 gives 2 and 14999 gives 1.
		var stars = new[] { 30000, 29999, 15000, 14999 }.Select(score => TutorialManager.Instance.GetStarNum(0, score));
		Assert.Equal(new[] { 3, 2, 2, 1 }, stars);
	}

	[Fact]
	public void AManagerResumesAtTheSavedStepAndNeverRunsPastTheEnd()
	{
		TutorialSaveData.TutorialSave(Tutorial.TutorialStep.TutorialEnd);
		TutorialManager.CreateTutorialManager();
		Assert.Equal(Tutorial.TutorialStep.TutorialEnd, TutorialManager.Instance.NowTutorialStepID);
		// A next step on a manager already at TutorialEnd must leave both its own step and the
		// saved one there and open no comic.
		TutorialManager.Instance.TutorialNextStep();
		game.Session.Wait(1);
		Assert.Equal(Tutorial.TutorialStep.TutorialEnd, TutorialSaveData.TutorialData);
		Assert.DoesNotContain("Comic_", screen());
	}
}
