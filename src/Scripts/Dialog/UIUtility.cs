/*
 * AlphaZero returns a fully transparent copy of a color; LoadSuitsIcn applies an icon texture to
 * an exSprite once its load finishes.
 */
using UnityEngine;

/// <summary>
/// 画面表示の共通処理
/// </summary>
public static class UIUtility
{
	public static Color AlphaZero(Color c)
	{
		c.a = 0.0f;
		return c;
	}

	/// <summary>
	/// スーツのアイコンを読み込んでスプライトに貼る。show なら読み込み後に表示する
	/// </summary>
	public static void LoadSuitsIcn(int equipmentId, exSprite sprite, bool show)
	{
		SuitsTextureLoader.LoadIcon(equipmentId, 5.0f, (Texture2D texture) =>
		{
			// The sprite may be gone once the load finishes; without show, its alpha is left as it
			// was.
			if (sprite == null) return;
			sprite.renderer.material.SetTexture("_MainTex", texture);
			if (show)
			{
				Color c = sprite.color;
				c.a = 1.0f;
				sprite.color = c;
			}
			sprite.Commit();
		});
	}
}
