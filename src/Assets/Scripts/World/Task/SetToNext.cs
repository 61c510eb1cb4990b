/*
 * A map task that only sets up icons for the next step: an icon at the world checkpoint when the
 * player is on the world's last stage, otherwise on the following stage. Execute does nothing. A
 * positive focusStage replaces the computed StartingStage.
 */
using UnityEngine;
using System.Collections;

namespace World
{
	// 次のステージを準備する
	public class SetToNext : World_Task
	{
		int mFocusStage = 0;

		public SetToNext(World_MapRoot map, int focusStage) : base(map)
		{
			mFocusStage = focusStage;
		}

		public override void Prepare()
		{
			var my = ModelCacheHelper.GetUser().my;
			var myWorld = ModelCacheHelper.GetWorldList()[my.worldId];
			if (myWorld.lastStageId == my.stageId)
			{
				mMap.ShowIconOnCheckpoint(my.worldId);
			}
			else
			{
				mMap.ShowIconOnStage(my.stageId + 1);
			}
		}

		public override int StartingStage
		{
			get
			{
				if (mFocusStage > 0)
				{
					return mFocusStage;
				}
				var my = ModelCacheHelper.GetUser().my;
				var myWorld = ModelCacheHelper.GetWorldList()[my.worldId];
				// At the world's last stage the camera stays on the current stage, because there
				// is no next stage in this world.
				if (myWorld.lastStageId == my.stageId)
				{
					return my.stageId;
				}
				else
				{
					return my.stageId + 1;
				}
			}
		}

		public override IEnumerator Execute(EX2D_GUIController gui)
		{
			yield break;
		}
	}
}
