/*
 * Shows an icon by enabling the sprite and putting the given texture into its material's main
 * texture slot.
 */
using UnityEngine;
/// <summary>
/// Cell_SuitsIcon: アイコン表示セルクラス
/// </summary>
public class Cell_SuitsIcon : MonoBehaviour
{

    [SerializeField]
    exSprite m_Sprite;

	public void SetTexture(Texture2D texture){
		m_Sprite.enabled = true;
		m_Sprite.renderer.material.SetTexture ("_MainTex", texture);
	}

}
