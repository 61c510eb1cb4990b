// Stand-in for the game's server: the content table (worlds, stages, suits, items, products, missions, presents).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class World { public int id, firstStageId, lastStageId, unlockStars; }

	// Field names as StageModel (score and star are the user's, added when answering); rewardSuit stays on the server.
	public class Stage
	{
		public int id, worldId, requiredAction = 1, roomCount, limitType, limitValue, continueValue;
		public int condition1, condition2, condition3, tutorialRoom, defaultMoney, clearMoney, rewardSuit;
	}

	// Field names as EquipmentModel.
	public class Suit { public int id, type, value, effect, cost; public string name, desc; }

	public class Product { public int id, itemId; public string productId; }

	// Field names as RewardModel.
	public class Reward { public int clearCount, rewardType, rewardId, rewardCount; public string rewardName; }

	public class Mission { public int id, limitType, limitValue; public string name; public Reward reward; }

	public class EventMission { public int id, limitType, limitValue, days; public string name, thumbnail; public Reward[] rewards; }

	public static class Content
	{
		public const int TIME = 1, SHOT = 2;          // StageModel.LimitType
		public const int GEM = 1, ITEM = 2, SUITS = 3; // MissionModel.RewardType
		public const int MaxAction = 5, RefreshInterval = 300, StartMoney = 100, RequireInterval = 3600;

		public static readonly World[] Worlds = {
			new World { id = 1, firstStageId = 1, lastStageId = 3 },
			new World { id = 2, firstStageId = 4, lastStageId = 6, unlockStars = 6 },
			new World { id = 3, firstStageId = 7, lastStageId = 9, unlockStars = 14 },
		};

		// score = what is left of the limit at the clear (ms of time or shots); a star per condition reached.
		public static readonly Stage[] Stages = {
			new Stage { id = 1, worldId = 1, roomCount = 2, limitType = TIME, limitValue = 60000, continueValue = 10000, condition2 = 20000, condition3 = 40000, defaultMoney = 10, clearMoney = 30 },
			new Stage { id = 2, worldId = 1, roomCount = 3, limitType = SHOT, limitValue = 10, continueValue = 3, condition2 = 3, condition3 = 6, defaultMoney = 10, clearMoney = 30 },
			new Stage { id = 3, worldId = 1, roomCount = 3, limitType = TIME, limitValue = 90000, continueValue = 15000, condition2 = 30000, condition3 = 60000, defaultMoney = 15, clearMoney = 50, rewardSuit = 3 },
			new Stage { id = 4, worldId = 2, roomCount = 3, limitType = SHOT, limitValue = 12, continueValue = 3, condition2 = 4, condition3 = 8, defaultMoney = 15, clearMoney = 40 },
			new Stage { id = 5, worldId = 2, roomCount = 4, limitType = TIME, limitValue = 90000, continueValue = 15000, condition2 = 30000, condition3 = 60000, defaultMoney = 15, clearMoney = 40 },
			new Stage { id = 6, worldId = 2, roomCount = 4, limitType = SHOT, limitValue = 15, continueValue = 3, condition2 = 5, condition3 = 10, defaultMoney = 20, clearMoney = 60, rewardSuit = 4 },
			new Stage { id = 7, worldId = 3, roomCount = 4, limitType = TIME, limitValue = 120000, continueValue = 20000, condition2 = 40000, condition3 = 80000, defaultMoney = 20, clearMoney = 50 },
			new Stage { id = 8, worldId = 3, roomCount = 5, limitType = SHOT, limitValue = 18, continueValue = 3, condition2 = 6, condition3 = 12, defaultMoney = 20, clearMoney = 50 },
			new Stage { id = 9, worldId = 3, roomCount = 5, limitType = TIME, limitValue = 150000, continueValue = 20000, condition2 = 50000, condition3 = 100000, defaultMoney = 25, clearMoney = 80, rewardSuit = 5 },
		};

		// type = SkillController.SkillType; value = skill parameter (ms); effect = effect variant.
		public static readonly Suit[] Suits = {
			new Suit { id = 1, type = 1, name = "Standard Suit", desc = "No skill." },
			new Suit { id = 2, type = 6, value = 3000, cost = 20, name = "H-Ray Suit", desc = "Fires a horizontal ray." },
			new Suit { id = 3, type = 7, value = 3000, effect = 3, cost = 30, name = "V-Ray Suit", desc = "Fires a vertical ray." },
			new Suit { id = 4, type = 3, value = 5000, effect = 2, cost = 40, name = "Block Shot Suit", desc = "Shoots through a block." },
			new Suit { id = 5, type = 8, value = 3, effect = 1, cost = 50, name = "Flash Suit", desc = "Flashes the room." },
			new Suit { id = 6, type = 9, value = 1111, effect = 10, cost = 60, name = "Trace Suit", desc = "Traces the laser." },
			new Suit { id = 7, type = 2, value = 3000, cost = 20, name = "Lasting Shot Suit", desc = "Keeps firing the laser." },
			new Suit { id = 8, type = 4, value = 5000, cost = 20, name = "Blast Shot Suit", desc = "Shoots a blast through the blocks." },
			new Suit { id = 9, type = 5, cost = 30, name = "Beat Ray Suit", desc = "Fires the laser to the beat." },
			new Suit { id = 10, type = 12, cost = 30, name = "Cross Blade Suit", desc = "Throws a blade through the blocks." },
		};

		public static readonly int[] ItemIds = { 1, 2, 3, 4, 5, 101, 102, 1001, 1002, 1003, 1004, 1005 };

		// ids = PaymentId; itemId = the item an item product sells (the store shows its own prices).
		public static readonly Product[] Products = {
			P(1, "life"), P(2, "unlock"), P(3, "time"), P(4, "bullet"),
			P(5, "slow", 1), P(6, "laser", 2), P(7, "yellow", 3), P(8, "red", 4), P(9, "green", 5),
			P(10, "yellow_p", 3), P(11, "red_p", 4), P(12, "green_p", 5),
		};

		static Product P(int id, string name, int itemId = 0)
		{
			return new Product { id = id, productId = "jp.brarovik.zennotec." + name, itemId = itemId };
		}

		public static readonly Mission[] Missions = {
			new Mission { id = 1, name = "Beat the clock", limitType = TIME, limitValue = 60000, reward = new Reward { rewardType = GEM, rewardCount = 30, rewardName = "Gems" } },
			new Mission { id = 2, name = "Sharpshooter", limitType = SHOT, limitValue = 8, reward = new Reward { rewardType = ITEM, rewardId = 2, rewardCount = 1, rewardName = "IR Laser" } },
		};

		// rewards: the reward of the n-th clear; clearCount 0 = the reward of any later clear. One per count, in order,
		// as Cell_Mission shows the icon of the next clear's reward with the name of the next listed one.
		public static readonly EventMission[] EventMissions = {
			new EventMission { id = 1, name = "Laser Festival", limitType = SHOT, limitValue = 10, days = 7,
				thumbnail = "http://i.gameapp.example/img/event/1.png", rewards = new[] {
				new Reward { clearCount = 0, rewardType = GEM, rewardCount = 10, rewardName = "Gems" },
				new Reward { clearCount = 1, rewardType = GEM, rewardCount = 10, rewardName = "Gems" },
				new Reward { clearCount = 2, rewardType = ITEM, rewardId = 1, rewardCount = 2, rewardName = "Slow Bomb" },
				new Reward { clearCount = 3, rewardType = SUITS, rewardId = 6, rewardCount = 1, rewardName = "Trace Suit" } } },
			new EventMission { id = 2, name = "Suit Parade", limitType = TIME, limitValue = 90000, days = 7,
				thumbnail = "http://i.gameapp.example/img/event/2.png", rewards = new[] {
				new Reward { clearCount = 0, rewardType = GEM, rewardCount = 10, rewardName = "Gems" },
				new Reward { clearCount = 1, rewardType = SUITS, rewardId = 7, rewardCount = 1, rewardName = "Lasting Shot Suit" },
				new Reward { clearCount = 2, rewardType = SUITS, rewardId = 8, rewardCount = 1, rewardName = "Blast Shot Suit" },
				new Reward { clearCount = 3, rewardType = SUITS, rewardId = 9, rewardCount = 1, rewardName = "Beat Ray Suit" },
				new Reward { clearCount = 4, rewardType = SUITS, rewardId = 10, rewardCount = 1, rewardName = "Cross Blade Suit" } } },
		};

		// PresentModel.PRESENT_TYPE.TYPE_ITEM_SET: set id -> (item id, count)
		public static readonly Dictionary<int, int[][]> ItemSets = new Dictionary<int, int[][]> {
			{ 1, new[] { new[] { 3, 1 }, new[] { 4, 1 }, new[] { 5, 1 } } },
		};

		// achievement ids: 100 + world id when a world is completed; one-shot totals; player friends.
		public static readonly int[][] OneShotAchievements = { new[] { 10, 201 }, new[] { 50, 202 }, new[] { 100, 203 } };
		public static readonly int[][] FriendAchievements = { new[] { 1, 301 }, new[] { 5, 302 }, new[] { 10, 303 } };

		public static World WorldOf(int id) { return Worlds.FirstOrDefault(w => w.id == id); }
		public static Stage StageOf(int id) { return Stages.FirstOrDefault(s => s.id == id); }
		public static Suit SuitOf(int id) { return Suits.FirstOrDefault(s => s.id == id); }
		public static Product ProductOf(string productId) { return Products.FirstOrDefault(p => p.productId == productId); }
	}
}
