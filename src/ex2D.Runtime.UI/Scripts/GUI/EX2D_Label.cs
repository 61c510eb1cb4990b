/*
 * text and color pass through to this object's TextMesh. A TextMesh is added first if none exists,
 * so even reading a value can add one.
 */
using UnityEngine;

/// <summary>
/// 文字列の表示（同じオブジェクトの TextMesh に書く）
/// </summary>
public class EX2D_Label : MonoBehaviour
{
	private TextMesh textMesh
	{
		get
		{
			var tm = GetComponent<TextMesh>();
			return tm != null ? tm : gameObject.AddComponent<TextMesh>();
		}
	}

	public string text
	{
		get { return textMesh.text; }
		set { textMesh.text = value; }
	}

	public Color color
	{
		get { return textMesh.color; }
		set { textMesh.color = value; }
	}
}
