// Stand-in for the game server's practice (dekaron) mode: red hearts per game kind, scores and coins, the rank lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

class Dekaron
{
	class Hearts
	{
		public int Count = MAX_HEARTS;
		public DateTime Since;                      // below the maximum: when the next heart began to grow
	}

	class Best
	{
		public string UserId;
		public int Score;
		public DateTime At;
	}

	static readonly string[] GAME_TYPES = { "Mole", "Ballute", "FlyBird", "Quiz", "Link" };
	static readonly string[] PK_PERIODS = { "Total", "Week" };
	const int MAX_HEARTS = 5;
	static readonly TimeSpan HEART_TIME = TimeSpan.FromMinutes(10);
	const int HEART_PRICE = 10;                     // coins per missing heart to fill them up
	const int NO_HEART = 1006;
	const int REFRESH_MINUTES = 10;

	readonly Func<string, JsonObject> player_;
	readonly Func<string, List<JsonObject>> pkRanks_;
	// game kind -> score ranges and their coins, from the game's DekaronOverConfig
	readonly Dictionary<string, List<(int min, int max, int coin)>> rewards_ = new Dictionary<string, List<(int, int, int)>>();
	readonly Dictionary<string, Hearts> hearts_ = new Dictionary<string, Hearts>();       // userId + "/" + game kind
	readonly Dictionary<string, List<Best>> best_ = new Dictionary<string, List<Best>>();  // game kind -> each player's best

	// pkRanks: a PK period ("Total", "Week") -> its entries, sorted, "rank" filled, with the fields of a rank entry (gpId, nickName, rankBy ...).
	public Dekaron(JsonNode rewardConfig, Func<string, JsonObject> player, Func<string, List<JsonObject>> pkRanks)
	{
		player_ = player;
		pkRanks_ = pkRanks;
		foreach (string type in GAME_TYPES) best_[type] = new List<Best>();
		JsonArray root = rewardConfig?["root"] as JsonArray ?? new JsonArray();
		foreach (JsonObject group in root.OfType<JsonObject>()) {
			foreach (KeyValuePair<string, JsonNode> pair in group) {
				List<(int, int, int)> ranges = new List<(int, int, int)>();
				foreach (JsonNode item in pair.Value.AsArray()) {
					string[] range = ((string)item["range"]).Split(',');
					ranges.Add((int.Parse(range[0], CultureInfo.InvariantCulture), int.Parse(range[1], CultureInfo.InvariantCulture), (int)item["rewardCoin"]));
				}
				rewards_[pair.Key] = ranges;
			}
		}
	}

	static JsonObject Ok()
	{
		return new JsonObject { ["respCode"] = 0, ["respDesc"] = string.Empty, ["sc"] = 0 };
	}

	static JsonObject Fail(int code, string desc)
	{
		return new JsonObject { ["respCode"] = code, ["respDesc"] = desc, ["sc"] = code, ["er"] = desc };
	}

	// The player's hearts of a game kind, brought up to now: one more each HEART_TIME up to MAX_HEARTS.
	Hearts HeartsOf(string userId, string type, DateTime now)
	{
		Hearts hearts;
		if (!hearts_.TryGetValue(userId + "/" + type, out hearts)) {
			hearts = new Hearts { Since = now };
			hearts_[userId + "/" + type] = hearts;
		}
		if (hearts.Count < MAX_HEARTS) {
			int grown = (int)((now - hearts.Since).Ticks / HEART_TIME.Ticks);
			hearts.Count = Math.Min(MAX_HEARTS, hearts.Count + grown);
			hearts.Since += HEART_TIME * grown;
		}
		return hearts;
	}

	JsonObject RedHeart(string userId, string type, DateTime now)
	{
		Hearts hearts = HeartsOf(userId, type, now);
		long remain = hearts.Count >= MAX_HEARTS ? 0 : (long)(hearts.Since + HEART_TIME - now).TotalMilliseconds;
		return new JsonObject { ["type"] = type, ["count"] = hearts.Count, ["remainTime"] = remain };
	}

	public JsonObject RedHearts(string userId, DateTime now)
	{
		JsonArray list = new JsonArray();
		foreach (string type in GAME_TYPES) list.Add(RedHeart(userId, type, now));
		JsonObject answer = Ok();
		answer["redHeartList"] = list;
		return answer;
	}

	public JsonObject CostHeart(string userId, string type, DateTime now)
	{
		if (Array.IndexOf(GAME_TYPES, type) < 0) return Fail(2, "没有这种挑战游戏");
		Hearts hearts = HeartsOf(userId, type, now);
		if (hearts.Count == 0) {
			JsonObject none = Fail(NO_HEART, "无可用生命数");
			none["redHeartPrice"] = MAX_HEARTS * HEART_PRICE;
			return none;
		}
		if (hearts.Count == MAX_HEARTS) hearts.Since = now;
		hearts.Count--;
		JsonObject answer = Ok();
		answer["redHeart"] = RedHeart(userId, type, now);
		return answer;
	}

	// A finished game: keep the player's best of this kind, answer the coins the score earns.
	public JsonObject Complete(string userId, string type, int score, DateTime now)
	{
		List<Best> bests;
		if (!best_.TryGetValue(type, out bests)) return Fail(2, "没有这种挑战游戏");
		Best mine = bests.FirstOrDefault(b => b.UserId == userId);
		if (mine == null) bests.Add(mine = new Best { UserId = userId, Score = -1 });
		if (score > mine.Score) {
			mine.Score = score;
			mine.At = now;
		}
		int coin = 0;
		List<(int min, int max, int coin)> ranges;
		if (rewards_.TryGetValue(type, out ranges)) {
			foreach (var range in ranges) {
				if (score >= range.min && score <= range.max) coin = range.coin;
			}
		}
		JsonObject answer = Ok();
		answer["addCoin"] = coin;
		answer["redHeart"] = RedHeart(userId, type, now);
		return answer;
	}

	// The player's best score of each game kind (0 before a first play), as the player's record carries it.
	public JsonObject Highest(string userId)
	{
		JsonObject highest = new JsonObject();
		foreach (string type in GAME_TYPES) highest[type] = best_[type].Where(b => b.UserId == userId).Select(b => b.Score).FirstOrDefault();
		return highest;
	}

	// The rank lists of every game kind (best score first, the earlier first on a tie) and the PK periods,
	// with the player's own entry in each; time: minutes until the client asks again.
	public JsonObject Rank(string userId)
	{
		JsonObject lists = new JsonObject();
		JsonArray mine = new JsonArray();
		foreach (string type in GAME_TYPES) {
			List<Best> sorted = best_[type].OrderByDescending(b => b.Score).ThenBy(b => b.At).ToList();
			JsonArray list = new JsonArray();
			for (int i = 0; i < sorted.Count; i++) list.Add(Entry(sorted[i].UserId, type, sorted[i].Score, i + 1));
			lists[type] = list;
			int index = sorted.FindIndex(b => b.UserId == userId);
			mine.Add(index >= 0 ? Entry(userId, type, sorted[index].Score, index + 1) : Entry(userId, type, 0, sorted.Count + 1));
		}
		foreach (string period in PK_PERIODS) {
			List<JsonObject> entries = pkRanks_(period);
			lists[period] = new JsonArray(entries.Select(e => e.DeepClone()).ToArray());
			JsonObject own = entries.FirstOrDefault(e => (string)e["gpId"] == userId);
			if (own != null) mine.Add(own.DeepClone());
		}
		JsonObject answer = Ok();
		answer["time"] = REFRESH_MINUTES;
		answer["playerRankList"] = mine;
		answer["rankList"] = lists;
		return answer;
	}

	JsonObject Entry(string userId, string type, int score, int rank)
	{
		JsonObject player = player_(userId);
		return new JsonObject {
			["gpId"] = userId,
			["nickName"] = (string)player["nickName"],
			["rankType"] = type,
			["rankBy"] = score.ToString(CultureInfo.InvariantCulture),
			["rank"] = rank,
			["headUrl"] = (string)player["headImg"],
			["chapter"] = ((int)player["chapter"]).ToString(CultureInfo.InvariantCulture),
		};
	}
}
