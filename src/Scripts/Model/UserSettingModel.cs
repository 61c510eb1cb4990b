/*
 * Serializable settings; IsStopperOn is true only for the exact lowercase string "on".
 */
using System;
using UnityEngine;

[Serializable]
public class UserSettingModel : BaseModel<UserSettingModel>
{
	public string stopper;
    public bool isPasswordSet;
	
	public bool IsStopperOn()
	{
		return stopper == "on";
	}
}
