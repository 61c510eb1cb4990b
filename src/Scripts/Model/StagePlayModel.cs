/*
 * Serializable record bundling a MyModel, an equipment model and an integer boostValue.
 */
using System;

[Serializable]
public class StagePlayModel : BaseModel<StagePlayModel>
{
	public MyModel my;
	public EquipmentModel equipment;
	public int boostValue;
}
