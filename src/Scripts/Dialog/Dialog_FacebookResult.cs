/*
 * Shows the result of a Facebook connection: an Exception payload selects the failure title and
 * message, and anything else selects the success text. While the connecting animation is visible,
 * this dialog disables its collider on open. When any button closes the dialog, it re-enables the
 * collider and ends the animation.
 */
using UnityEngine;

public class Dialog_FacebookResult : DialogBase
{
	[SerializeField]
	private EX2D_LocalizedText m_LabelTitle;
	[SerializeField]
	private EX2D_LocalizedText m_LabelMessage;

	private System.Exception mError;

	public override void OnOpened()
	{
		base.OnOpened();

		// Any payload that is not an Exception, including null, is treated as success.
		mError = payloadObject as System.Exception;
		if (mError != null)
		{
			Debug.Log("[Dialog_FacebookResult]\n\t" + mError.ToString());
			m_LabelTitle.Id = Message.Common_msg.FACEBOOK_FAILURE_CONNECT;
			m_LabelMessage.Id = Message.Common_msg.FACEBOOK_AGAIN_CONNECT;
		}
		else
		{
			m_LabelTitle.Id = Message.Common_msg.FACEBOOK_SUCCESS_CONNECT;
			m_LabelMessage.Id = Message.Common_msg.FACEBOOK_SYNCED;
		}

		ControllerEnabled = false;

		// NOTE:外部URL待機
		if (Singleton<ConnectingAnimation>.Instance.gameObject.activeSelf)
		{
			// NOTE:コネクティングをタップできないように
			Singleton<ConnectingAnimation>.Instance.GetComponentInChildren<BoxCollider>().enabled = false;
		}
	}

	public override void OnButtonPressed(EX2D_Button iButton)
	{
		// Every button closes the dialog, because the button name is not checked.
		CloseAnimation( gameSoundBase.seID.BTN_OK );

		// NOTE:外部URL待機
		if (Singleton<ConnectingAnimation>.Instance.gameObject.activeSelf)
		{
			// NOTE:コネクティングをタップできるように
			Singleton<ConnectingAnimation>.Instance.GetComponentInChildren<BoxCollider>().enabled = true;
			// NOTE:コネクティングアニメーションを終了
			Singleton<ConnectingAnimation>.Instance.EndAnimation();
		}
	}
}
