// Stand-in for the game's server: the load server and game server endpoints the game calls, on 127.0.0.1, state in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

static class Program
{
	static readonly JsonSerializerOptions jsonOptions_ = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
	static readonly object lock_ = new object();
	static string baseAddress_;
	static Competition competition_;
	static PK pk_;
	static Dekaron dekaron_;
	static string library_ = "[]";
	static string libraryMd5_;

	// userId -> the fields the player posted to /pi/users/update_info, merged
	static readonly Dictionary<string, Dictionary<string, string>> players_ = new Dictionary<string, Dictionary<string, string>>();
	static readonly Dictionary<string, int> showIds_ = new Dictionary<string, int>();
	static readonly Dictionary<string, JsonObject> orders_ = new Dictionary<string, JsonObject>();
	static readonly string[] intFields_ = { "showId", "level", "exp", "coin", "chapter", "story", "secondStory" };
	const int MIN_MATCH_VERSION = 2;

	static int Main(string[] args)
	{
		int port = 8082;
		double roundMinutes = 1440;
		double pkWeekMinutes = 10080;
		string libraryPath = Path.Combine(AppContext.BaseDirectory, "MatchLibrary.json");
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--port") port = int.Parse(args[++i]);
			else if (args[i] == "--round-minutes") roundMinutes = double.Parse(args[++i], CultureInfo.InvariantCulture);
			else if (args[i] == "--library") libraryPath = args[++i];
			else if (args[i] == "--pk-week-minutes") pkWeekMinutes = double.Parse(args[++i], CultureInfo.InvariantCulture);
		}
		if (File.Exists(libraryPath)) {
			JsonNode lib = JsonNode.Parse(File.ReadAllText(libraryPath));
			library_ = (lib is JsonObject o && o["root"] != null ? o["root"] : lib).ToJsonString(jsonOptions_);
		} else {
			Console.Error.WriteLine("no question library at " + libraryPath + ", serving an empty one");
		}
		libraryMd5_ = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(library_)));
		competition_ = new Competition(DateTime.Now, TimeSpan.FromMinutes(roundMinutes), PlayerEntry);
		pk_ = new PK(DateTime.Now, TimeSpan.FromMinutes(pkWeekMinutes), PlayerEntry, id => players_.GetValueOrDefault(id) ?? new Dictionary<string, string>());
		// Coins for a practice score: the game's own DekaronOverConfig, copied beside the program. The PK rank lists come in by period.
		string rewardsPath = Path.Combine(AppContext.BaseDirectory, "DekaronOverConfig.json");
		dekaron_ = new Dekaron(File.Exists(rewardsPath) ? JsonNode.Parse(File.ReadAllText(rewardsPath)) : null, PlayerEntry, pk_.RankList);

		if (port == 0) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		baseAddress_ = "http://127.0.0.1:" + port;
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(baseAddress_ + "/");
		listener.Start();

		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		using PosixSignalRegistration term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
		Thread loop = new Thread(() => Serve(listener)) { IsBackground = true };
		loop.Start();
		Console.WriteLine("listening on " + baseAddress_);
		Console.Out.Flush();
		stop.WaitOne();
		listener.Close();
		Console.Error.WriteLine("stopped");
		return 0;
	}

	static void Serve(HttpListener listener)
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			ThreadPool.QueueUserWorkItem(_ => Handle(context));
		}
	}

	static void Handle(HttpListenerContext context)
	{
		HttpListenerRequest request = context.Request;
		string body = string.Empty;
		if (request.HasEntityBody) {
			using StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8);
			body = reader.ReadToEnd();
		}
		Dictionary<string, string> form = ParseForm(request.Url.Query.TrimStart('?'));
		foreach (KeyValuePair<string, string> pair in ParseForm(body)) form[pair.Key] = pair.Value;
		string path = request.Url.AbsolutePath;
		int status = 200;
		JsonObject answer;
		try {
			lock (lock_) {
				answer = Route(path, form);
			}
		} catch (Exception e) {
			Console.Error.WriteLine(e);
			answer = Fail(-1, "server error");
		}
		if (answer == null) {
			status = 404;
			answer = Fail(-1, "no such endpoint");
		}
		Console.Error.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + Fields(form) + " -> " + answer["respCode"]);
		byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString(jsonOptions_));
		context.Response.StatusCode = status;
		context.Response.ContentType = "application/json; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		try {
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		} catch (Exception) {
		}
	}

	static string Fields(Dictionary<string, string> form)
	{
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in form) {
			if (pair.Key != "token") sb.Append(pair.Key).Append('=').Append(pair.Value).Append(' ');
		}
		return sb.ToString().TrimEnd();
	}

	static Dictionary<string, string> ParseForm(string text)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string part in text.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
			int eq = part.IndexOf('=');
			string key = eq < 0 ? part : part.Substring(0, eq);
			string value = eq < 0 ? string.Empty : part.Substring(eq + 1);
			form[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
		}
		return form;
	}

	static JsonObject Ok()
	{
		return new JsonObject { ["respCode"] = 0, ["respDesc"] = string.Empty };
	}

	public static JsonObject Fail(int code, string desc)
	{
		return new JsonObject { ["respCode"] = code, ["respDesc"] = desc };
	}

	static string Get(Dictionary<string, string> form, string key)
	{
		string value;
		return form.TryGetValue(key, out value) ? value : string.Empty;
	}

	static int GetInt(Dictionary<string, string> form, string key)
	{
		int value;
		return int.TryParse(Get(form, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	static JsonObject Route(string path, Dictionary<string, string> form)
	{
		// The load server's address may carry a path prefix: match on the endpoint's tail.
		int appsAt = path.IndexOf("/apps/details/", StringComparison.Ordinal);
		if (appsAt >= 0) {
			if (path.Substring(appsAt + "/apps/details/".Length) != "3") return Fail(1, "no such app");
			JsonObject app = Ok();
			app["appId"] = 3;
			app["appName"] = "成语";
			app["restAddr"] = baseAddress_;
			return app;
		}
		string userId = Get(form, "userId");
		if (path.EndsWith("/order/create", StringComparison.Ordinal)) return CreateOrder(form, userId);
		if (path.EndsWith("/giftBag/exchange", StringComparison.Ordinal)) return ExchangeGiftKey(Get(form, "code"), userId);
		if (path.EndsWith("/pi/order/storeSwitch", StringComparison.Ordinal)) {
			JsonObject store = Ok();
			store["storeSwitch"] = true;
			return store;
		}
		if (path.EndsWith("/pi/library/test_library", StringComparison.Ordinal)) {
			JsonObject lib = Ok();
			lib["md5Sign"] = libraryMd5_;
			lib["flag"] = Get(form, "md5Sign") != libraryMd5_;
			if (GetInt(form, "type") == 1) lib["idiomLibrarys"] = JsonNode.Parse(library_);
			return lib;
		}
		if (path.EndsWith("/pi/competition/test_competition_version", StringComparison.Ordinal)) {
			JsonObject version = Ok();
			version["flag"] = GetInt(form, "versionCode") >= MIN_MATCH_VERSION;
			return version;
		}
		int piAt = path.IndexOf("/pi/", StringComparison.Ordinal);
		if (piAt < 0) return null;
		if (string.IsNullOrEmpty(userId)) return Fail(-2, "userId missing");
		switch (path.Substring(piAt)) {
		case "/pi/users/update_info": return UpdateInfo(form, userId);
		case "/pi/competition/get_remain_time": return competition_.RemainTime(userId, DateTime.Now);
		case "/pi/competition/get_apply": return competition_.GetApply(userId, DateTime.Now);
		case "/pi/competition/apply_competition": return competition_.Apply(userId, DateTime.Now);
		case "/pi/competition/get_opponents": return competition_.Opponents(userId, DateTime.Now);
		case "/pi/competition/competition_challenge":
			return competition_.Challenge(userId, GetInt(form, "rank"), Get(form, "beUserId"), GetInt(form, "beRank"), GetInt(form, "isFirst") == 1, DateTime.Now);
		case "/pi/competition/competition_challenge_complete":
			return competition_.Complete(userId, GetInt(form, "score"), Get(form, "beUserId"), DateTime.Now);
		case "/pi/competition/get_competition_rank": return competition_.Rank(userId, GetInt(form, "competitionId"), DateTime.Now);
		case "/pi/competition/receive_competition_award": return competition_.ReceiveAward(userId, DateTime.Now);
		case "/pi/competition/receive_competition_matter_award":
			return competition_.MatterAward(userId, GetInt(form, "type"), GetInt(form, "competitionId"), form, DateTime.Now);
		case "/pi/pk/get_challenge": return pk_.ChallengeInfo(userId, false, DateTime.Now);
		case "/pi/pk/refresh_challenge": return pk_.ChallengeInfo(userId, true, DateTime.Now);
		case "/pi/pk/challenge": return pk_.Play(userId, Get(form, "ptId"), DateTime.Now);
		case "/pi/pk/challenge_complete": return pk_.ChallengeComplete(userId, Get(form, "ptId"), GetInt(form, "score"), DateTime.Now);
		case "/pi/pk/get_create": return pk_.CreateInfo(userId);
		case "/pi/pk/create": return pk_.Create(userId, Get(form, "gameType"));
		case "/pi/pk/create_complete": return pk_.CreateComplete(userId, Get(form, "gameType"), GetInt(form, "score"), DateTime.Now);
		case "/pi/pk/upload": return pk_.Upload(userId, Get(form, "ptId"));
		case "/pi/pk/remove": return pk_.Remove(userId, Get(form, "ptId"));
		case "/pi/pk/confirm": return pk_.Confirm(userId, Get(form, "ptId"));
		case "/pi/pk/get_record": return pk_.RecordInfo(userId);
		case "/pi/pk/revenge": return pk_.Revenge(userId, GetInt(form, "logId"), DateTime.Now);
		case "/pi/pk/get_week_award": return pk_.WeekAward(userId, DateTime.Now);
		case "/pi/pk/draw_week_award": return pk_.DrawWeekAward(userId, DateTime.Now);
		case "/pi/rank/get_rank_list": return dekaron_.Rank(userId);
		case "/pi/dekaron/get_red_heart": return dekaron_.RedHearts(userId, DateTime.Now);
		case "/pi/dekaron/cost_red_heart": return dekaron_.CostHeart(userId, Get(form, "type"), DateTime.Now);
		case "/pi/dekaron/dekaron_complete": return dekaron_.Complete(userId, Get(form, "type"), GetInt(form, "score"), DateTime.Now);
		}
		return null;
	}

	// /pi/users/update_info: store what the player posted, answer the stored record and the player's best practice scores.
	static JsonObject UpdateInfo(Dictionary<string, string> form, string userId)
	{
		Dictionary<string, string> info;
		if (!players_.TryGetValue(userId, out info)) {
			info = new Dictionary<string, string>();
			players_[userId] = info;
			showIds_[userId] = 10001 + showIds_.Count;
		}
		foreach (KeyValuePair<string, string> pair in form) {
			if (pair.Key != "token") info[pair.Key] = pair.Value;
		}
		info["showId"] = showIds_[userId].ToString(CultureInfo.InvariantCulture);
		JsonObject answer = Ok();
		foreach (KeyValuePair<string, string> pair in info) {
			int number;
			if (Array.IndexOf(intFields_, pair.Key) >= 0 && int.TryParse(pair.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) answer[pair.Key] = number;
			else answer[pair.Key] = pair.Value;
		}
		answer["highest"] = dekaron_.Highest(userId);
		return answer;
	}

	// A player as the match lists show them (from the stored info).
	static JsonObject PlayerEntry(string userId)
	{
		Dictionary<string, string> info;
		players_.TryGetValue(userId, out info);
		info = info ?? new Dictionary<string, string>();
		string name;
		if (!info.TryGetValue("nickName", out name) || name.Length == 0) name = "玩家" + userId.Substring(Math.Max(0, userId.Length - 4));
		int chapter;
		if (!info.ContainsKey("chapter") || !int.TryParse(info["chapter"], out chapter) || chapter < 1) chapter = 1;
		return new JsonObject {
			["userId"] = userId,
			["nickName"] = name,
			["signature"] = info.GetValueOrDefault("signature", string.Empty),
			["headImg"] = info.GetValueOrDefault("headImg", string.Empty),
			["chapter"] = chapter,
		};
	}

	// /order/create: a new unpaid order; nothing here ever pays it.
	// /giftBag/exchange: the keys and their rewards (bag items) are GiftKeys.json beside the stand-in; a key pays each player once.
	static readonly HashSet<string> usedGiftKeys_ = new HashSet<string>();
	static JsonObject ExchangeGiftKey(string code, string userId)
	{
		string keysPath = Path.Combine(AppContext.BaseDirectory, "GiftKeys.json");
		JsonNode reward = File.Exists(keysPath) ? JsonNode.Parse(File.ReadAllText(keysPath))[code] : null;
		if (reward == null) return Fail(1, "兑换码无效");
		if (!usedGiftKeys_.Add(userId + "/" + code)) return Fail(1, "兑换码已使用");
		JsonObject answer = Ok();
		answer["rewardInfo"] = reward.ToJsonString(jsonOptions_);
		return answer;
	}

	static JsonObject CreateOrder(Dictionary<string, string> form, string userId)
	{
		double price;
		if (!double.TryParse(Get(form, "goodPrice"), NumberStyles.Float, CultureInfo.InvariantCulture, out price) || price <= 0) return Fail(-2, "goodPrice missing");
		string orderNo = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + (orders_.Count + 1).ToString("D4", CultureInfo.InvariantCulture);
		JsonObject order = new JsonObject {
			["orderNo"] = orderNo,
			["userId"] = userId,
			["goodName"] = Get(form, "goodName"),
			["goodNum"] = GetInt(form, "goodNum"),
			["price"] = price,
			["status"] = "unpaid",
		};
		orders_[orderNo] = order;
		JsonObject answer = Ok();
		answer["orderNo"] = orderNo;
		answer["price"] = price;
		answer["status"] = "unpaid";
		return answer;
	}
}
