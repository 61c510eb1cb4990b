// Title menu, web pages, network errors, options, account registration and transfer, language: played by taps.
using System;
using System.IO;
using Message;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// Tests drive the UI with Session.Execute script lines (tap, type, wait, back), each test on a new
/// Harness.
/// </summary>
public class TitleMenuTests : IDisposable
{
	readonly Harness game = new Harness();

	public void Dispose() { game.Dispose(); }

	string screen() { return game.Session.Screen(); }

	/// <summary>
	/// Looks up a message's text in the current language, so the checks hold whatever language is
	/// set.
	/// </summary>
	static string text(Common_msg id) { return Singleton<LocalizedTextManager>.GetInstance()[id]; }

	/// <summary>
	/// The screen dump shows texts in quotes with line breaks written as \n, so the text is escaped
	/// the same way before the search.
	/// </summary>
	bool shows(Common_msg id) { return screen().Contains("\"" + text(id).Replace("\n", "\\n") + "\""); }

	void run(params string[] lines)
	{
		foreach (string line in lines) game.Session.Execute(line);
	}

	void newUser() { run("tap Btn", "tap TermsCheckBox", "tap btn_ok", "wait 2"); }

	GameServer.User serverUser() { return Harness.Server.UserOf(CookieManager.GetMainToken()); }

	/// <summary>
	/// Writes a settings file that holds only the locale, points DEVICE_SETTINGS at it and reloads,
	/// then restarts so that start-up chooses the language.
	/// </summary>
	void locale(string name)
	{
		string file = Path.Combine(game.DataDir, "device-" + name + ".json");
		File.WriteAllText(file, "{\"locale\": \"" + name + "\"}");
		Environment.SetEnvironmentVariable("DEVICE_SETTINGS", file);
		DeviceSettings.Reload();
		game.Restart();
	}

	/// <summary>
	/// Goes from Options to the registration form, fills in the mail and both passwords, moves on
	/// to step 3, and picks a question and an answer; it stops before the commit so tests can check
	/// the errors or commit.
	/// </summary>
	void registerMail(string mail, string password)
	{
		run("tap Btn_Option", "wait 1", "tap Toggle_Account", "wait 1", "tap btn_goto_zennotec_regist",
			"tap Step2MailAddress", "type " + mail, "tap Step2Password1", "type " + password, "tap Step2Password2", "type " + password,
			"tap btn_goto_zennotec_regist_step2", "tap Step3Question", "tap Step3Question2", "tap Step3Answer", "type Bob");
	}

	[Fact]
	public void TitleMenuRecommendsTheUpdateShowsAchievementsAsksBeforeQuittingAndStarts()
	{
		// The flag lives on the server shared by the whole run, so finally turns it off even if
		// newUser fails.
		Harness.Server.RecommendUpdate = true;
		try { newUser(); }
		finally { Harness.Server.RecommendUpdate = false; }
		Assert.True(shows(Common_msg.RECOMMEND_UPDATE_BODY));
		run("tap btn_no", "tap Btn_Achievement");
		Assert.True(Singleton<GooglePlusService>.GetInstance().IsSignedIn());
		// Back on the title asks whether to quit; typing no answers the prompt, and start then
		// leaves the title for the world.
		run("back");
		Assert.Contains("[prompt] Quit the game?", screen());
		run("type no", "tap Btn_Start", "wait 3");
		Assert.False(Host.QuitRequested);
		Assert.Null(GameObject.Find("Title_Main"));
		Assert.NotNull(GameObject.Find("World"));
	}

	[Fact]
	public void NoConnectionAndABannedAccountShowTheirErrors()
	{
		newUser();
		// Stopping the shared server makes the Options request fail; finally starts it again on
		// the same port so later tests find it.
		Harness.Server.Stop();
		try { run("tap Btn_Option", "wait 3"); }
		finally { Harness.Server.Start(Harness.Port); }
		Assert.True(shows(Common_msg.NETWORK_FAILURE));
		run("tap btn_ok");
		// Once the error dialog is closed, the title's controls must be enabled again.
		Assert.True(GameObject.Find("Title_Main").GetComponent<Title_Main>().ControllerEnabled);

		// With the account banned on the server, the Options request leads to Menu_Ban and a web
		// page prompt.
		lock (Harness.Server.Sync) serverUser().Banned = true;
		run("tap Btn_Option", "wait 1", "tap btn_ok", "wait 1");
		Assert.Contains("Menu_Ban", screen());
		Assert.Contains("[prompt] web page message", screen());
	}

	[Fact]
	public void HelpShowsItsPageAndClosesOnThePagesMessage()
	{
		newUser();
		run("tap Btn_Help");
		Assert.Contains("Menu_Help", screen());
		// Typing close answers the help page's message and closes it without leaving a prompt.
		run("type close", "wait 1");
		Assert.DoesNotContain("Menu_Help", screen());
		Assert.DoesNotContain("[prompt]", screen());
		Assert.True(GameObject.Find("Title_Main").GetComponent<Title_Main>().ControllerEnabled);
	}

	[Fact]
	public void OptionsToggleSoundStopperAndSafetyPassword()
	{
		newUser();
		run("tap Btn_Option", "wait 1", "tap Toggle_SE");
		Assert.False(SaveData.SystemSaveData.SEEnabled);
		run("tap Toggle_Stopper");
		Assert.True(serverUser().Stopper);
		Assert.True(shows(Common_msg.OPTION_STOPPER_ALERT));
		// The stopper alert is closed before the safety toggle; the password is typed twice and
		// sent.
		run("tap Alert(Clone)/Root/btn_close", "tap Toggle_Safety", "tap Password1", "type 1234", "tap Password2", "type 1234", "tap btn_send", "wait 1");
		Assert.Equal("1234", serverUser().SafetyPassword);
		Assert.True(SaveData.SystemSaveData.Safety);
		// Turning safety off asks for the password once; once it is sent, the server clears it and
		// the toggle shows Off.
		run("tap Alert(Clone)/Root/btn_close", "tap Toggle_Safety", "tap CheckPassword1", "type 1234", "tap btn_send", "wait 1");
		Assert.Null(serverUser().SafetyPassword);
		Assert.Contains("Toggle_Safety/Off", screen());
	}

	[Fact]
	public void CancelOnThePurchaseLockLeavesOptionsUsable()
	{
		newUser();
		// Closing the password input must leave Options working, which the SE toggle proves.
		run("tap Btn_Option", "wait 1", "tap Toggle_Safety", "tap InputAlert(Clone)/Root/btn_close", "wait 1", "tap Toggle_SE");
		Assert.False(SaveData.SystemSaveData.SEEnabled);
	}

	[Fact]
	public void AnAccountMadeInOptionsLogsInOnANewInstallAndChangesItsPassword()
	{
		newUser();
		int id = ModelCacheHelper.GetUser().my.id;
		registerMail("t5@example.com", "secret1");
		run("tap btn_zennotec_regist_comit", "wait 1", "tap Alert(Clone)/Root/btn_close", "wait 3");
		// The server record with this user's id must now hold the mail.
		Assert.Equal("t5@example.com", Harness.Server.Users.Find(u => u.Id == id).Mail);

		// A new data folder inside the test's folder acts as a new install: the restart has no
		// saved account, so the mail login is needed.
		Environment.SetEnvironmentVariable("UNITY_DATA_DIR", Path.Combine(game.DataDir, "new-install"));
		game.Restart();
		run("tap Btn", "tap btn_account_login", "tap btn_goto_sukimalogin", "tap txt_zennotec_login_mail", "type t5@example.com",
			"tap txt_zennotec_login_password", "type secret1", "tap btn_zennotec_login_comit", "wait 1", "tap btn_close", "wait 2", "tap Btn", "wait 2");
		// The same user id as before shows the login restored the account.
		Assert.Equal(id, ModelCacheHelper.GetUser().my.id);

		run("tap Btn_Option", "wait 1", "tap Toggle_Account", "wait 1", "tap btn_goto_sukima_change_password", "tap Step8Password", "type secret1",
			"tap Step8Password1", "type secret2", "tap Step8Password2", "type secret2", "tap btn_sukima_change_password_comit", "wait 1");
		Assert.True(shows(Common_msg.ADVANCED_PASSWORD_CHANGE_SUCCESS));
		Assert.Equal("secret2", serverUser().MailPassword);
	}

	[Fact]
	public void ARegisteredAccountChangesItsSecretQuestionAndAnswer()
	{
		newUser();
		game.Call<EmptyModel>((ok, err) => API_RegisterCreateZennotecAccount.Connect("t6@example.com", "secret1", "secret1", SECRET_QUESTION_TYPE.MOTHER, "Ann", ok, err));
		game.Call<EmptyModel>((ok, err) => API_RegisterChangeSecretQuestion.Connect(SECRET_QUESTION_TYPE.CLOSE_FRIEND, "Bob", ok, err));
		// The server stores the question as its number, and CLOSE_FRIEND is 1.
		Assert.Equal(1, serverUser().SecretQuestion);
		Assert.Equal("Bob", serverUser().SecretAnswer);
	}

	[Fact]
	public void AGoogleAccountLinkedInOptionsLogsInOnNewInstallsByAccountAndByPassword()
	{
		// Earlier tests on the shared server may have linked this Google account, so any such
		// users are removed first.
		lock (Harness.Server.Sync) Harness.Server.Users.RemoveAll(u => u.Google == "player@gmail.com");
		newUser();
		int id = ModelCacheHelper.GetUser().my.id;
		run("tap Btn_Option", "wait 1", "tap Toggle_Account", "wait 1", "tap btn_goto_google_regist", "tap Step6GoogleAccount",
			"tap GmailAccount(Clone)", "tap btn_google_regist_commit", "wait 1", "tap Alert(Clone)/Root/btn_close", "wait 3",
			"tap Btn", "wait 2", "tap Btn_Option", "wait 1", "tap Toggle_Account", "wait 1", "tap btn_goto_google_set_password",
			"tap GoogleSetPassword1", "type gpass1", "tap GoogleSetPassword2", "type gpass1", "tap btn_google_set_password_comit", "wait 1");
		Assert.Equal("gpass1", serverUser().GooglePassword);

		// Two login forms, the account picker and mail with password; form.Length (3 or 5) gives
		// each form its own install folder.
		foreach (var form in new[] { new[] { "tap Step6GoogleAccount", "tap GmailAccount(Clone)", "tap btn_google_login_comit" },
			new[] { "tap txt_google_login_mail_ios", "type player@gmail.com", "tap txt_google_login_password_ios", "type gpass1", "tap btn_google_login_comit_ios" } })
		{
			Environment.SetEnvironmentVariable("UNITY_DATA_DIR", Path.Combine(game.DataDir, "install-" + form.Length));
			game.Restart();
			run("tap Btn", "tap btn_account_login", "tap btn_goto_googlelogin");
			run(form);
			run("wait 1", "tap btn_close", "wait 2", "tap Btn", "wait 2");
			Assert.Equal(id, ModelCacheHelper.GetUser().my.id);
		}
	}

	/// <summary>
	/// zh_HK shares the TAIWAN texts, and fr_FR, which has none of its own, gets ENGLISH.
	/// </summary>
	[Theory]
	[InlineData("ja_JP", MessageData.LANGUAGE.JAPAN)]
	[InlineData("en_US", MessageData.LANGUAGE.ENGLISH)]
	[InlineData("ko_KR", MessageData.LANGUAGE.KOREAN)]
	[InlineData("zh_CN", MessageData.LANGUAGE.CHINESE)]
	[InlineData("zh_TW", MessageData.LANGUAGE.TAIWAN)]
	[InlineData("zh_HK", MessageData.LANGUAGE.TAIWAN)]
	[InlineData("fr_FR", MessageData.LANGUAGE.ENGLISH)]
	public void TheDeviceLocaleChoosesTheLanguage(string name, MessageData.LANGUAGE language)
	{
		locale(name);
		Assert.Equal(language, Singleton<LocalizedTextManager>.GetInstance().Language);
	}

	[Fact]
	public void JapaneseDeviceShowsJapaneseAndOptionsSwitchesTheTexts()
	{
		locale("ja_JP");
		// The title is in Japanese before any account exists.
		Assert.Contains("Title_Init/Btn \"スタート\"", screen());
		newUser();
		// The toggle switches to English, after which its label names the other language.
		run("tap Btn_Option", "wait 1", "tap Toggle_Language");
		Assert.Equal(MessageData.LANGUAGE.ENGLISH, Singleton<LocalizedTextManager>.GetInstance().Language);
		Assert.Contains("Btn_Start \"Start\"", screen());
		Assert.Contains("Toggle_Language/Language \"Japanese\"", screen());
	}

	// ---- rules ----

	[Fact]
	public void RegistrationChecksTheMailThePasswordsAndTheAnswer()
	{
		newUser();
		// Each alert is closed before its field is fixed, and one rule fails at a time: the mail,
		// a too-short password, a mismatch, then the answer; the server keeps no mail.
		registerMail("not-a-mail", "secret1");
		Assert.True(shows(Common_msg.ADVANCED_ERROR_INVALID_MAIL));
		run("tap Alert(Clone)/Root/btn_close", "tap Step2MailAddress", "type a@example.com", "tap Step2Password1", "type short",
			"tap Step2Password2", "type short", "tap btn_goto_zennotec_regist_step2");
		Assert.True(shows(Common_msg.ADVANCED_ERROR_PASSWORD));
		run("tap Alert(Clone)/Root/btn_close", "tap Step2Password1", "type secret1", "tap Step2Password2", "type secret2", "tap btn_goto_zennotec_regist_step2");
		Assert.True(shows(Common_msg.ADVANCED_ERROR_PASSWORD_COMPARE));
		run("tap Alert(Clone)/Root/btn_close", "tap Step2Password2", "type secret1", "tap btn_goto_zennotec_regist_step2", "tap btn_zennotec_regist_comit");
		Assert.True(shows(Common_msg.ADVANCED_ERROR_SECRET_A));
		Assert.Null(serverUser().Mail);
	}

	[Fact]
	public void AMailWithCapitalsIsRegistered()
	{
		newUser();
		registerMail("Bob.Smith@Example.com", "secret1");
		run("tap btn_zennotec_regist_comit", "wait 1");
		Assert.Equal("Bob.Smith@Example.com", serverUser().Mail);
	}

	[Fact]
	public void TheSafetyPasswordNeedsFourCharactersTwice()
	{
		newUser();
		// Three characters leave send disabled, and so do unequal lengths (12345 against 1234);
		// equal lengths that differ (1234 and 1235) can be sent but give the error, and nothing is
		// saved.
		run("tap Btn_Option", "wait 1", "tap Toggle_Safety", "tap Password1", "type 123", "tap Password2", "type 123");
		Assert.Contains("btn_send \"" + text(Common_msg.WORLD_SEND) + "\" (button, disabled)", screen());
		run("tap Password1", "type 12345", "tap Password2", "type 1234");
		Assert.Contains("(button, disabled)", screen());
		run("tap Password1", "type 1234", "tap Password2", "type 1235", "tap btn_send", "wait 1");
		Assert.True(shows(Common_msg.OPTION_SAFETY_PASSERROR));
		Assert.Null(serverUser().SafetyPassword);
	}

	[Fact]
	public void TheStopperToggleSendsTheOppositeOfTheCachedSetting()
	{
		newUser();
		run("tap Btn_Option", "wait 1");
		// The server changes after Options has read the settings, so the cache still says off.
		lock (Harness.Server.Sync) serverUser().Stopper = true;   // changed elsewhere: the cache still says off
		run("tap Toggle_Stopper");
		Assert.True(serverUser().Stopper);
		// With the cache now on, the second tap sends off.
		run("tap Alert(Clone)/Root/btn_close", "tap Toggle_Stopper");
		Assert.False(serverUser().Stopper);
		Assert.True(shows(Common_msg.OPTION_STOPPER_ALERT_OFF));
	}

	[Theory]
	[InlineData("1004")]
	[InlineData("2001")]
	[InlineData("1002")]
	[InlineData("1001")]
	[InlineData("Error: ConnectFailure (Connection refused)")]
	public void TheNetworkErrorDialogFollowsTheErrorCode(string error)
	{
		newUser();
		bool continued = false;
		// Opened directly with a callback that records whether play goes on.
		Dialog_NetworkError.Open(error, () => continued = true);
		run("wait 1");
		var dialog = GameObject.Find("Dialog_NetworkError");
		// The message is read before btn_ok closes the dialog.
		string message = dialog.GetComponentInChildren<EX2D_LocalizedText>().GetComponent<TextMesh>().text;
		run("tap btn_ok", "wait 2");
		switch (error)
		{
		case "1004":
			Assert.Equal(text(Common_msg.NETWORK_ERROR_UPDATE), message);
			Assert.NotNull(GameObject.Find("Dialog_NetworkError"));   // stays until the app is updated
			break;
		case "2001":
			Assert.Equal(text(Common_msg.NETWORK_ERROR_BAN_USER), message);
			Assert.NotNull(GameObject.Find("Menu_Ban"));
			break;
		case "1002": case "1001":
			Assert.Equal(text(Common_msg.NETWORK_ERROR_FATAL), message);
			Assert.NotNull(GameObject.Find("Title_Init"));   // back to the title
			Assert.Equal(error == "1001", CookieManager.HasCookie());   // 1002 wipes the saved data
			break;
		default:
			Assert.Equal(text(Common_msg.NETWORK_FAILURE), message);
			// For a connection error the callback runs and the game goes on at Title_Main.
			Assert.True(continued);
			Assert.NotNull(GameObject.Find("Title_Main"));
			break;
		}
	}
}
