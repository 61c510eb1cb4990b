/*
 * Runs a purchase as a chain of asynchronous steps, each started from the previous step's
 * callback: check that a birth date is set, asking for it by dialog if not; ask the server for an
 * age purchase limit on the product, confirming by dialog if one applies; ask for the safety
 * password if one is set; then buy through Store. Each request starts the connecting animation and
 * its reply ends it. A cancel from the limit or password dialog or from the store calls onCancel,
 * and reported errors call onError.
 */
using System;

/// <summary>
/// 課金の前に生年月日・購入制限・安全パスワードを確認してからストアで購入する
/// </summary>
public static class PurchaseHelper
{
	public static void AuthAndPurchase(string productId, Action onSuccess, Action onCancel, Action<string> onError)
	{
		// Null onCancel and onError are wrapped here, so later steps can call cancel and error
		// without checks.
		Action cancel = () => { if (onCancel != null) onCancel(); };
		Action<string> error = (message) =>
		{
			// A failed request has no reply to end the animation, so the error path ends it.
			Singleton<ConnectingAnimation>.Instance.EndAnimation();
			if (onError != null) onError(message);
		};

		// アカウントが替わっていることがあるので、生年月日と安全パスワードは毎回サーバーに問い合わせる
		Singleton<ModelCacheManager>.GetInstance().Remove("UserAgeMy");
		Singleton<ModelCacheManager>.GetInstance().Remove("UserSetting");

		// 生年月日が未登録なら入力してもらう
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		API_UserAgeMy.Connect((UserAgeMyModel result) =>
		{
			Singleton<ConnectingAnimation>.Instance.EndAnimation();
			if (result.isSet)
			{
				checkLimit(productId, onSuccess, cancel, error);
			}
			else
			{
				Dialog_AuthAge.Open(() => checkLimit(productId, onSuccess, cancel, error), error);
			}
		}, error);
	}

	// 年齢と購入ストッパーによる制限
	private static void checkLimit(string productId, Action onSuccess, Action cancel, Action<string> error)
	{
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		API_UserAgeCheckPurchaseLimit.Connect(productId, (UserAgeCheckModel result) =>
		{
			Singleton<ConnectingAnimation>.Instance.EndAnimation();
			var limitType = (UserAgeCheckModel.AgeLimitType)result.type;
			if (limitType == UserAgeCheckModel.AgeLimitType.NONE)
			{
				checkSafety(productId, onSuccess, cancel, error);
			}
			else
			{
				Dialog_AuthPurchase.Open(limitType, () => checkSafety(productId, onSuccess, cancel, error), cancel);
			}
		}, error);
	}

	// 安全パスワードが設定されていれば入力してもらう
	private static void checkSafety(string productId, Action onSuccess, Action cancel, Action<string> error)
	{
		Singleton<ConnectingAnimation>.Instance.StartAnimation();
		API_UserSettingMy.Connect((UserSettingModel setting) =>
		{
			Singleton<ConnectingAnimation>.Instance.EndAnimation();
			if (setting.isPasswordSet)
			{
				Dialog_AuthSafety.Open(() => purchase(productId, onSuccess, cancel), cancel, error);
			}
			else
			{
				purchase(productId, onSuccess, cancel);
			}
		}, error);
	}

	private static void purchase(string productId, Action onSuccess, Action cancel)
	{
		Store.Purchase(productId, (bool paid) =>
		{
			// The log records both outcomes before either branch runs.
			API_LogWrite.WritePurchaseLog(paid ? ACTIVITY_TYPE.ITEM_BUY_COMPLETE : ACTIVITY_TYPE.ITEM_BUY_CANCELED, productId);
			if (!paid)
			{
				cancel();
				return;
			}
			// On payment, every MenuBase under MenuManager and every DialogBase under
			// DialogManager gets the product id; then the result dialog opens with onSuccess
			// handed to it rather than called here.
			foreach (var menu in Singleton<MenuManager>.GetInstance().GetComponentsInChildren<MenuBase>())
			{
				menu.PaymentsSuccess(productId);
			}
			foreach (var dialog in Singleton<DialogManager>.GetInstance().GetComponentsInChildren<DialogBase>())
			{
				dialog.PaymentsSuccess(productId);
			}
			Singleton<DialogManager>.GetInstance().Open<Dialog_PurchaseResult>(onSuccess);
		});
	}
}
