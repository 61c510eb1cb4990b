/*
 * Drives the display of one item slot: it sets the icon sprite from its atlas, a zero-padded count
 * label, empty, selected and checkmark frames, and an "in use" state that grays the frame and
 * label and turns off the slot's box collider.
 */
using UnityEngine;

public class Item_Use : MonoBehaviour
{
	[SerializeField] private exSprite m_SpriteFrame;
	[SerializeField] private EX2D_Label m_LabelCount;

	[SerializeField] private exSprite m_SpriteEmptyFrame;
	[SerializeField] private exSprite m_SpriteSelectedFrame;
	[SerializeField] private exSprite m_SpriteCheckmark;

	[SerializeField] private exSprite m_SpriteItem;

	public void SetItem(ItemId itemId)
	{
		var atlas = m_SpriteItem.atlas;
		// The icon is looked up by name in whichever atlas the item sprite already uses, so every
		// item's sprite must live in that one atlas; Commit applies the change.
		m_SpriteItem.SetSprite(atlas,atlas.GetIndexByName(itemId.ToSpriteName()), false);
		m_SpriteItem.Commit();
	}

	public void SetCount(int count)
	{
		// "00" pads to at least two digits: 5 shows as "05", and 123 stays "123".
		m_LabelCount.text = count.ToString("00");
	}

	public void SetEmpty(bool isEmpty)
	{
		m_LabelCount.enabled = !isEmpty;
		m_SpriteFrame.enabled = !isEmpty;
		m_SpriteEmptyFrame.enabled = isEmpty;
	}

	public void SetUsing(bool isUsing)
	{
		var color = isUsing ? Color.gray : Color.white;
		m_LabelCount.color = color;

		m_SpriteEmptyFrame.color = color;
		m_SpriteEmptyFrame.Commit();

		m_SpriteFrame.color = color;
		m_SpriteFrame.Commit();

		gameObject.GetComponent<BoxCollider>().enabled = !isUsing;
	}

	public void SetSelected(bool isSelected)
	{
		m_SpriteSelectedFrame.enabled = isSelected;
		m_SpriteCheckmark.enabled = isSelected;
	}
}
