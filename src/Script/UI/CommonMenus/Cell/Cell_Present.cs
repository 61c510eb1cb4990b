/*
 * Fills a present list cell. The label shows the present's own text, or a localized default when
 * that text is null or empty. The icon is looked up by name in the sprite's current atlas, based
 * on the present type.
 */
using UnityEngine;

/// <summary>
/// Cell_Present プレゼントセルクラス
/// </summary>
public class Cell_Present : MonoBehaviour {

	[SerializeField] exSprite m_SpriteItem;
	[SerializeField] EX2D_Label m_LabelMessage;

	/// <summary>
	/// プレゼントのデータを作ります
	/// </summary>
	/// <param name="data">プレゼントデータ</param>
	public void Setup( PresentModel data)
	{
		m_LabelMessage.text = Singleton<LocalizedTextManager>.GetInstance()[Message.Common_msg.PRESENT_PRESENT];
		if( !string.IsNullOrEmpty(data.presentText ))
		{
			m_LabelMessage.text = data.presentText;
		}

		string presentName = "present";
		// Item presents use that item's sprite name, money uses the jewel icon, and any other type
		// keeps the generic present sprite.
		switch( (PresentModel.PRESENT_TYPE)data.myPresentType )
		{
		case PresentModel.PRESENT_TYPE.TYPE_ITEM:
			ItemId id = (ItemId)data.myPresentId;
			presentName = id.ToSpriteName();
			break;
		case PresentModel.PRESENT_TYPE.TYPE_MONEY:
			presentName = "icon_jewel";
			break;
		default:
			presentName = "present";
			break;
		}

		m_SpriteItem.SetSprite(m_SpriteItem.atlas, m_SpriteItem.atlas.GetIndexByName( presentName ) );
		m_SpriteItem.Commit();
	}
}
