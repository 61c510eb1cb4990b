/*
 * Tells the player that a world is waiting for an update. The payload is the world id as an int,
 * and the message shows it plus one, so id 0 appears as 1. OK and back only close the dialog, each
 * with its own sound.
 */
using System;
using UnityEngine;

public class Dialog_WaitForUpdate : DialogBase
{
	[SerializeField]
    private EX2D_Label m_LabelMessage;

	private int mWorldId;

	public override void OnOpened()
	{
		base.OnOpened();

		mWorldId = (int)payloadObject;

        string text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.WORLD_WAIT_FOR_UPDATE];
		m_LabelMessage.text = String.Format(text, mWorldId + 1);
		ControllerEnabled = false;
	}

    public override void OnButtonPressed( EX2D_Button iButton )
    {
		switch (iButton.name)
		{
		case BackKeyName :
			CloseAnimation(gameSoundBase.seID.CANCEL);
			break;
		case "btn_ok" :
			CloseAnimation(gameSoundBase.seID.BTN_OK);
			break;
		}
    }
}
