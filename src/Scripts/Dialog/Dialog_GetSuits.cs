/*
 * Announces a suit the player has obtained. The name and description come from the EquipmentModel
 * payload, and the icon is loaded by equipment id into a sprite that starts fully transparent. Any
 * button closes the dialog.
 */
using UnityEngine;

public class Dialog_GetSuits : DialogBase
{
	[SerializeField]
	private exSprite m_SpriteSuits;
	[SerializeField]
	private EX2D_Label m_LabelSuitsName;
	[SerializeField]
	private EX2D_Label m_LabelSuitsDescription;

	public static void Open(EquipmentModel equipment, System.Action onClose)
	{
		Singleton<DialogManager>.GetInstance().Open<Dialog_GetSuits>(equipment, onClose);
	}

	public override void OnOpened()
	{
		base.OnOpened();

		EquipmentModel equipment = payloadObject as EquipmentModel;

		this.m_LabelSuitsName.text = equipment.name;
		this.m_LabelSuitsDescription.text = equipment.desc;
		this.m_SpriteSuits.color = UIUtility.AlphaZero( this.m_SpriteSuits.color );
		this.m_SpriteSuits.Commit();	// 最初は見えないように

		// NOTE:アイコン取得
		UIUtility.LoadSuitsIcn( equipment.id, this.m_SpriteSuits, true );
	}

    public override void OnButtonPressed( EX2D_Button iButton )
    {
		// The back key plays BTN_OK, and every other button plays OK.
		gameSoundBase.seID seid = (iButton.name == BackKeyName) ? gameSoundBase.seID.BTN_OK : gameSoundBase.seID.OK;
		CloseAnimation( seid );
    }

	// NOTE:記述しておかないと例のエラーが発生する
	protected override void VirtualUpdate()
	{
		base.VirtualUpdate();
		// Commit runs every frame, so color or sprite changes made to the icon after OnOpened are
		// applied.
		this.m_SpriteSuits.Commit();
	}
}
