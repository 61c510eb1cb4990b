// Purchases: PurchaseHelper's birthday, limit and safety steps, then the store (which answers unpaid).
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

/// <summary>
/// The constructor creates a server user, so the main token points at an account before any
/// purchase; Harness.Dispose resets Store's paid flag afterwards.
/// </summary>
public class PurchaseTests : IDisposable
{
	/// <summary>
	/// The product id sent by every purchase in this class; the server log test expects it as the
	/// log line's detail.
	/// </summary>
	const string Life = "jp.brarovik.zennotec.life";
	readonly Harness game = new Harness();
	/// <summary>
	/// Set by whichever of AuthAndPurchase's three callbacks fires ("paid", "cancelled" or "error "
	/// plus the error); it stays null while dialogs are still open.
	/// </summary>
	string outcome;

	public PurchaseTests()
	{
		game.Call<UserModel>((ok, err) => API_UserCreate.Connect(null, ok, err));
	}

	public void Dispose() { game.Dispose(); }

	void buy()
	{
		// AuthAndPurchase only opens the first dialog, and the one-second wait lets that dialog
		// appear before a test taps.
		PurchaseHelper.AuthAndPurchase(Life, () => outcome = "paid", () => outcome = "cancelled", e => outcome = "error " + e);
		game.Session.Wait(1);
	}

	void birthday(int yearsAgo)
	{
		// The birthday is January of the year that lies yearsAgo before this one, so yearsAgo 30
		// on any date past January gives an age of 30.
		game.Call<EmptyModel>((ok, err) => API_UserAgeUpdateBirthday.Connect(DateTime.Now.Year - yearsAgo, 1, ok, err));
	}

	void tap(string name) { Assert.True(game.Session.Tap(name), name); }

	[Fact]
	public void BirthdayThenSafetyPasswordThenTheStoreAnswersUnpaid()
	{
		// The safety password is set and the user's energy (Action) is noted first, so the store's
		// unpaid answer can be shown to add none.
		game.Call<EmptyModel>((ok, err) => API_UserSettingSetPassword.Connect("1234", "1234", ok, err));
		int energy = Harness.Server.UserOf(CookieManager.GetMainToken()).Action;
		buy();
		// With no birthday on record the flow asks for one: year and month are typed, and the
		// confirmations lead on to the safety password dialog.
		tap("Auth/btn_ok");
		tap("0_form_year"); game.Session.Type("1990");
		tap("1_form_month"); game.Session.Type("5");
		tap("Birth/btn_ok");
		tap("AuthOK/btn_ok");
		Assert.Contains("Dialog_AuthSafety", game.Session.Screen());
		tap("2_Password"); game.Session.Type("1234");
		tap("Input/btn_ok");
		Assert.Equal("cancelled", outcome);
		Assert.Equal(energy, Harness.Server.UserOf(CookieManager.GetMainToken()).Action);
	}

	[Fact]
	public void AfterLoggingIntoAnotherAccountFromOptionsItsPurchaseLockIsAsked()
	{
		// account Y: a birthday, a purchase lock and this device's Facebook account (one of this test's own: the server keeps accounts)
		birthday(30);
		game.Call<EmptyModel>((ok, err) => API_UserSettingSetPassword.Connect("1234", "1234", ok, err));
		GameServer.User y = Harness.Server.UserOf(CookieManager.GetMainToken());
		// The Facebook id is built from the user id so it differs for each account the server
		// keeps; the settings file written next makes the device's Facebook login return that uid.
		y.FacebookAccount = (400000 + y.Id).ToString();
		string file = Path.Combine(game.DataDir, "device-y.json");
		File.WriteAllText(file, "{\"facebook\": {\"me\": {\"uid\": " + y.FacebookAccount + ", \"name\": \"Y\"}}}");
		Environment.SetEnvironmentVariable("DEVICE_SETTINGS", file);
		DeviceSettings.Reload();
		// the device's own account opens Options (its settings are asked), then logs in with Facebook into Y
		game.Call<UserModel>((ok, err) => API_UserCreate.Connect(null, ok, err));
		tap("Btn"); game.Session.Wait(2);
		tap("Btn_Option");
		tap("Toggle_Facebook");
		// After the toggle, the main token must belong to Y again.
		Assert.Same(y, Harness.Server.UserOf(CookieManager.GetMainToken()));
		buy();
		// Y's purchase lock must be asked, even though it was set while Y held the token before
		// the switch.
		Assert.Contains("Dialog_AuthSafety", game.Session.Screen());
	}

	[Fact]
	public void TheStoresAnswerIsLoggedOnTheServerWithTheProduct()
	{
		birthday(30);
		buy();
		Assert.Equal("cancelled", outcome);
		var log = Harness.Server.UserOf(CookieManager.GetMainToken()).Log;
		// The expected line holds the cancelled activity type as its number, zero for param and
		// count, and the product id as detail.
		Assert.Contains("log type=" + (int)ACTIVITY_TYPE.ITEM_BUY_CANCELED + " param=0 count=0 detail=" + Life, log);
	}

	[Theory]
	[InlineData(10, "Age/btn_ok")]
	[InlineData(15, "Limit/btn_ok")]
	public void MinorsAreStoppedBeforeTheStore(int age, string stop)
	{
		birthday(age);
		buy();
		// Age 10 stops at the age dialog and age 15 at the limit dialog; either way the purchase
		// ends cancelled and no purchase authorization dialog opens.
		tap(stop);
		Assert.Equal("cancelled", outcome);
		Assert.DoesNotContain("Dialog_AuthPurchase", game.Session.Screen());
	}

	[Fact]
	public void StopperStopsThePurchase()
	{
		birthday(30);
		// After this settings update the Stopper dialog must come up in place of the store.
		game.Call<UserSettingModel>((ok, err) => API_UserSettingUpdate.Connect(ok, err));
		buy();
		Assert.Contains("Stopper", game.Session.Screen());
		tap("Stopper/btn_ok");
		Assert.Equal("cancelled", outcome);
	}

	[Fact]
	public void WrongSafetyPasswordStopsThePurchase()
	{
		birthday(30);
		game.Call<EmptyModel>((ok, err) => API_UserSettingSetPassword.Connect("1234", "1234", ok, err));
		buy();
		// 4321 differs from the 1234 set above, so the incorrect-password dialog comes up before
		// the cancel.
		tap("2_Password"); game.Session.Type("4321");
		tap("Input/btn_ok");
		tap("Incorrect/btn_ok");
		Assert.Equal("cancelled", outcome);
	}

	[Fact]
	public void APaidRefillShowsItsResultAndClosesTheEnergyMenu()
	{
		birthday(30);
		var user = Harness.Server.UserOf(CookieManager.GetMainToken());
		// Energy at zero with recovery starting now, set under the server lock, gives the refill
		// menu something to buy.
		lock (Harness.Server.Sync) { user.Action = 0; user.RecoverFrom = DateTime.Now; }
		Singleton<MenuManager>.GetInstance().Open<Menu_RequestEnergy>(null);
		game.Session.Wait(2);
		// The store answers the next purchase as paid; if the test ends before it is used,
		// Harness.Dispose clears the flag.
		Store.MarkNextPurchasePaid();
		tap("Btn_Buy");
		Assert.Contains("Dialog_PurchaseResult", game.Session.Screen());
		tap("btn_ok");
		game.Session.Wait(2);
		Assert.DoesNotContain("Menu_RequestEnergy", game.Session.Screen());
	}
}
