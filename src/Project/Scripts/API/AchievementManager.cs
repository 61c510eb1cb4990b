/*
 * Unlocks each listed achievement through GooglePlusService and starts an API_AchievementUpload
 * for its id, parenting each upload object under this manager's transform.
 */
using System.Collections.Generic;

/// <summary>
/// サーバーが達成を返したアチーブメントを Google Play で解除し、解除済みをサーバーに送る
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
	public void UnlockAchievements(List<AchievementModel> achievements)
	{
		// A null list or a signed-out player skips the whole list; nothing is kept to retry later.
		if (achievements == null || !Singleton<GooglePlusService>.GetInstance().IsSignedIn())
		{
			return;
		}
		foreach (var achievement in achievements)
		{
			int id = achievement.id;
			Singleton<GooglePlusService>.GetInstance().UnlockAchievement(id);
			// シーンを読み込み直しても送れるように、常駐するこのオブジェクトの下に置く
			API_AchievementUpload.Connect(id, null, null).transform.parent = transform;
		}
	}
}
