using UnityEngine;

/// <summary>
/// パネルの表示領域（画面に対する割合）
/// </summary>
public class PanelViewport : MonoBehaviour
{
	/// <summary>
	/// Fractions of the screen; the default of one by one covers the whole screen.
	/// </summary>
	public Vector2 Viewport = Vector2.one;
}
