// Start and title: the Title scene, the terms on first launch, the saved cookie on the next, sound, and the GUI rules.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// xUnit builds a new instance for each test, so every test gets its own Harness from this field
/// and Dispose tears it down. Harness.Server is static and outlives the instance, so server counts
/// are read against a baseline rather than taken as absolute.
/// </summary>
public class TitleTests : IDisposable
{
	readonly Harness game = new Harness();

	public void Dispose() { game.Dispose(); }

	string screen() { return game.Session.Screen(); }

	/// <summary>
	/// The order matters: OK without the ticked checkbox leaves the terms dialog open (see the test
	/// below). The two-second wait lets the account creation land before callers check the server
	/// or the screen.
	/// </summary>
	void firstLaunch()
	{
		game.Session.Tap("Btn");
		game.Session.Tap("TermsCheckBox");
		game.Session.Tap("btn_ok");
		game.Session.Wait(2);
	}

	[Fact]
	public void StartShowsTheTitleWithItsMusic()
	{
		Assert.Contains("Title_Init/Btn", screen());
		Assert.Equal((int)gameSoundBase.bgmID.TITLE, Singleton<gameSoundBase>.GetInstance().getNowBGMID());
		Assert.NotNull(GameObject.FindWithTag("Common"));
	}

	[Fact]
	public void MusicIsOffWhenTheBgmToggleIsOff()
	{
		// The flag is set before Restart so the new launch reads it; the running title music was
		// already started under the old value.
		SaveData.SystemSaveData.BGEnabled = false;
		game.Restart();
		// Music objects are named "BGM" plus the numeric id, so null means no object was made for
		// the title track at all.
		Assert.Null(GameObject.Find("BGM" + (int)gameSoundBase.bgmID.TITLE));
	}

	[Fact]
	public void MusicStoppedWhilePausedStartsAgainWhenAskedFor()
	{
		var sound = Singleton<gameSoundBase>.GetInstance();
		// Stop is called while paused, and Play must still start the track. Unity's Object.Destroy
		// only takes effect after the current frame, so without the step Find could return the
		// stopped object.
		sound.PauseBGM(true);
		sound.StopBGM();
		sound.PlayBGM(gameSoundBase.bgmID.TITLE);
		Host.Step();   // the stopped one is gone
		Assert.True(GameObject.Find("BGM" + (int)gameSoundBase.bgmID.TITLE).audio.isPlaying);
	}

	[Fact]
	public void FirstLaunchCreatesTheAccountOnlyOnceTheTermsAreAgreed()
	{
		// Baseline, because the static server keeps users from earlier tests.
		int users = Harness.Server.Users.Count;
		game.Session.Tap("Btn");
		// OK with the box unticked must leave the terms dialog up and create no user.
		game.Session.Tap("btn_ok");
		Assert.Contains("Dialog_Terms", screen());
		Assert.Equal(users, Harness.Server.Users.Count);

		game.Session.Tap("TermsCheckBox");
		game.Session.Tap("btn_ok");
		game.Session.Wait(2);
		Assert.Equal(users + 1, Harness.Server.Users.Count);
		Assert.Contains("Title_Main/Btn_Start", screen());
		Assert.DoesNotContain("Btn_Announce", screen());
	}

	[Fact]
	public void StartTracksTheLaunchAndANewAccountRegistersForPushes()
	{
		firstLaunch();
		// The log is shared with the server's thread, so it is read under Server.Sync. The
		// launchapp line must end with this device's tracking uuid.
		lock (Harness.Server.Sync) Assert.Contains(Harness.Server.Log, l => l.StartsWith("launchapp") && l.EndsWith("uuid=" + Native.GetTrackingUUID()));
		Assert.Equal("push-" + Native.GetUniqueDeviceId(), Harness.Server.UserOf(CookieManager.GetMainToken()).DeviceToken);
	}

	[Fact]
	public void WithoutTheLocalesLogoTheHelicopterWaitsForTheTitleAndThenRises()
	{
		// Swaps the scene's TitleEnvironment for a fresh copy of the prefab. The logo field is
		// cleared right after Instantiate, before the copy's first frame runs, so the copy starts
		// without it.
		UnityEngine.Object.Destroy(Singleton<TitleEnvironment>.Instance.gameObject);
		var env = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Title/TitleEnvironment"))).GetComponent<TitleEnvironment>();
		env.prefabtitleLogoEnglish = null;
		game.Session.Wait(1);
		// While waiting, the helicopter sits directly under the environment and is inactive. Once
		// the title is through, it is found under "Heli" and is active.
		Assert.False(env.transform.Find("Helicopter(Clone)").gameObject.activeSelf);
		firstLaunch();
		Assert.True(env.transform.Find("Heli/Helicopter(Clone)").gameObject.activeSelf);
	}

	[Fact]
	public void ReturningLaunchLogsInWithTheSavedCookie()
	{
		firstLaunch();
		int id = ModelCacheHelper.GetUser().my.id;
		game.Restart();
		game.Session.Tap("Btn");
		game.Session.Wait(2);
		Assert.DoesNotContain("Dialog_Terms", screen());
		Assert.Contains("Title_Main/Btn_Start", screen());
		Assert.Equal(id, ModelCacheHelper.GetUser().my.id);
	}

	[Fact]
	public void ADialogTakesTheControlsAndTheBackKeyAndGivesThemBack()
	{
		firstLaunch();
		var main = GameObject.Find("Title_Main").GetComponent<Title_Main>();
		// The dialog must disable the title controls while it is open. The first Back goes to the
		// dialog: it runs the close callback, raises no host prompt, and hands the controls back.
		// Only the second Back, with no dialog left, reaches the host and raises one prompt.
		Assert.True(main.ControllerEnabled);
		bool closed = false;
		Dialog_RecommendUpdate.Open(null, () => closed = true);
		game.Session.Wait(1);
		Assert.False(main.ControllerEnabled);

		game.Session.Back();
		Assert.True(closed);
		Assert.Empty(Host.Prompts);
		Assert.DoesNotContain("Dialog_RecommendUpdate", screen());
		Assert.True(main.ControllerEnabled);

		game.Session.Back();
		Assert.Single(Host.Prompts);
	}

	[Fact]
	public void AFadeOutAskedAsAFadeInEndsFollowsItAfterItsWait()
	{
		var fade = Singleton<CommonFade>.Instance;
		// The fade-out is issued from the fade-in's callback with a 2-second value. At two seconds
		// ConnectingAnimation is still on screen, and by four it has gone.
		fade.FadeIn(() => fade.FadeOut(null, 2f), 1f);
		game.Session.Wait(2);
		Assert.Contains("ConnectingAnimation", screen());
		game.Session.Wait(2);
		Assert.DoesNotContain("ConnectingAnimation", screen());
	}
}
