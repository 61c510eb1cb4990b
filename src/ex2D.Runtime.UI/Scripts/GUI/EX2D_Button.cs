/*
 * Holds the button's on/off flag and its optional CallBackClass. EX2D_GUIController checks the
 * flag before it delivers a touch or a press.
 */
using UnityEngine;

/// <summary>
/// タップできるボタン（同じオブジェクトのコライダーで当たりを取る）
/// 押下は CallBackClass（未設定なら親の画面）に届く
/// </summary>
public class EX2D_Button : MonoBehaviour
{
	public EX2D_GUIController CallBackClass;

	[SerializeField] private bool m_IsEnabled = true;

	public bool IsEnabled
	{
		get { return m_IsEnabled; }
		set { m_IsEnabled = value; }
	}

	public void Enable()
	{
		IsEnabled = true;
	}

	public void Disable()
	{
		IsEnabled = false;
	}
}
