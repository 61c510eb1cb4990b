// Stand-in for the game's server: worlds, stages, items, presents, missions and event missions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		void AddGameRoutes()
		{
			routes["/world/list"] = r => new { worlds = Content.Worlds.Select(w => new { w.id, w.firstStageId, w.lastStageId }).ToList() };
			routes["/world/unlock-info"] = r => {
				World next = NextWorld(r);
				List<string> approvers;
				r.Me.Approvers.TryGetValue(next.id - 1, out approvers);
				return new { id = next.id - 1, unlockFacebookAccounts = approvers ?? new List<string>(), maxStar = next.unlockStars, myStar = r.Me.TotalStars };
			};
			routes["/world/unlock-star"] = r => {
				World next = Unlockable(r);
				if (r.Me.TotalStars < next.unlockStars) throw new ApiError(12008, "not enough stars");
				r.Me.WorldId = next.id;
				return My(r.Me);
			};
			routes["/world/unlock-facebook"] = r => {
				World next = Unlockable(r);
				List<string> approvers;
				if (!r.Me.Approvers.TryGetValue(next.id - 1, out approvers) || approvers.Count < 3) throw new ApiError(12007, "not enough friends");
				r.Me.WorldId = next.id;
				return My(r.Me);
			};
			routes["/world/unlock-approve"] = r => {
				int world = r.Int("worldId");
				if (world <= 0 || r["facebookAccount"] == "") throw new ApiError(12003, "empty param");
				// the caller accepts the unlock help that the friend (facebookAccount) sent for this world
				User me = r.Me, helper = UserByFacebook(r["facebookAccount"]);
				if (me.FacebookAccount == null || helper == null) throw new ApiError(12005, "no such user");
				if (helper == me) throw new ApiError(12004, "same user");
				if (!me.Approvers.ContainsKey(world)) me.Approvers[world] = new List<string>();
				if (!me.Approvers[world].Contains(helper.FacebookAccount)) me.Approvers[world].Add(helper.FacebookAccount);
				return Empty;
			};

			routes["/stage/info"] = r => StageJson(StageParam(r), r.Me);
			routes["/stage/play"] = StagePlay;
			routes["/stage/clear"] = StageClear;

			routes["/item/list"] = r => new { items = ItemsOf(r.Me) };
			routes["/item/use"] = r => {
				string[] ids = r.List("itemIds");
				if (ids.Length == 0) throw new ApiError(9002, "empty param");
				if (r.Int("stageId") != 0 && Content.StageOf(r.Int("stageId")) == null) throw new ApiError(9004, "no such stage");
				foreach (var g in ids.GroupBy(s => s))
				{
					int id, have;
					if (!int.TryParse(g.Key, out id) || !Content.ItemIds.Contains(id)) throw new ApiError(9001, "no such item");
					if (!r.Me.Items.TryGetValue(id, out have) || have < g.Count()) throw new ApiError(9003, "not enough items");
				}
				foreach (string s in ids) r.Me.AddItem(int.Parse(s), -1);
				return new { items = ItemsOf(r.Me) };
			};

			routes["/present/list"] = r => new { presents = r.Me.Presents.Where(p => !p.accepted)
				.Select(p => new { p.id, myPresentType = p.type, myPresentId = p.itemId, presentText = p.text }).ToList() };
			routes["/present/accept"] = r => {
				if (r.Int("presentId") <= 0) throw new ApiError(11001, "empty param");
				Present p = r.Me.Presents.FirstOrDefault(x => x.id == r.Int("presentId"));
				if (p == null) throw new ApiError(11002, "no such present");
				if (p.accepted) throw new ApiError(11003, "already accepted");
				if (p.type == 1) r.Me.AddItem(p.itemId, p.count);
				else if (p.type == 2) foreach (int[] i in Content.ItemSets[p.itemId]) r.Me.AddItem(i[0], i[1] * p.count);
				else if (p.type == 3) r.Me.Money += p.count;
				else throw new ApiError(11004, "unknown present type");
				p.accepted = true;
				return new { items = ItemsOf(r.Me), my = My(r.Me) };
			};

			routes["/mission/list"] = r => {
				DateTime now = Clock();
				int toMidnight = (int)(now.Date.AddDays(1) - now).TotalSeconds;
				return new {
					missions = Content.Missions.Where(m => !ClearedToday(r.Me, m.id)).Select(m => new {
						m.id, m.name, m.limitType, m.limitValue, m.reward.rewardType, m.reward.rewardId, m.reward.rewardCount,
						m.reward.rewardName, remainingTime = toMidnight }).ToList(),
					eventMissions = Content.EventMissions.Where(e => EventEnd(e) > now).Select(e => new {
						e.id, e.name, e.limitType, e.limitValue, clearCount = EventClears(r.Me, e.id), rewards = new { data = e.rewards },
						e.thumbnail, remainingTime = (int)(EventEnd(e) - now).TotalSeconds }).ToList() };
			};
			routes["/mission/play"] = r => {
				Mission m = Content.Missions.FirstOrDefault(x => x.id == r.Int("missionId"));
				if (r.Int("missionId") <= 0 || r["token"] == "") throw new ApiError(15001, "empty param");
				if (m == null) throw new ApiError(15002, "no such mission");
				if (ClearedToday(r.Me, m.id)) throw new ApiError(15006, "already cleared today");
				Start(r, "mission", m.id, 1, 15011, 15010, 15012);
				return new { my = My(r.Me) };
			};
			routes["/mission/clear"] = r => {
				int id = Finish(r, "mission", 15014, 15015);
				Mission m = Content.Missions.First(x => x.id == id);
				r.Me.Grant(m.reward.rewardType, m.reward.rewardId, m.reward.rewardCount);
				r.Me.MissionCleared[m.id] = Clock();
				return new { my = My(r.Me), items = ItemsOf(r.Me) };
			};
			routes["/event-mission/play"] = r => {
				EventMission e = Content.EventMissions.FirstOrDefault(x => x.id == r.Int("eventMissionId"));
				if (r.Int("eventMissionId") <= 0 || r["token"] == "") throw new ApiError(16001, "empty param");
				if (e == null) throw new ApiError(16002, "no such event mission");
				if (EventEnd(e) <= Clock()) throw new ApiError(16005, "event is over");
				Start(r, "event", e.id, 1, 16011, 16010, 16012);
				return new { my = My(r.Me) };
			};
			routes["/event-mission/clear"] = r => {
				int id = Finish(r, "event", 16014, 16015);
				EventMission e = Content.EventMissions.First(x => x.id == id);
				int count = r.Me.EventClears[e.id] = EventClears(r.Me, e.id) + 1;
				Reward w = e.rewards.FirstOrDefault(x => x.clearCount == count) ?? e.rewards.First(x => x.clearCount == 0);
				r.Me.Grant(w.rewardType, w.rewardId, w.rewardCount);
				return new { my = My(r.Me), items = ItemsOf(r.Me), equipments = EquipmentsOf(r.Me) };
			};
		}

		object StageJson(Stage s, User u)
		{
			return new { s.id, s.worldId, s.requiredAction, s.roomCount, s.limitType, s.limitValue, s.continueValue,
				s.condition1, s.condition2, s.condition3, s.tutorialRoom, s.defaultMoney, s.clearMoney,
				score = u.Scores.ContainsKey(s.id) ? u.Scores[s.id] : 0, star = u.Stars.ContainsKey(s.id) ? u.Stars[s.id] : 0 };
		}

		static Stage StageParam(Req r)
		{
			if (r.Int("stageId") <= 0) throw new ApiError(5001, "empty param");
			Stage s = Content.StageOf(r.Int("stageId"));
			if (s == null) throw new ApiError(5002, "no such stage");
			return s;
		}

		object StagePlay(Req r)
		{
			Stage s = StageParam(r);
			if (r["token"] == "") throw new ApiError(5001, "empty param");
			if (s.id > r.Me.StageId + 1 || s.worldId > r.Me.WorldId) throw new ApiError(5004, "stage is locked");
			Suit suit = Start(r, "stage", s.id, s.requiredAction, 5004, 5004, 5007);
			return new { my = My(r.Me), equipment = suit, boostValue = 0 };
		}

		// A play begins: the suit must be owned and paid for (its cost in money), the action spent, the token kept.
		Suit Start(Req r, string kind, int id, int action, int noSuit, int noMoney, int noAction)
		{
			User u = r.Me;
			Suit suit = Content.SuitOf(r.Int("equipmentId"));
			if (suit == null || !u.Suits.Contains(suit.id)) throw new ApiError(noSuit, "suit not owned");
			if (u.Money < suit.cost) throw new ApiError(noMoney, "not enough money for the suit");
			u.Recover(Clock());
			if (u.Action < action) throw new ApiError(noAction, "not enough action");
			if (u.Action >= u.MaxAction) u.RecoverFrom = Clock();
			u.Action -= action;
			u.Money -= suit.cost;
			u.Play = new Play { kind = kind, id = id, token = r["token"] };
			return suit;
		}

		// A play ends: the token must be the one of the current play; one-shot clears are counted.
		int Finish(Req r, string kind, int noPlay, int mismatch)
		{
			Play p = r.Me.Play;
			if (p == null || p.kind != kind) throw new ApiError(noPlay, "nothing is being played");
			if (p.token != r["token"]) throw new ApiError(mismatch, "token does not match");
			r.Me.Play = null;
			r.Me.OneShotCount += Math.Max(0, r.Int("oneShotCount"));
			return p.id;
		}

		object StageClear(Req r)
		{
			User u = r.Me;
			if (r["score"] == "" || r["token"] == "") throw new ApiError(5001, "empty param");
			if (r.Int("score") < 0) throw new ApiError(5011, "invalid score");
			Stage s = Content.StageOf(Finish(r, "stage", 5009, 5010));
			int score = r.Int("score");
			int star = new[] { s.condition1, s.condition2, s.condition3 }.Count(c => score >= c);
			bool first = !u.Stars.ContainsKey(s.id);
			u.Stars[s.id] = Math.Max(star, first ? 0 : u.Stars[s.id]);
			u.Scores[s.id] = Math.Max(score, u.Scores.ContainsKey(s.id) ? u.Scores[s.id] : 0);
			u.Money += s.defaultMoney + (first ? s.clearMoney : 0);
			u.StageId = Math.Max(u.StageId, s.id);
			object equipment = new { id = 0 };
			if (first && s.rewardSuit > 0 && !u.Suits.Contains(s.rewardSuit))
			{
				u.Suits.Add(s.rewardSuit);
				u.StageRewards.Remove(s.id);
				equipment = Content.SuitOf(s.rewardSuit);
			}
			var worldComplete = new List<object>();
			if (first && Content.WorldOf(s.worldId).lastStageId == s.id && u.Achievements.Add(100 + s.worldId)) worldComplete.Add(new { id = 100 + s.worldId });
			return new { my = My(u), star, equipment, worldCompleteAchievements = worldComplete,
				oneShotAchievements = Reached(u, Content.OneShotAchievements, u.OneShotCount) };
		}

		// worldId = the world whose checkpoint is passed; the answer is about the world after it.
		World NextWorld(Req r)
		{
			if (r.Int("worldId") <= 0 || Content.WorldOf(r.Int("worldId")) == null) throw new ApiError(12001, "empty param");
			World next = Content.WorldOf(r.Int("worldId") + 1);
			if (next == null) throw new ApiError(12009, "no world after this one");
			return next;
		}

		World Unlockable(Req r)
		{
			World next = NextWorld(r);
			User u = r.Me;
			if (u.WorldId >= next.id) throw new ApiError(12002, "already unlocked");
			if (u.WorldId != next.id - 1 || u.StageId < Content.WorldOf(u.WorldId).lastStageId) throw new ApiError(12009, "world not completed");
			return next;
		}

		bool ClearedToday(User u, int mission)
		{
			DateTime at;
			return u.MissionCleared.TryGetValue(mission, out at) && at.Date == Clock().Date;
		}

		static int EventClears(User u, int id)
		{
			int n;
			u.EventClears.TryGetValue(id, out n);
			return n;
		}

		DateTime EventEnd(EventMission e)
		{
			return started.Date.AddDays(e.days);
		}
	}
}
