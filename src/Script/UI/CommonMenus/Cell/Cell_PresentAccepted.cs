/*
 * Fills a cell for a received reward, either an item or money. It sets an icon found by name in
 * the sprite's own atlas and a localized name label.
 */
using UnityEngine;

/// <summary>
/// Cell_PresentAccepted プレゼント受取セルクラス
/// </summary>
public class Cell_PresentAccepted : MonoBehaviour {

	[SerializeField] exSprite m_SpriteItem;
	[SerializeField] EX2D_Label m_SpriteName;

	/// <summary>
	/// アイテムをセットする
	/// </summary>
	/// <param name="id">アイテムID</param>
	/// <param name="count">個数</param>
	public void SetItem(ItemId id, int count)
	{
		m_SpriteItem.SetSprite(m_SpriteItem.atlas, m_SpriteItem.atlas.GetIndexByName(id.ToSpriteName()));
		m_SpriteItem.Commit();

		string name = Singleton<LocalizedTextManager>.GetInstance()[id.ToNameId()];
		// The count suffix is added only above one, so a count of 1 shows just the name and 3
		// shows "name x 3".
		if(1 < count) {
			name += string.Format(" x {0}", count);
		}
		m_SpriteName.text = name;
	}

	public void SetMoney(int count)
	{
		m_SpriteItem.SetSprite(m_SpriteItem.atlas, m_SpriteItem.atlas.GetIndexByName("icon_jewel"));
		m_SpriteItem.Commit();

		string name = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.MONEY];
		// Money always gets the suffix, even for a count of 0 or 1.
		name += string.Format(" x {0}", count);
		m_SpriteName.text = name;
	}
}
