/*
 * A map task that puts a present box on a stage, opens it with an animation and then shows the new
 * equipment in a dialog. It finishes only after the dialog closes.
 */
using UnityEngine;
using System.Collections;

namespace World
{
	// スーツ入手演出
	public class GetSuits : World_Task
	{
		int mStage;
		EquipmentModel mNewEquipment;

		public GetSuits(World_MapRoot map, int stage, EquipmentModel newEquipment) : base(map)
		{
			mStage = stage;
			mNewEquipment = newEquipment;
			// Creating the task also writes the string "false" through
			// World_SaveData.worldSuitsSave.
			World_SaveData.worldSuitsSave("false");
		}

		public override void Prepare()
		{
			mMap.PutPresentBox(mStage);
		}

		public override int StartingStage
		{
			get { return mStage; }
		}

		public override IEnumerator Execute(EX2D_GUIController gui)
		{
			yield return gui.StartCoroutine(mMap.OpenPresentBox(mStage));

			var closed = false;
			// Input stays disabled while the dialog is open. The close callback restores the
			// pushed state and sets closed, which ends the per-frame loop below.
			gui.PushControllerState();
			gui.ControllerEnabled = false;
			Dialog_GetSuits.Open(mNewEquipment, () =>
			{
				closed = true;
				gui.PopControllerState();
			});
			while (!closed)
			{
				yield return null;
			}
		}
	}
}
