/*
 * Shows one purchasable item as a button. Assigning Model stores its product, payment and item
 * ids, sets the count label, and picks the sprite whose name the payment id maps to within the
 * sprite's current atlas.
 */
using UnityEngine;

public class UIStatusItemButton : MonoBehaviour {

	[SerializeField] EX2D_Label 		refLabel_Num;
	[SerializeField] exSprite 			refSprite_Item;


	//
	// プロパティ
	//
	string 								pruductID;	// 品ID
	PaymentId							paymentID;	// 支払いID
	int 								itemCount;	// 個数
	int 								itemID;	// アイテムID



	// 品を設定
	public UserStatusProductModel 	Model{
		set {
				// 品IDを保存
				pruductID = value.productId;
				// 支払いのIDを保存
				paymentID = (PaymentId)value.id;
				itemID = value.itemId;

				// 品数を保存
				SetItemCount(value.count);

				// その品の画像に設定
				refSprite_Item.SetSprite(refSprite_Item.atlas, refSprite_Item.atlas.GetIndexByName(paymentID.ToSpriteName()), false);
				refSprite_Item.Commit();
			}
	}

	public int ItemID
	{
		get{return itemID;}
	}

	/// <summary>
	/// There are three label styles: below 1 shows a large "+", above 99 shows a small "+99", and
	/// anything else shows two digits, so 7 becomes "07".
	/// </summary>
	private void SetItemCount(int count)
	{
		// 品数
		itemCount = count;

		// テキストのセット
		if(itemCount < 1) {
			// 0個以下は+
			refLabel_Num.text = "+";
			refLabel_Num.GetComponent<TextMesh>().characterSize = 8.0f;
			refLabel_Num.transform.SetLocalY(15.0f);
		} 
		else if(itemCount > 99) {
			// 99個以上は+
			refLabel_Num.text = "+99";
			refLabel_Num.GetComponent<TextMesh>().characterSize = 4.0f;
			refLabel_Num.transform.SetLocalY(7.0f);
		} 
		else {
			// 品数に変換してラベルをセット
			refLabel_Num.text = itemCount.ToString("00");
			refLabel_Num.GetComponent<TextMesh>().characterSize = 6.0f;
			refLabel_Num.transform.SetLocalY(9.0f);
		}
	}

	public PaymentId PaymentID
	{
		get{return paymentID;}
	}


	/// <summary>
	/// This replaces the shown count with count rather than adding to it.
	/// </summary>
	public void AddItemCount(int count)
	{
		SetItemCount(count);
	}
}
