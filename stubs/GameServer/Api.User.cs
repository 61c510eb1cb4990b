// Stand-in for the game's server: user, registration, settings, age, payments and logging endpoints.
using System;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		static readonly object Empty = new { };

		void AddUserRoutes()
		{
			routes["/user/create"] = UserCreate;
			routes["/user/login"] = r => { Bind(r, r.Me); return UserJson(r.Me); };
			routes["/user/refresh"] = r => UserJson(r.Me);
			routes["/user/status"] = UserStatus;
			routes["/user/connect-facebook"] = ConnectFacebook;
			routes["/user/connect-facebook-check"] = r => new { isChecked = UserByFacebook(r["facebookAccount"]) != null };
			routes["/user/disconnect-facebook"] = r => {
				if (r.Me.FacebookAccount == null) throw new ApiError(3010, "no facebook user");
				r.Me.FacebookAccount = null;
				r.Me.Friends.Clear();
				return Empty;
			};
			routes["/user/launchapp"] = r => Record(r, "launchapp a=" + r["a"] + " p=" + r["p"] + " c=" + r["c"] + " uuid=" + r["trackingUUID"]);

			routes["/register/my"] = RegisterMy;
			routes["/register/create-zennotec-account"] = CreateZennotec;
			routes["/register/auth-zennotec"] = r => {
				if (r["email"] == "" || r["password"] == "") throw new ApiError(14011, "empty account");
				User u = Users.FirstOrDefault(x => x.Mail == r["email"]);
				if (u == null) throw new ApiError(14012, "not registered");
				if (u.MailPassword != r["password"]) throw new ApiError(14013, "password does not match");
				Bind(r, u);
				return Empty;
			};
			routes["/register/change-zennotec-password"] = r => {
				User u = r.Me;
				if (u.Mail == null) throw new ApiError(14012, "not registered");
				if (u.MailPassword != r["password"]) throw new ApiError(14013, "password does not match");
				u.MailPassword = NewPassword(r["newPassword"], r["confirmPassword"], u.MailPassword);
				return Empty;
			};
			routes["/register/change-secret-question"] = r => {
				User u = r.Me;
				if (u.Mail == null) throw new ApiError(14012, "not registered");
				u.SecretQuestion = Question(r["secretQuestionType"]);
				u.SecretAnswer = Answer(r["secretQuestionAnswer"]);
				return Empty;
			};
			routes["/register/create-google-account"] = r => {
				if (r["account"] == "" || r["accountKey"] == "") throw new ApiError(14007, "empty google account");
				if (r.Me.Mail != null || r.Me.Google != null) throw new ApiError(14009, "already registered");
				if (Users.Any(x => x.Google == r["account"])) throw new ApiError(14008, "google account in use");
				r.Me.Google = r["account"];
				r.Me.GoogleKey = r["accountKey"];
				return Empty;
			};
			routes["/register/auth-google"] = r => {
				User u = GoogleUser(r);
				if (u.GoogleKey != r["accountKey"]) throw new ApiError(14010, "invalid google account");
				Bind(r, u);
				return Empty;
			};
			routes["/register/auth-google-for-ios"] = r => {
				User u = GoogleUser(r);
				if (u.GooglePassword == null) throw new ApiError(14005, "no google password");
				if (u.GooglePassword != r["password"]) throw new ApiError(14006, "password does not match");
				Bind(r, u);
				return Empty;
			};
			routes["/register/set-google-password"] = r => {
				User u = r.Me;
				if (u.Google == null) throw new ApiError(14004, "not registered");
				if (u.GooglePassword != null) throw new ApiError(14032, "password already set");
				u.GooglePassword = NewPassword(r["password"], r["confirmPassword"], null);
				return Empty;
			};
			routes["/register/change-google-password"] = r => {
				User u = r.Me;
				if (u.Google == null) throw new ApiError(14004, "not registered");
				if (u.GooglePassword == null) throw new ApiError(14034, "no google password");
				if (u.GooglePassword != r["password"]) throw new ApiError(14006, "password does not match");
				u.GooglePassword = NewPassword(r["newPassword"], r["confirmPassword"], u.GooglePassword);
				return Empty;
			};

			routes["/usersetting/my"] = r => Setting(r.Me);
			routes["/usersetting/update"] = r => {
				if (r["stopper"] != "on" && r["stopper"] != "off") throw new ApiError(7001, "empty param");
				r.Me.Stopper = r["stopper"] == "on";
				return Setting(r.Me);
			};
			routes["/usersetting/set-password"] = r => {
				if (r["password"] == "") throw new ApiError(7003, "empty password");
				if (r["confirmPassword"] == "") throw new ApiError(7004, "empty confirm password");
				if (r["password"].Length != 4) throw new ApiError(7007, "password must be 4 characters");
				if (r["password"] != r["confirmPassword"]) throw new ApiError(7006, "confirm password does not match");
				r.Me.SafetyPassword = r["password"];
				return Empty;
			};
			routes["/usersetting/reset-password"] = r => {
				if (r["password"] == "") throw new ApiError(7003, "empty password");
				if (r.Me.SafetyPassword != r["password"]) throw new ApiError(7005, "password does not match");
				r.Me.SafetyPassword = null;
				return Empty;
			};
			routes["/usersetting/check-password"] = r => {
				if (r["password"] == "") throw new ApiError(7003, "empty password");
				return new { isMatch = r.Me.SafetyPassword != null && r.Me.SafetyPassword == r["password"] };
			};

			routes["/userage/my"] = r => new { isSet = r.Me.BirthYear > 0 };
			routes["/userage/update-birthday"] = r => {
				DateTime now = Clock();
				int y = r.Int("year"), m = r.Int("month");
				if (y < 1900 || m < 1 || m > 12 || y * 12 + m > now.Year * 12 + now.Month) throw new ApiError(6001, "invalid birthday");
				r.Me.BirthYear = y;
				r.Me.BirthMonth = m;
				return Empty;
			};
			routes["/userage/check-purchase-limit"] = PurchaseLimit;

			routes["/payments/product-list"] = r => new { products = Content.Products.Select(ProductJson).ToList() };
			routes["/payments/product-info"] = r => {
				int[] ids = r.List("ids").Select(s => { int v; int.TryParse(s, out v); return v; }).ToArray();
				if (ids.Length == 0) throw new ApiError(13001, "empty param");
				return new { products = Content.Products.Where(p => ids.Contains(p.id)).Select(ProductJson).ToList() };
			};

			routes["/log/write"] = r => Record(r, "log type=" + r["type"] + " param=" + r["param"] + " count=" + r["count"] + " detail=" + r["detail"]);
			routes["/pushnotification/device/post"] = r => {
				User u = r.User ?? UserOf(r["mainToken"]);
				if (u == null) throw new ApiError(1002, "empty cookie");
				u.DeviceToken = r["deviceToken"];
				return Record(r, "device token " + r["deviceToken"] + " clientVer=" + r["clientVer"]);
			};
			routes["/achievement/upload"] = r => {
				int id = r.Int("achievementId");
				if (id <= 0) throw new ApiError(8001, "empty param");
				if (!r.Me.Uploaded.Add(id)) throw new ApiError(8003, "already uploaded");
				return Record(r, "achievement " + id);
			};
		}

		object Record(Req r, string line)
		{
			(r.User != null ? r.User.Log : Log).Add(line);
			return Empty;
		}

		object UserCreate(Req r)
		{
			if (r["d"] == "") throw new ApiError(3002, "empty device id");
			User u = UserByFacebook(r["facebookAccount"]);
			if (u == null)
			{
				u = NewUser(r["d"]);
				if (r["facebookAccount"] != "") u.FacebookAccount = r["facebookAccount"];
			}
			Bind(r, u);
			return UserJson(u);
		}

		object UserStatus(Req r)
		{
			User me = r.Me, u = Users.FirstOrDefault(x => x.Id == r.Int("id"));
			if (u == null) throw new ApiError(1001, "no such user");
			var products = Content.Products.Where(p => p.itemId > 0 && u == me).Select(p => new {
				id = p.id, productId = p.productId, isSale = 0, itemId = p.itemId, count = u.Items.ContainsKey(p.itemId) ? u.Items[p.itemId] : 0 });
			return new {
				id = u.Id, worldId = u.WorldId, stageId = u.StageId, oneShotCount = u.OneShotCount,
				star1Count = u.Stars.Values.Count(s => s == 1), star2Count = u.Stars.Values.Count(s => s == 2), star3Count = u.Stars.Values.Count(s => s == 3),
				elapsedDays = (int)(Clock() - u.Created).TotalDays, products = products.ToList() };
		}

		// Another user with this Facebook account: this device becomes that user. Otherwise the account is linked to this user.
		object ConnectFacebook(Req r)
		{
			string account = r["facebookAccount"];
			if (account == "") throw new ApiError(3007, "empty facebook account");
			User me = r.Me, owner = UserByFacebook(account);
			if (owner != null && owner != me) Bind(r, owner);
			else if (me.FacebookAccount != null && me.FacebookAccount != account) throw new ApiError(3008, "connected to another facebook account");
			else me.FacebookAccount = account;
			return UserJson(r.User);
		}

		object RegisterMy(Req r)
		{
			User u = r.Me;
			if (u.Mail != null) return new { type = 3, account = u.Mail, isSetPassword = true };
			if (u.Google != null) return new { type = 4, account = u.Google, isSetPassword = u.GooglePassword != null };
			if (u.FacebookAccount != null) return new { type = 2, account = u.FacebookAccount, isSetPassword = false };
			return new { type = 0, account = string.Empty, isSetPassword = false };
		}

		object CreateZennotec(Req r)
		{
			string mail = r["email"];
			if (mail == "") throw new ApiError(14014, "empty email");
			if (mail.Length > 256) throw new ApiError(14015, "email too long");
			if (r.Me.Mail != null || r.Me.Google != null) throw new ApiError(14009, "already registered");
			if (Users.Any(x => x.Mail == mail)) throw new ApiError(14024, "email already registered");
			string password = NewPassword(r["password"], r["confirmPassword"], null);
			int question = Question(r["secretQuestionType"]);
			r.Me.SecretAnswer = Answer(r["secretQuestionAnswer"]);
			r.Me.SecretQuestion = question;
			r.Me.Mail = mail;
			r.Me.MailPassword = password;
			return Empty;
		}

		static string NewPassword(string password, string confirm, string current)
		{
			if (password == "") throw new ApiError(14016, "empty password");
			if (confirm == "") throw new ApiError(14017, "empty confirm password");
			if (password.Length < 6) throw new ApiError(14018, "password too short");
			if (!password.All(char.IsLetterOrDigit)) throw new ApiError(14019, "invalid password");
			if (password != confirm) throw new ApiError(14020, "confirm password does not match");
			if (password == current) throw new ApiError(14029, "same as the current password");
			return password;
		}

		// SECRET_QUESTION_TYPE, sent as its number or its name
		static int Question(string type)
		{
			string[] names = { "MOTHER", "CLOSE_FRIEND", "ELEMENTARY_SCHOOL_TEACHER", "NUMBER_PLATE_OF_CAR" };
			int v;
			if (!int.TryParse(type, out v)) v = Array.IndexOf(names, type);
			if (v < 0 || v >= names.Length) throw new ApiError(14021, "secret question not selected");
			return v;
		}

		static string Answer(string answer)
		{
			if (answer == "") throw new ApiError(14022, "no secret answer");
			if (answer.Length > 50) throw new ApiError(14023, "secret answer too long");
			return answer;
		}

		User GoogleUser(Req r)
		{
			if (r["account"] == "") throw new ApiError(14002, "empty google account");
			User u = Users.FirstOrDefault(x => x.Google == r["account"]);
			if (u == null) throw new ApiError(14004, "google account not registered");
			return u;
		}

		static object Setting(User u)
		{
			return new { stopper = u.Stopper ? "on" : "off", isPasswordSet = u.SafetyPassword != null };
		}

		// UserAgeCheckModel.AgeLimitType: NONE 1, UNDER_THIRTEEN 2, UNDER_TWENTY 3, STOPPER 4
		object PurchaseLimit(Req r)
		{
			if (r["productId"] == "") throw new ApiError(6003, "empty param");
			if (Content.ProductOf(r["productId"]) == null) throw new ApiError(13001, "no such product");
			User u = r.Me;
			if (u.Stopper) return new { type = 4 };
			if (u.BirthYear == 0) throw new ApiError(6004, "birthday not set");
			DateTime now = Clock();
			int age = now.Year - u.BirthYear - (now.Month < u.BirthMonth ? 1 : 0);
			return new { type = age < 13 ? 2 : age < 20 ? 3 : 1 };
		}

		static object ProductJson(Product p)
		{
			return new { id = p.id, productId = p.productId, isSale = 0 };
		}
	}
}
