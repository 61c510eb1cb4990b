/*
 * Row view for a friend message: its setters fill the text, the localized button label and the
 * Facebook photo for a user id.
 */
using UnityEngine;

public class FriendMessageCell : MonoBehaviour
{
	[SerializeField] private TextMesh m_LabelMessage;
	public EX2D_Button ButtonSubmit;
	[SerializeField] private EX2D_LocalizedText m_LabelButton;
	[SerializeField] private EX2D_FacebookPhoto m_FacebookIcon;

	public void SetMessage (string message)
	{
		m_LabelMessage.text = message;
	}

	public void SetButtonLabel(Message.Common_msg id)
	{
		m_LabelButton.Id = id;
	}

	public void RefreshFacebookIcon (string uid)
	{
		m_FacebookIcon.Refresh(uid);
	}
}
