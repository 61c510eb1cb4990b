/*
 * Serializable equipment entry: integer id, type, value, effect and cost, plus name and
 * description.
 */
using System;

[Serializable]
public class EquipmentModel : BaseModel<EquipmentModel>
{
	public int id;
	public int type;
	public int value;
	public int effect;
	public int cost;
	public string name;
	public string desc;
}
