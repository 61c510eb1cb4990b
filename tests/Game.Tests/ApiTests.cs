// The API calls through the game's own chain (API_X -> HTTP -> HTTPRequest -> WWW) against the stand-in server.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class ApiTests : IDisposable
{
	readonly Harness game = new Harness();

	public void Dispose() { game.Dispose(); }

	UserModel create()
	{
		return game.Call<UserModel>((ok, err) => API_UserCreate.Connect(null, ok, err));
	}

	GameServer.User serverUser()
	{
		return Harness.Server.UserOf(CookieManager.GetMainToken());
	}

	[Fact]
	public void CreatedUserLogsInWithTheSavedCookieOnTheNextRun()
	{
		var created = create();
		Assert.True(CookieManager.HasCookie());
		Assert.Equal(created.my.action, Singleton<EnergyManager>.GetInstance().Hart);

		game.Restart();
		Assert.Null(ModelCacheHelper.GetUser());
		var login = game.Call<UserModel>((ok, err) => API_UserLogin.Connect(ok, err));
		Assert.Equal(created.my.id, login.my.id);
		var refreshed = game.Call<UserModel>((ok, err) => API_UserRefresh.Connect(ok, err));
		Assert.Equal(created.my.id, refreshed.my.id);
	}

	[Fact]
	public void ClearingAStageSpendsEnergyAndSavesStarsAndMoney()
	{
		var user = create();
		int energy = user.my.action;
		var stage = game.Call<StageModel>((ok, err) => API_StageInfo.Connect(1, ok, err));
		var play = game.Call<StagePlayModel>((ok, err) => API_StagePlay.Connect(1, user.equipments[0].id, ok, err));
		Assert.Equal(energy - 1, play.my.action);
		Assert.Equal(energy - 1, Singleton<EnergyManager>.GetInstance().Hart);

		var clear = game.Call<StageClearModel>((ok, err) => API_StageClear.Connect(1, stage.limitValue, 1, new[] { 1 }, ok, err));
		Assert.Equal(3, clear.star);
		Assert.True(clear.my.money > play.my.money);
		Assert.Equal(3, ModelCacheHelper.GetUser().GetStar(1));

		// the play token is used up: a second clear without playing again is refused
		var refused = Assert.Throws<ApiException>(() => game.Call<StageClearModel>((ok, err) => API_StageClear.Connect(1, 1, 0, new[] { 1 }, ok, err)));
		Assert.Equal(((int)ErrorCode.ERR_STAGE_EMPTY_PARAM).ToString(), refused.Message);
	}

	[Fact]
	public void AcceptingAPresentAddsItsItems()
	{
		create();
		var presents = game.Call<PresentListModel>((ok, err) => API_PresentList.Connect(ok, err));
		var present = presents.presents.First(p => p.myPresentType == (int)PresentModel.PRESENT_TYPE.TYPE_ITEM);
		int before = serverUser().Items[present.myPresentId];
		var accepted = game.Call<PresentAcceptModel>((ok, err) => API_PresentAccept.Connect(present.id, ok, err));
		Assert.Equal(before + 1, accepted.items.First(i => i.id == present.myPresentId).count);
		var after = game.Call<PresentListModel>((ok, err) => API_PresentList.Connect(ok, err));
		Assert.DoesNotContain(after.presents, p => p.id == present.id);
	}

	[Fact]
	public void StopperTogglesAndSafetyPasswordIsSetCheckedAndReset()
	{
		create();
		Assert.False(game.Call<UserSettingModel>((ok, err) => API_UserSettingMy.Connect(ok, err)).IsStopperOn());
		Assert.True(game.Call<UserSettingModel>((ok, err) => API_UserSettingUpdate.Connect(ok, err)).IsStopperOn());

		var mismatch = Assert.Throws<ApiException>(() => game.Call<EmptyModel>((ok, err) => API_UserSettingSetPassword.Connect("1234", "1235", ok, err)));
		Assert.Equal(((int)ErrorCode.ERR_USERSETTING_NOT_MATCH_CONFIRM_PASSWORD).ToString(), mismatch.Message);

		game.Call<EmptyModel>((ok, err) => API_UserSettingSetPassword.Connect("1234", "1234", ok, err));
		Assert.True(game.Call<UserSettingModel>((ok, err) => API_UserSettingMy.Connect(ok, err)).isPasswordSet);
		Assert.False(game.Call<UserSettingCheckPasswordModel>((ok, err) => API_UserSettingCheckPassword.Connect("9999", ok, err)).isMatch);
		Assert.True(game.Call<UserSettingCheckPasswordModel>((ok, err) => API_UserSettingCheckPassword.Connect("1234", ok, err)).isMatch);

		game.Call<EmptyModel>((ok, err) => API_UserSettingResetPassword.Connect("1234", ok, err));
		Assert.False(game.Call<UserSettingModel>((ok, err) => API_UserSettingMy.Connect(ok, err)).isPasswordSet);
	}

	[Fact]
	public void NoConnectionReachesTheErrorHandler()
	{
		create();
		Harness.Server.Stop();
		try
		{
			var e = Assert.Throws<ApiException>(() => game.Call<UserModel>((ok, err) => API_UserRefresh.Connect(ok, err)));
			Assert.False(int.TryParse(e.Message, out _));
		}
		finally
		{
			Harness.Server.Start(Harness.Port);
		}
	}
}
