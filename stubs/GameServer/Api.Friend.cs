// Stand-in for the game's server: Facebook friends, energy requests, stage ranking and invitations.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		void AddFriendRoutes()
		{
			// The friends' Facebook ids: answers which of them play, with their progress.
			routes["/friend/set-facebook-ids"] = r => {
				User me = Connected(r);
				me.Friends = r.List("facebookAccounts").Distinct().ToList();
				foreach (string a in me.Friends) if (UserByFacebook(a) == null) FriendPlayer(a);
				List<User> players = FriendsOf(me).ToList();
				return new {
					users = players.Select(u => new { userId = u.Id, facebookAccount = u.FacebookAccount, stageId = u.StageId }).ToList(),
					facebookFriendAchievements = Reached(me, Content.FriendAchievements, players.Count) };
			};
			routes["/friend/stage-ranking"] = r => {
				Stage s = StageParam(r);
				User me = Connected(r);
				var ranked = FriendsOf(me).Concat(new[] { me }).Where(u => u.Stars.ContainsKey(s.id)).OrderByDescending(u => u.Scores[s.id]).ToList();
				return new { rankings = ranked.Select((u, i) => new {
					userId = u.Id, facebookAccount = u.FacebookAccount, stageId = s.id, score = u.Scores[s.id], rank = i + 1 }).ToList() };
			};

			// Asking a friend for energy: once per RequireInterval seconds for each friend.
			routes["/friend/require"] = r => {
				string account = r["facebookAccount"];
				if (account == "") throw new ApiError(4001, "empty facebook account");
				if (UserByFacebook(account) == null) throw new ApiError(4006, "no such player");
				DateTime at;
				if (r.Me.Required.TryGetValue(account, out at) && (Clock() - at).TotalSeconds < Content.RequireInterval)
					throw new ApiError(4005, "asked too recently");
				r.Me.Required[account] = Clock();
				return Empty;
			};
			routes["/friend/required-list"] = r => new { requiredList = r.Me.Required
				.Where(q => (Clock() - q.Value).TotalSeconds < Content.RequireInterval).Select(q => q.Key).ToList() };
			// A friend's energy received: one action, up to the maximum.
			routes["/friend/require-accept"] = r => {
				if (r["facebookAccount"] == "") throw new ApiError(4008, "empty data");
				User me = r.Me;
				me.Recover(Clock());
				if (me.Action >= me.MaxAction) throw new ApiError(4007, "action is full");
				me.Action++;
				if (me.Action >= me.MaxAction) me.RecoverFrom = Clock();
				return My(me);
			};

			routes["/invite/check"] = r => new { facebookAccounts = Invitees(r).Where(a => !r.Me.Invited.Contains(a)).ToList() };
			routes["/invite/reserve"] = r => {
				foreach (string a in Invitees(r)) r.Me.Invited.Add(a);
				return Empty;
			};
		}

		static User Connected(Req r)
		{
			if (r.Me.FacebookAccount == null) throw new ApiError(4001, "facebook is not connected");
			return r.Me;
		}

		// A friend who plays, new to this server: a player with that Facebook account and progress computed from it.
		void FriendPlayer(string account)
		{
			User u = NewUser(null);
			u.FacebookAccount = account;
			long n;
			long.TryParse(account, out n);
			foreach (Stage s in Content.Stages.Take(1 + (int)(n % Content.Stages.Length)))
			{
				int score = (int)(s.limitValue * ((n + s.id) % 10) / 10);
				u.Scores[s.id] = score;
				u.Stars[s.id] = new[] { s.condition1, s.condition2, s.condition3 }.Count(c => score >= c);
				u.StageId = s.id;
				u.WorldId = s.worldId;
			}
		}

		IEnumerable<User> FriendsOf(User me)
		{
			return Users.Where(u => u != me && u.FacebookAccount != null && me.Friends.Contains(u.FacebookAccount));
		}

		static string[] Invitees(Req r)
		{
			string[] accounts = r.List("facebookAccounts");
			if (accounts.Length == 0) throw new ApiError(10001, "empty param");
			if (accounts.Length > 50) throw new ApiError(10002, "too many");
			return accounts;
		}
	}
}
