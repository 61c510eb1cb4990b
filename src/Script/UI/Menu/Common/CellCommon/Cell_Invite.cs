using UnityEngine;

/// <summary>
/// Cell_Invite 招待セルクラス
/// </summary>
public class Cell_Invite : MonoBehaviour {

	[SerializeField] EX2D_Label m_LabelInvite;
	[SerializeField] EX2D_FacebookPhoto m_FacebookIcon;
	public EX2D_Button ButtonInvite;

	/// <summary>
	/// FBアイコンを再取得する
	/// </summary>
	/// <param name="uid">FBID</param>
	public void RefreshFacebookIcon(string uid)
	{
		m_FacebookIcon.Refresh(uid);
	}

	/// <summary>
	/// 表示名を設定する
	/// </summary>
	/// <param name="name">表示名</param>
	public void SetName(string name)
	{
		m_LabelInvite.text = name;
	}
}
