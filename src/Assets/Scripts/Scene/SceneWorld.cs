/*
 * Root of the world map scene. The CleanLoad overloads fill in defaults (no effect, stage 0, no
 * equipment) and all end in one SceneLoader call. Open unpacks that array to open World_Main and
 * then the World_Menu screen. StartMapEffect and EndMapEffect only raise their events for any
 * subscribers.
 */
using UnityEngine;
using System;

/// <summary>
/// ワールドマップのシーンのルート
/// </summary>
public class SceneWorld : MonoBehaviour
{
	public event Action OnStartMapEffect;
	public event Action OnEndMapEffect;

	public static void CleanLoad()
	{
		CleanLoad(0);
	}

	public static void CleanLoad(int stageId)
	{
		CleanLoad(stageId, null);
	}

	public static void CleanLoad(int stageId, EquipmentModel newEquipment)
	{
		CleanLoad(World_Main.OpenEffect.NONE, stageId, newEquipment);
	}

	public static void CleanLoad(World_Main.OpenEffect effect, int stageId, EquipmentModel newEquipment)
	{
		Singleton<SceneLoader>.GetInstance().CleanLoad("World", new object[] { effect, stageId, newEquipment });
	}

	private void Open(object[] parameters)
	{
		// Element order (effect, stage id, equipment) must match the array built in CleanLoad.
		World_Main.Open((World_Main.OpenEffect)parameters[0], (int)parameters[1], parameters[2] as EquipmentModel);
		// マップの上のメニュー（ハート・メニューボタン）
		GUIManager.GetInstance().OpenGUI<World_Menu>();
	}

	public void StartMapEffect()
	{
		if (OnStartMapEffect != null) OnStartMapEffect();
	}

	public void EndMapEffect()
	{
		if (OnEndMapEffect != null) OnEndMapEffect();
	}
}
