using UnityEngine;

/// <summary>
/// Cell_ShopItem ショップの商品セルクラス
/// </summary>
public class Cell_ShopItem : MonoBehaviour {

	[SerializeField] EX2D_Button m_ButtonBuy;
	[SerializeField] exSprite m_SpriteItem;
	[SerializeField] EX2D_Label m_LabelName;
	[SerializeField] EX2D_Label m_LabelDescription;
	[SerializeField] EX2D_Label m_LabelPrice;

	/// <summary>
	/// 購入ボタンのグローバルな参照
	/// </summary>
	public EX2D_Button ButtonBuy
	{
		get { return m_ButtonBuy; }
	}

	/// <summary>
	/// 画像を設定する
	/// </summary>
	/// <param name="spriteName">スプライト名</param>
	public void SetSprite(string spriteName)
	{
		exAtlas atlas = m_SpriteItem.atlas;
		m_SpriteItem.SetSprite(atlas, atlas.GetIndexByName(spriteName));
		m_SpriteItem.Commit();
	}

	/// <summary>
	/// 表示名を設定する
	/// </summary>
	/// <param name="name">表示名</param>
	public void SetName(string name)
	{
		m_LabelName.text = name;
	}

	/// <summary>
	/// 説明文を設定する
	/// </summary>
	/// <param name="description">説明文</param>
	public void SetDescription(string description)
	{
		m_LabelDescription.text = description;
	}

	/// <summary>
	/// 料金説明を設定します
	/// </summary>
	/// <param name="priceString">料金説明</param>
	public void SetPrice(string priceString)
	{
		m_LabelPrice.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.SHOP_BUY] + "\n" + priceString;
	}
}
