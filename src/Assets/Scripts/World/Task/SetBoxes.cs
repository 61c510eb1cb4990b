/*
 * Places reward boxes on the map from the user's stageRewards list. It shows boxes up to the
 * current stage and either puts the next upcoming box in place at once or, when animating, leaves
 * it for Execute to make appear.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

namespace World
{
	// 報酬BOXの設定
	public class SetBoxes : World_Task
	{
		bool mAnimate = false;

		public SetBoxes(World_MapRoot map, bool animate) : base(map)
		{
			mAnimate = animate;
		}

		public override void Prepare()
		{
			var user = ModelCacheHelper.GetUser();
			var next = getNextPresentStage();
			foreach (var stageId in user.stageRewards)
			{
				if (stageId <= user.my.stageId)
				{
					// getNextPresentStage returns the smallest reward stage if all of them are
					// passed. In that case, with animation on, this skips that smallest box here
					// and Execute makes it appear.
					if (stageId == next && mAnimate)
					{
						// アニメーションを伴う場合は表示しない
						continue;
					}
	
					mMap.PutPresentBox(stageId);
				}
			}
			// The next box is placed now only when it is still ahead of the player and no
			// animation is requested.
			if (user.my.stageId < next && !mAnimate)
			{
				// アニメーションを伴わない場合は報酬に到達したら即座に表示する
				mMap.PutPresentBox(next);
			}
		}

		public override int StartingStage
		{
			get
			{
				if (!mAnimate)
				{
					// アニメーションを伴わない場合はステージ演出の障害となるため、ステージ番号は発生しない
					return 0;
				}
				return getNextPresentStage();
			}
		}

		public override IEnumerator Execute(EX2D_GUIController gui)
		{
			var user = ModelCacheHelper.GetUser();
			if (user.stageRewards.Count == 0)
			{
				// 報酬BOXがない
				yield break;
			}

			var target = getNextPresentStage();
			if (target > 0 && mAnimate)
			{
				// 次の報酬BOXを出現
				yield return gui.StartCoroutine(mMap.AppearPresentBox(target));
			}
		}

		/// <summary>
		/// Returns the smallest reward stage above the player's stage, or the smallest of all of
		/// them if none is ahead, or 0 if there are none. With rewards {5, 10, 20}, stage 7 gives
		/// 10 and stage 25 gives 5.
		/// </summary>
		int getNextPresentStage()
		{
			var user = ModelCacheHelper.GetUser();
			if (user.stageRewards.Count == 0)
			{
				return 0;
			}
			else
			{
				var nextStages = user.stageRewards
					.Where(stageId => stageId > user.my.stageId)
					.ToArray();
				if (nextStages.Length > 0)
				{
					return Mathf.Min(nextStages);
				}
				else
				{
					return Mathf.Min(user.stageRewards.ToArray());
				}
			}
		}
	}
}
