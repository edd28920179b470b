// Stand-in for the game server's PK (挑战擂台): the games players post, challenges settled by score, coins, stars and PK levels, both sides' records with revenge, the week award from the week ranking.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

class PK
{
	// A game a player created and played: others may challenge its score once it is uploaded.
	class Record
	{
		public string PtId;
		public string UserId;
		public string GameType;
		public int Score;
		public long CreateAt;
		public bool Shown;                  // uploaded
		public string Challenger;           // paid to challenge it, not settled yet
		public DateTime TakenAt;
		public int RevengeOf;               // the log this challenge avenges
		public bool Pk;                     // challenged and settled
		public int IsWin;                   // 1 the challenger won, 0 not
		public bool Confirmed;              // the creator has seen the result
	}

	// A settled challenge, as both sides' records show it.
	class Log
	{
		public int LogId;
		public string Attacker;
		public string Defender;
		public int AttackerScore;
		public int DefenderScore;
		public string GameType;
		public long FinishAt;
		public int Result;                  // 1 the attacker won, 0 lost, -1 a draw
		public int AttackerCoin;
		public int AttackerStar;
		public int DefenderStar;
		public bool IsRevenge;
		public bool Revenged;               // the defender has taken revenge for it
	}

	class Player
	{
		public int Stars;
		public int Wins;
		public int Games;
		public int Crowns;                  // challenges held off
		public List<string> Paid = new List<string>();                          // game types created and paid, score not sent yet
		public Dictionary<int, int[]> Weeks = new Dictionary<int, int[]>();     // week -> stars won less lost, wins, games
		public HashSet<int> Drawn = new HashSet<int>();                         // weeks whose award is paid
	}

	const int COIN_CREATE = 10;
	const int COIN_THREAT = 25;
	const int WIN_COIN = 30;
	const int REVENGE_COIN = 25;
	const int MAX_OPEN = 5;
	const int OPPONENT_COUNT = 3;
	const int TOP_LEVEL = 19;
	const int STARS_PER_LEVEL = 5;
	const int NO_COIN = 1000;
	const int NO_PK_ROOM = 1002;
	static readonly string[] LEVEL_NAMES = { "平民", "秀才", "举人", "进士", "状元" };
	static readonly string[] GAME_TYPES = { "FlyBird", "Mole", "Ballute" };
	static readonly TimeSpan LOCK_TIME = TimeSpan.FromMinutes(10);

	readonly DateTime origin_;
	readonly TimeSpan week_;
	readonly Func<string, JsonObject> player_;
	readonly Func<string, Dictionary<string, string>> info_;
	readonly Random random_ = new Random();
	readonly List<Record> records_ = new List<Record>();
	readonly List<Log> logs_ = new List<Log>();
	readonly Dictionary<string, Player> players_ = new Dictionary<string, Player>();
	int nextId_ = 1;

	// Weeks begin on the Monday of the start's week; week is their length.
	public PK(DateTime start, TimeSpan week, Func<string, JsonObject> player, Func<string, Dictionary<string, string>> info)
	{
		origin_ = start.Date.AddDays(-(((int)start.DayOfWeek + 6) % 7));
		week_ = week;
		player_ = player;
		info_ = info;
	}

	int Week(DateTime time)
	{
		return (int)Math.Floor((time - origin_).TotalSeconds / week_.TotalSeconds);
	}

	Player Get(string userId)
	{
		Player p;
		if (!players_.TryGetValue(userId, out p)) {
			p = new Player();
			players_[userId] = p;
		}
		return p;
	}

	static JsonObject Fail(int sc, string er)
	{
		JsonObject answer = Program.Fail(sc, er);
		answer["sc"] = sc;
		answer["er"] = er;
		return answer;
	}

	static JsonObject Ok()
	{
		return new JsonObject { ["respCode"] = 0, ["respDesc"] = string.Empty };
	}

	static long Unix(DateTime time)
	{
		return new DateTimeOffset(time).ToUnixTimeSeconds();
	}

	int Coin(string userId)
	{
		string text;
		int coin;
		return info_(userId).TryGetValue("coin", out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out coin) ? coin : 0;
	}

	void AddCoin(string userId, int value)
	{
		info_(userId)["coin"] = (Coin(userId) + value).ToString(CultureInfo.InvariantCulture);
	}

	// Level 19 is the first; every STARS_PER_LEVEL stars a level higher, up to 1; four levels a name.
	static (int level, int star, string name) Level(int stars)
	{
		int level = Math.Max(1, TOP_LEVEL - stars / STARS_PER_LEVEL);
		int star = level == 1 ? Math.Min(stars - (TOP_LEVEL - 1) * STARS_PER_LEVEL, STARS_PER_LEVEL) : stars % STARS_PER_LEVEL;
		return (level, star, LEVEL_NAMES[(TOP_LEVEL - level) / 4]);
	}

	bool Open(Record r, DateTime now)
	{
		return r.Shown && !r.Pk && (r.Challenger == null || now - r.TakenAt >= LOCK_TIME);
	}

	Record Find(string ptId)
	{
		return records_.Find(r => r.PtId == ptId);
	}

	static void Shuffle<T>(List<T> list, Random random)
	{
		for (int i = list.Count - 1; i > 0; i--) {
			int j = random.Next(i + 1);
			T t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
	}

	// The open records of other players, a few at random.
	public JsonObject ChallengeInfo(string userId, bool refresh, DateTime now)
	{
		List<Record> open = records_.FindAll(r => r.UserId != userId && Open(r, now));
		Shuffle(open, random_);
		JsonArray list = new JsonArray();
		for (int i = 0; i < open.Count && i < OPPONENT_COUNT; i++) {
			Record r = open[i];
			JsonObject owner = player_(r.UserId);
			var level = Level(Get(r.UserId).Stars);
			list.Add(new JsonObject {
				["ptId"] = r.PtId, ["gpId"] = r.UserId, ["score"] = r.Score, ["gameType"] = r.GameType, ["createAt"] = r.CreateAt,
				["nickName"] = (string)owner["nickName"], ["signature"] = (string)owner["signature"], ["headUrl"] = (string)owner["headImg"],
				["pkLevel"] = level.level, ["pkStar"] = level.star, ["pkStarSum"] = STARS_PER_LEVEL, ["pkLevelName"] = level.name,
			});
		}
		JsonObject answer = Ok();
		answer["ptList"] = list;
		answer["coinThreat"] = COIN_THREAT;
		answer["winCoin"] = WIN_COIN;
		answer["coinCreate"] = COIN_CREATE;
		if (refresh) {
			// an award of last week not drawn from the award panel is paid here
			int award = DrawAward(userId, now).award;
			answer["awardCoin"] = award;
			answer["coin"] = Coin(userId);
		}
		return answer;
	}

	public JsonObject Play(string userId, string ptId, DateTime now)
	{
		Record r = Find(ptId);
		if (r == null || r.UserId == userId || !Open(r, now)) return Fail(NO_PK_ROOM, "该对手已被挑战，请换一个对手");
		if (Coin(userId) < COIN_THREAT) return Fail(NO_COIN, "元宝不足");
		AddCoin(userId, -COIN_THREAT);
		Take(r, userId, 0, now);
		JsonObject answer = Ok();
		answer["ptId"] = r.PtId;
		answer["coin"] = Coin(userId);
		return answer;
	}

	void Take(Record r, string userId, int revengeOf, DateTime now)
	{
		r.Challenger = userId;
		r.TakenAt = now;
		r.RevengeOf = revengeOf;
	}

	// Revenge for a lost defence: one of the attacker's open records, at random.
	public JsonObject Revenge(string userId, int logId, DateTime now)
	{
		Log log = logs_.Find(l => l.LogId == logId && l.Defender == userId && l.Result == 1);
		if (log == null || log.IsRevenge || log.Revenged) return Fail(NO_PK_ROOM, "没有可以复仇的对手");
		List<Record> open = records_.FindAll(r => r.UserId == log.Attacker && Open(r, now));
		if (open.Count == 0) return Fail(NO_PK_ROOM, "仇人暂时没有可挑战的记录");
		if (Coin(userId) < REVENGE_COIN) return Fail(NO_COIN, "元宝不足");
		AddCoin(userId, -REVENGE_COIN);
		Record pick = open[random_.Next(open.Count)];
		Take(pick, userId, logId, now);
		var level = Level(Get(pick.UserId).Stars);
		JsonObject answer = Ok();
		answer["pt"] = new JsonObject {
			["ptId"] = pick.PtId, ["gpId"] = pick.UserId, ["score"] = pick.Score, ["gameType"] = pick.GameType, ["createAt"] = pick.CreateAt,
			["pkLevel"] = level.level, ["pkStar"] = level.star, ["pkStarSum"] = STARS_PER_LEVEL,
		};
		answer["coin"] = Coin(userId);
		return answer;
	}

	// Stars won (+) or lost (-) by one side; returns how many changed.
	int Score(string userId, int change, bool win, DateTime now)
	{
		Player p = Get(userId);
		int before = p.Stars;
		p.Stars = Math.Max(0, p.Stars + change);
		p.Games++;
		if (win) p.Wins++;
		int[] week;
		if (!p.Weeks.TryGetValue(Week(now), out week)) {
			week = new int[3];
			p.Weeks[Week(now)] = week;
		}
		week[0] += p.Stars - before;
		week[1] += win ? 1 : 0;
		week[2]++;
		return Math.Abs(p.Stars - before);
	}

	public JsonObject ChallengeComplete(string userId, string ptId, int score, DateTime now)
	{
		Record r = Find(ptId);
		if (r == null || r.Pk || r.Challenger != userId) return Fail(NO_PK_ROOM, "挑战已失效");
		int result = score > r.Score ? 1 : score < r.Score ? 0 : -1;
		int coin = result == 1 ? WIN_COIN : result == -1 ? COIN_THREAT : 0;
		AddCoin(userId, coin);
		Log log = new Log {
			LogId = nextId_++, Attacker = userId, Defender = r.UserId, AttackerScore = score, DefenderScore = r.Score, GameType = r.GameType,
			FinishAt = Unix(now), Result = result, AttackerCoin = coin, IsRevenge = r.RevengeOf != 0,
		};
		log.AttackerStar = Score(userId, result == 1 ? 1 : result == 0 ? -1 : 0, result == 1, now);
		log.DefenderStar = Score(r.UserId, result == 1 ? -1 : result == 0 ? 1 : 0, result == 0, now);
		if (result == 0) Get(r.UserId).Crowns++;
		Log avenged = logs_.Find(l => l.LogId == r.RevengeOf);
		if (avenged != null) avenged.Revenged = true;
		logs_.Add(log);
		r.Pk = true;
		r.IsWin = result == 1 ? 1 : 0;
		Player p = Get(userId);
		var level = Level(p.Stars);
		int[] week;
		p.Weeks.TryGetValue(Week(now), out week);
		JsonObject answer = Ok();
		answer["isWin"] = result;
		answer["addCoin"] = coin;
		answer["gainStar"] = log.AttackerStar;
		answer["coin"] = Coin(userId);
		answer["PkLevel"] = level.level;
		answer["PkLevelName"] = level.name;
		answer["PkSatrNum"] = level.star;
		answer["PkStarSum"] = STARS_PER_LEVEL;
		answer["crownNum"] = p.Crowns;
		answer["contribution"] = Math.Min(10, week[1]);
		return answer;
	}

	public JsonObject Create(string userId, string gameType)
	{
		if (Array.IndexOf(GAME_TYPES, gameType) < 0) return Fail(1, "没有这种游戏");
		Player p = Get(userId);
		if (p.Paid.Count + records_.FindAll(r => r.UserId == userId && !r.Confirmed).Count >= MAX_OPEN) return Fail(NO_PK_ROOM, "最多同时保留" + MAX_OPEN + "场对战，请先处理已有的记录");
		if (Coin(userId) < COIN_CREATE) return Fail(NO_COIN, "元宝不足");
		AddCoin(userId, -COIN_CREATE);
		p.Paid.Add(gameType);
		JsonObject answer = Ok();
		answer["gameType"] = gameType;
		answer["coinCreate"] = COIN_CREATE;
		answer["coin"] = Coin(userId);
		return answer;
	}

	public JsonObject CreateComplete(string userId, string gameType, int score, DateTime now)
	{
		if (!Get(userId).Paid.Remove(gameType)) return Fail(1, "没有待提交的对战");
		Record r = new Record { PtId = (nextId_++).ToString(CultureInfo.InvariantCulture), UserId = userId, GameType = gameType, Score = score, CreateAt = Unix(now) };
		records_.Add(r);
		JsonObject answer = Ok();
		answer["ptId"] = r.PtId;
		answer["score"] = score;
		answer["gameType"] = gameType;
		return answer;
	}

	// The player's own records not yet confirmed, newest first.
	public JsonObject CreateInfo(string userId)
	{
		var level = Level(Get(userId).Stars);
		JsonArray list = new JsonArray();
		for (int i = records_.Count - 1; i >= 0; i--) {
			Record r = records_[i];
			if (r.UserId != userId || r.Confirmed) continue;
			list.Add(new JsonObject {
				["ptId"] = r.PtId, ["score"] = r.Score, ["gameType"] = r.GameType, ["createAt"] = r.CreateAt,
				["isPk"] = r.Pk ? 1 : 0, ["isWin"] = r.IsWin, ["isShow"] = r.Shown ? 1 : 0,
				["PKLevel"] = level.level, ["PKStar"] = level.star, ["pkStarSum"] = STARS_PER_LEVEL, ["PKLevelName"] = level.name,
			});
		}
		JsonObject answer = Ok();
		answer["ptList"] = list;
		answer["coinCreate"] = COIN_CREATE;
		return answer;
	}

	Record Own(string userId, string ptId)
	{
		Record r = Find(ptId);
		return r != null && r.UserId == userId && !r.Confirmed ? r : null;
	}

	public JsonObject Upload(string userId, string ptId)
	{
		Record r = Own(userId, ptId);
		if (r == null || r.Shown) return Fail(1, "该记录已上传或不存在");
		r.Shown = true;
		return CreateInfo(userId);
	}

	public JsonObject Remove(string userId, string ptId)
	{
		Record r = Own(userId, ptId);
		if (r == null || r.Shown) return Fail(1, "已上传的记录不能删除");
		records_.Remove(r);
		return CreateInfo(userId);
	}

	// The creator confirms a challenged record: it leaves the list; the answer carries the creator's PK level.
	public JsonObject Confirm(string userId, string ptId)
	{
		Record r = Own(userId, ptId);
		if (r == null || !r.Pk) return Fail(1, "还没有人挑战");
		r.Confirmed = true;
		Player p = Get(userId);
		var level = Level(p.Stars);
		JsonObject answer = CreateInfo(userId);
		answer["pkLevel"] = level.level;
		answer["pkLevelName"] = level.name;
		answer["pkStar"] = level.star;
		answer["PkStarSum"] = STARS_PER_LEVEL;
		answer["crownNum"] = p.Crowns;
		return answer;
	}

	// The player's challenges, attacks and defences, newest first, each seen from the player's side.
	public JsonObject RecordInfo(string userId)
	{
		JsonArray list = new JsonArray();
		for (int i = logs_.Count - 1; i >= 0 && list.Count < 20; i--) {
			Log l = logs_[i];
			bool attack = l.Attacker == userId;
			if (!attack && l.Defender != userId) continue;
			string other = attack ? l.Defender : l.Attacker;
			var mine = Level(Get(userId).Stars);
			var theirs = Level(Get(other).Stars);
			JsonObject owner = player_(other);
			list.Add(new JsonObject {
				["logId"] = l.LogId, ["gpId"] = userId, ["score"] = attack ? l.AttackerScore : l.DefenderScore,
				["PKLevel"] = mine.level, ["PKStarNum"] = mine.star, ["pkStarSum"] = STARS_PER_LEVEL, ["PKLevelName"] = mine.name,
				["beGpId"] = other, ["beScore"] = attack ? l.DefenderScore : l.AttackerScore, ["nickName"] = (string)owner["nickName"], ["headUrl"] = (string)owner["headImg"],
				["bePKLevel"] = theirs.level, ["bePKStarNum"] = theirs.star, ["bePkStarSum"] = STARS_PER_LEVEL, ["bePKLevelName"] = theirs.name,
				["gameType"] = l.GameType, ["finishAt"] = l.FinishAt, ["isRevenge"] = l.IsRevenge || l.Revenged ? 1 : 0,
				["isWin"] = attack ? (l.Result == 1 ? 1 : 0) : (l.Result != 1 ? 1 : 0),
				["gainCoin"] = attack ? l.AttackerCoin : 0, ["gainAndLoseStar"] = attack ? l.AttackerStar : l.DefenderStar, ["location"] = attack ? 0 : 1,
			});
		}
		JsonObject answer = Ok();
		answer["ptLogList"] = list;
		answer["revengeCoin"] = REVENGE_COIN;
		return answer;
	}

	// Players with a PK game in that week (or ever, week null), best first.
	List<(string userId, int stars, int wins, int games)> Ranked(int? week)
	{
		List<(string userId, int stars, int wins, int games)> list = new List<(string, int, int, int)>();
		foreach (KeyValuePair<string, Player> pair in players_) {
			int[] w;
			if (week == null && pair.Value.Games > 0) list.Add((pair.Key, pair.Value.Stars, pair.Value.Wins, pair.Value.Games));
			else if (week != null && pair.Value.Weeks.TryGetValue(week.Value, out w)) list.Add((pair.Key, w[0], w[1], w[2]));
		}
		list.Sort((a, b) => a.stars != b.stars ? b.stars.CompareTo(a.stars) : a.wins != b.wins ? b.wins.CompareTo(a.wins) : string.CompareOrdinal(a.userId, b.userId));
		return list;
	}

	// The PK rank list of period "Total" (all stars) or "Week" (stars won this week), as RankDataConfig reads an entry.
	public List<JsonObject> RankList(string period)
	{
		List<(string userId, int stars, int wins, int games)> ranked = Ranked(period == "Week" ? Week(DateTime.Now) : (int?)null);
		List<JsonObject> list = new List<JsonObject>();
		for (int i = 0; i < ranked.Count; i++) {
			JsonObject owner = player_(ranked[i].userId);
			var level = Level(Get(ranked[i].userId).Stars);
			list.Add(new JsonObject {
				["gpId"] = ranked[i].userId, ["nickName"] = (string)owner["nickName"], ["headUrl"] = (string)owner["headImg"],
				["chapter"] = ((int)owner["chapter"]).ToString(CultureInfo.InvariantCulture), ["rankType"] = period, ["rank"] = i + 1,
				["rankBy"] = ranked[i].stars.ToString(CultureInfo.InvariantCulture), ["rankByVice"] = (ranked[i].wins * 100 / ranked[i].games) + "%",
				["pkLevel"] = level.level, ["pkLevelName"] = level.name, ["pkWinCount"] = ranked[i].wins,
			});
		}
		return list;
	}

	static int AwardFor(int rank)
	{
		return rank == 1 ? 100 : rank <= 3 ? 60 : rank <= 10 ? 30 : 10;
	}

	// The player's award of last week's ranking, not drawn yet (0 when none).
	(int award, int rank) Award(string userId, DateTime now)
	{
		int last = Week(now) - 1;
		if (Get(userId).Drawn.Contains(last)) return (0, 0);
		int rank = Ranked(last).FindIndex(x => x.userId == userId) + 1;
		return rank > 0 ? (AwardFor(rank), rank) : (0, 0);
	}

	(int award, int rank) DrawAward(string userId, DateTime now)
	{
		var award = Award(userId, now);
		if (award.award > 0) {
			Get(userId).Drawn.Add(Week(now) - 1);
			AddCoin(userId, award.award);
		}
		return award;
	}

	public JsonObject WeekAward(string userId, DateTime now)
	{
		var award = Award(userId, now);
		JsonObject answer = Ok();
		answer["awardCoin"] = award.award;
		answer["rank"] = award.rank;
		return answer;
	}

	public JsonObject DrawWeekAward(string userId, DateTime now)
	{
		var award = DrawAward(userId, now);
		if (award.award == 0) return Fail(1, "暂无可领取的周榜奖励");
		JsonObject answer = Ok();
		answer["awardCoin"] = award.award;
		answer["rank"] = award.rank;
		answer["coin"] = Coin(userId);
		return answer;
	}
}
