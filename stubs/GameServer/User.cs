// Stand-in for the game's server: one player's state, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class Present { public int id, type, itemId, count; public string text; public bool accepted; }

	// The stage or mission being played: /stage/play (and the mission plays) store it, the clear must send the token back.
	public class Play { public string kind, token; public int id; }

	public class User
	{
		public int Id;
		public string DeviceId;
		public DateTime Created;
		public bool Banned;

		// my: energy recovers 1 per RefreshInterval seconds from RecoverFrom while below MaxAction.
		public int Action = Content.MaxAction, MaxAction = Content.MaxAction, RefreshInterval = Content.RefreshInterval;
		public DateTime RecoverFrom;
		public int Money = Content.StartMoney, WorldId = 1, StageId, OneShotCount;

		public Dictionary<int, int> Stars = new Dictionary<int, int>(), Scores = new Dictionary<int, int>();
		public Dictionary<int, int> Items = new Dictionary<int, int> { { 1, 2 }, { 2, 1 }, { 3, 1 }, { 4, 1 }, { 5, 0 } };
		public List<int> Suits = new List<int> { 1, 2 };
		public List<int> StageRewards = Content.Stages.Where(s => s.rewardSuit > 0).Select(s => s.id).ToList();
		public List<Present> Presents = new List<Present>();
		public Play Play;
		public Dictionary<int, DateTime> MissionCleared = new Dictionary<int, DateTime>();
		public Dictionary<int, int> EventClears = new Dictionary<int, int>();
		public HashSet<int> Achievements = new HashSet<int>(), Uploaded = new HashSet<int>();

		// Facebook: own account, friends' accounts (set by the client), energy asked of whom and when, invited, unlock approvers per world.
		public string FacebookAccount;
		public List<string> Friends = new List<string>();
		public Dictionary<string, DateTime> Required = new Dictionary<string, DateTime>();
		public HashSet<string> Invited = new HashSet<string>();
		public Dictionary<int, List<string>> Approvers = new Dictionary<int, List<string>>();

		// settings, age, registration
		public bool Stopper;
		public string SafetyPassword;
		public int BirthYear, BirthMonth;
		public string Mail, MailPassword, SecretAnswer;
		public int SecretQuestion;
		public string Google, GoogleKey, GooglePassword;
		public string DeviceToken;
		public List<string> Log = new List<string>();

		public int TotalStars { get { return Stars.Values.Sum(); } }

		public void Recover(DateTime now)
		{
			if (Action >= MaxAction) { RecoverFrom = now; return; }
			int n = (int)((now - RecoverFrom).TotalSeconds / RefreshInterval);
			Action = Math.Min(MaxAction, Action + n);
			RecoverFrom = Action >= MaxAction ? now : RecoverFrom.AddSeconds(n * RefreshInterval);
		}

		// seconds to the next point (0 when full); call after Recover
		public int Rest(DateTime now)
		{
			return Action >= MaxAction ? 0 : (int)Math.Ceiling(RefreshInterval - (now - RecoverFrom).TotalSeconds);
		}

		public void AddItem(int id, int count)
		{
			int have;
			Items.TryGetValue(id, out have);
			Items[id] = have + count;
		}

		// a reward of a mission (MissionModel.RewardType) or a present
		public void Grant(int type, int id, int count)
		{
			if (type == Content.GEM) Money += count;
			else if (type == Content.ITEM) AddItem(id, count);
			else if (type == Content.SUITS && !Suits.Contains(id)) Suits.Add(id);
		}
	}
}
