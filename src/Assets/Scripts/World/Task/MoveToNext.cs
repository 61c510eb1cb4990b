/*
 * A map task that moves the player's icon from the current stage to the next one. It can then open
 * a follow-up menu: an unlock request at a world's last stage, an energy prompt when energy is
 * empty, or otherwise the next stage's info. After a successful unlock it runs a second move.
 */
using UnityEngine;
using System.Collections;

namespace World
{
	// 次のステージへ
	public class MoveToNext : World_Task
	{
		bool mOpenMenu = false;

		public MoveToNext(World_MapRoot map, bool openMenu) : base(map)
		{
			mOpenMenu = openMenu;
		}

		public override void Prepare()
		{
			var currentStageId = ModelCacheHelper.GetUser().my.stageId;
			var lastStageId = ModelCacheHelper.GetWorldList().Last.lastStageId;

			mMap.ShowIconOnStage(currentStageId);
			mMap.ShowStage(currentStageId);
			// The next stage is hidden only if one exists before the last world's last stage. For
			// example, current 12 and last 40 hides stage 13.
			if (currentStageId < lastStageId)
			{
				mMap.HideStage(currentStageId + 1);
			}
		}

		public override int StartingStage
		{
			get { return ModelCacheHelper.GetUser().my.stageId; }
		}

		public override IEnumerator Execute(EX2D_GUIController gui)
		{
			// 移動
			yield return gui.StartCoroutine(mMap.MoveToNext(ModelCacheHelper.GetUser().my));


			if (mOpenMenu)
			{
				gui.PushControllerState();
				gui.ControllerEnabled = false;

				// Every branch below clears poling and pops the controller state in its close
				// callback, and the loop after them waits for that.
				var poling = true;
				var toNextWorld = false;
				var my = ModelCacheHelper.GetUser().my;
				var myWorld = ModelCacheHelper.GetWorldList()[my.worldId];
				// At the world's final stage, the unlock result decides whether the second move
				// into the next world runs.
				if (my.stageId == myWorld.lastStageId)
				{
					Menu_RequestUnlock.Open(my.worldId, (unlocked) =>
					{
						poling = false;
						gui.PopControllerState();
						toNextWorld = unlocked;
					});
				}
				else if (EnergyManager.GetInstance().IsEmpty)
				{
					// スポーツドリンクが足りないダイアログ
					Singleton<MenuManager>.GetInstance().Open<Menu_RequestEnergy>(() =>
					{
						poling = false;
						gui.PopControllerState();
					});
				}
				else
				{
					// タップ待ち
					Menu_StageInfo.Open(my.stageId + 1, () =>
					{
						// ステージ情報ダイアログ
						poling = false;
						gui.PopControllerState();
					});
				}
				while (poling)
				{
					yield return null;
				}

				if (toNextWorld)
				{
					TrackHelper.TrackMilestone(Milestone.Unlocked);
					// The user model is fetched again here, so the second move uses the data as it
					// stands after the unlock.
					yield return gui.StartCoroutine(mMap.MoveToNext(ModelCacheHelper.GetUser().my));
				}
			}
		}
	}
}
