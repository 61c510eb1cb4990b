/*
 * Continue dialog shown when a stage limit runs out. The static Open passes the limit type and the
 * continue and cancel callbacks through MenuManager as a payload. OnOpened maps the limit type to
 * a PaymentId, shows its sprite, name and description, and requests product info. The continue
 * button stays disabled until that request returns a product id. Cancel fades out and closes with
 * the cancel callback as onClose. Continue runs PurchaseHelper.AuthAndPurchase and closes with the
 * continue callback only on success.
 */
using UnityEngine;


/// <summary>
/// OkCancelダイアログ
/// </summary>
public class Menu_Continue : MenuBase {

    [SerializeField]
    EX2D_Button m_ButtonContinue = null;
    [SerializeField]
    exSprite m_SpriteItem = null;
    [SerializeField]
    EX2D_Label m_LabelItem = null;
    [SerializeField]
    EX2D_Label m_LabelItemDescription = null;
    [SerializeField]
    EX2D_Label m_LabelMoneyLost = null;

    string mProductId;
    bool m_pushCancelbutton;

	/// <summary>
	/// 表示時
	/// </summary>
	/// <param name="limitType">Limit type.</param>
	/// <param name="onContinue">On continue.</param>
	/// <param name="onCancel">On cancel.</param>
	public static void Open(int limitType,
                            System.Action onContinue,
                            System.Action onCancel)
	{
		// onClose is null here; the chosen callback is put into onClose just before closing, so
		// MenuBase.OnClosed runs it.
		Singleton<MenuManager>.GetInstance().Open<Menu_Continue>(
            new OpenArgs() {
                limitType = limitType,
                onContinue = onContinue,
                onCancel = onCancel
            }, null);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void OnOpened()
	{
		base.OnOpened();

        ControllerEnabled = false;

        // The payload must be an OpenArgs; otherwise openArgs is null and the next line throws.
        var openArgs = payloadObject as OpenArgs;
        mOnContinue = openArgs.onContinue;
        mOnCancel = openArgs.onCancel;

        // Limit types other than TIME and SHOT keep PaymentId.NONE, and that value is still used
        // for the sprite, the texts and the product lookup.
        var paymentId = PaymentId.NONE;
        switch ((StageModel.LimitType)openArgs.limitType) {
            case StageModel.LimitType.TIME: { paymentId = PaymentId.TIME; } break;
            case StageModel.LimitType.SHOT: { paymentId = PaymentId.BULLET; } break;
        }

        var atlas = m_SpriteItem.atlas;
        m_SpriteItem.SetSprite(atlas, atlas.GetIndexByName(paymentId.ToSpriteName()));
        m_SpriteItem.Commit();
        m_LabelItem.text = Singleton<LocalizedTextManager>.GetInstance()[paymentId.ToNameId()];
        m_LabelItemDescription.text = Singleton<LocalizedTextManager>.GetInstance()[paymentId.ToDescriptionId()];

        getProductInfo(paymentId);

        // The remaining checks guard only the label clear. m_LabelMoneyLost is emptied only when a
        // GameBase instance sits inside a SceneGame that has mission info.
        if (GameBase.GetInstance() == null)
            return;

        var game = GameBase.GetInstance().gameObject.GetComponentInParents<SceneGame>();
        if (game == null || game.getMissionInfo() == null)
            return;

        m_LabelMoneyLost.text = string.Empty;
	}

    private void getProductInfo(PaymentId id)
    {
        // The button is disabled before the request, so continue cannot be pressed until the
        // success callback has set mProductId.
        m_ButtonContinue.Disable();
        m_ButtonContinue.gameObject.GetComponentInChildren<EX2D_Label>().text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.CONTINUE_TITLE];

        API_PaymentsProductInfo.Connect(
            new PaymentId[] { id },
            /*onSuccess  :*/ result => {

                // The product id is read from the result under the same PaymentId key that was
                // requested.
                Native.GetProductPrice( result[ id ].productId );
                m_ButtonContinue.Enable();
                mProductId  = result[ id ].productId;
            },
            /*onFailure  :*/ Dialog_NetworkError.CreateErrorHandler(() => getProductInfo(id)),
            /*onRetried  :*/ null
        );
        // Input is enabled right after the request starts, not when it finishes, so cancel works
        // while product info is still loading.
        ControllerEnabled = true;

    }
    /// <summary>
    /// UIボタン呼出し
    /// </summary>
    /// <param name="iButton">Button.</param>
    public override void OnButtonPressed(EX2D_Button iButton)
    {
        switch (iButton.name)
        {
            // The back key acts like the cancel button.
            case BackKeyName:
            case "btn_cancel":
            {
                m_pushCancelbutton = true;
                Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.CANCEL, 9999);
                ControllerEnabled = false;
                // Swapping in the cancel callback makes OnClosed run it once the fade and close
                // are done.
                onClose = mOnCancel;
                StartFadeOut(Close);
            }
            break;

            case "btn_continue":
            {
                m_pushCancelbutton = false;
                Singleton<gameSoundBase>.Instance.PlaySE(gameSoundBase.seID.BTN_OK, 9999);
                ControllerEnabled = false;

                // If the purchase is retried, input comes back on so the player can act again.
                // Failure goes to the network error handler with no retry action, and the menu
                // stays open.
                PurchaseHelper.AuthAndPurchase(
                    mProductId,
                    /*onSuccess  :*/ () =>
                    {
                        onClose = mOnContinue;
                        Close();
                    },
                    /*onRetried  :*/ () => ControllerEnabled = true,
                    /*onFailure  :*/ Dialog_NetworkError.CreateErrorHandler(null));
            }
            break;
        }
    }

    void OnDestroy()
    {
        mOnContinue = null;
        mOnCancel = null;
    }

    private System.Action mOnContinue;
    private System.Action mOnCancel;

    private class OpenArgs
    {
        public int limitType;
        public System.Action onContinue;
        public System.Action onCancel;
    }
}
