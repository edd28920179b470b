// Stand-in for the game server's idiom competition: clock-driven rounds, a challenge ladder per round, awards after a round ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

/// <summary>
/// Numbers rounds from 1 by dividing the time since the start day's midnight by the round length,
/// so the round that holds the start time is round 1 and the next one begins a round length later.
/// A player who applies joins the bottom of the current round's ladder. The opponent list offers up
/// to five players ranked just above. Challenge locks a defender to the challenger for 60 seconds.
/// Complete releases that lock, keeps the player's best score, and swaps the two places when the
/// score beats the defender's best. ReceiveAward settles the latest ended round the player is on
/// and has not yet claimed, storing 1 for a prize that still needs contact details through
/// MatterAward and 2 otherwise.
/// </summary>
class Competition
{
	class Round
	{
		public int Id;
		public List<string> Ladder = new List<string>();                             // userIds, best rank first
		public Dictionary<string, int> Best = new Dictionary<string, int>();          // best score played this round
		public Dictionary<string, List<string>> Logs = new Dictionary<string, List<string>>();
		public Dictionary<string, int> Received = new Dictionary<string, int>();      // 1 = to be dispatched, 2 = received
	}

	const int CHALLENGE_COST = 10;
	const int OPPONENT_COUNT = 5;
	static readonly TimeSpan LOCK_TIME = TimeSpan.FromSeconds(60);
	static readonly string RULE = "报名后即可挑战排名在你之前的选手。得分超过对手即挑战成功,与对手交换名次。每次挑战消耗" + CHALLENGE_COST + "元宝。赛事结束时按最终名次发放奖励。";
	const string REWARD_INFO = "第1名:200元宝和成语词典一本,第2-3名:100元宝,第4-10名:50元宝,其余参赛者:10元宝";
	const string HINT_INFO = "请填写真实的联系方式,奖品将在7个工作日内寄出";

	readonly DateTime origin_;
	readonly TimeSpan length_;
	readonly int firstIndex_;
	readonly Func<string, JsonObject> player_;
	readonly Dictionary<int, Round> rounds_ = new Dictionary<int, Round>();
	readonly Dictionary<string, (string by, DateTime at)> locks_ = new Dictionary<string, (string, DateTime)>();
	readonly Dictionary<string, Dictionary<string, string>> realInfo_ = new Dictionary<string, Dictionary<string, string>>();

	public Competition(DateTime start, TimeSpan length, Func<string, JsonObject> player)
	{
		origin_ = start.Date;
		length_ = length;
		firstIndex_ = Index(start);
		player_ = player;
	}

	int Index(DateTime time)
	{
		return (int)Math.Floor((time - origin_).TotalSeconds / length_.TotalSeconds);
	}

	int CurrentId(DateTime now)
	{
		return Index(now) - firstIndex_ + 1;
	}

	DateTime Begin(int id)
	{
		return origin_ + length_ * (id - 1 + firstIndex_);
	}

	Round Get(int id)
	{
		Round round;
		if (!rounds_.TryGetValue(id, out round)) {
			round = new Round { Id = id };
			rounds_[id] = round;
		}
		return round;
	}

	static string Title(int id)
	{
		return "第" + id + "届";
	}

	static (int coin, string text, bool matter) AwardFor(int rank)
	{
		if (rank == 1) return (200, "200元宝,成语词典一本", true);
		if (rank <= 3) return (100, "100元宝", false);
		if (rank <= 10) return (50, "50元宝", false);
		return (10, "10元宝", false);
	}

	// The round as the rules panel reads it; envelope: the answer of a request.
	JsonObject Answer(int id)
	{
		JsonObject answer = Info(id);
		answer["respCode"] = 0;
		answer["respDesc"] = string.Empty;
		return answer;
	}

	JsonObject Info(int id)
	{
		JsonObject info = new JsonObject();
		info["competitionId"] = id;
		info["title"] = Title(id);
		info["beginTime"] = Begin(id).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
		info["endTime"] = Begin(id + 1).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
		info["gameType"] = (id - 1) % 3 + 1;
		info["rule"] = RULE;
		info["rewardInfo"] = REWARD_INFO;
		return info;
	}

	void Log(Round round, string userId, string text)
	{
		List<string> logs;
		if (!round.Logs.TryGetValue(userId, out logs)) {
			logs = new List<string>();
			round.Logs[userId] = logs;
		}
		logs.Add(DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture) + " " + text);
	}

	string Name(string userId)
	{
		return (string)player_(userId)["nickName"];
	}

	// The latest ended round in which the player has an award not yet received.
	Round Unclaimed(string userId, DateTime now)
	{
		for (int id = CurrentId(now) - 1; id >= 1; id--) {
			Round round;
			if (rounds_.TryGetValue(id, out round) && round.Ladder.Contains(userId) && !round.Received.ContainsKey(userId)) return round;
		}
		return null;
	}

	bool LockedByOther(string defender, string userId, DateTime now)
	{
		(string by, DateTime at) holder;
		return locks_.TryGetValue(defender, out holder) && holder.by != userId && now - holder.at < LOCK_TIME;
	}

	public JsonObject RemainTime(string userId, DateTime now)
	{
		int id = CurrentId(now);
		return new JsonObject {
			["respCode"] = 0,
			["respDesc"] = string.Empty,
			["competitionId"] = id,
			["hasCompetition"] = 1,
			["isBegin"] = 1,
			["remainTime"] = (int)Math.Ceiling((Begin(id + 1) - now).TotalSeconds),
			["hasReceived"] = Unclaimed(userId, now) != null ? 1 : 0,
		};
	}

	public JsonObject GetApply(string userId, DateTime now)
	{
		int id = CurrentId(now);
		JsonObject answer = Answer(id);
		answer["signUp"] = Get(id).Ladder.Contains(userId);
		answer["hasReceived"] = Unclaimed(userId, now) != null;
		Round last;
		if (rounds_.TryGetValue(id - 1, out last) && last.Ladder.Count > 0) {
			JsonObject champion = player_(last.Ladder[0]);
			answer["prevChampionReward"] = AwardFor(1).text;
			answer["nickName"] = (string)champion["nickName"];
			answer["signature"] = (string)champion["signature"];
			answer["headImg"] = (string)champion["headImg"];
			answer["chapter"] = (int)champion["chapter"];
		} else {
			answer["prevChampionReward"] = string.Empty;
			answer["nickName"] = string.Empty;
			answer["signature"] = string.Empty;
			answer["chapter"] = 1;
		}
		return answer;
	}

	public JsonObject Apply(string userId, DateTime now)
	{
		Round round = Get(CurrentId(now));
		if (round.Ladder.Contains(userId)) return Program.Fail(5, "您已报名本届赛事");
		round.Ladder.Add(userId);
		round.Best[userId] = 0;
		Log(round, userId, "报名成功,当前排名第" + round.Ladder.Count + "名");
		JsonObject answer = Answer(round.Id);
		answer["rank"] = round.Ladder.Count;
		return answer;
	}

	public JsonObject Opponents(string userId, DateTime now)
	{
		Round round = Get(CurrentId(now));
		int index = round.Ladder.IndexOf(userId);
		JsonArray opponents = new JsonArray();
		for (int i = Math.Max(0, index - OPPONENT_COUNT); i < index; i++) {
			string other = round.Ladder[i];
			JsonObject entry = player_(other);
			entry["rank"] = i + 1;
			entry["score"] = round.Best[other];
			entry["coin"] = CHALLENGE_COST;
			entry["challenge"] = !LockedByOther(other, userId, now);
			opponents.Add(entry);
		}
		JsonArray logs = new JsonArray();
		List<string> mine;
		if (round.Logs.TryGetValue(userId, out mine)) {
			for (int i = mine.Count - 1; i >= 0; i--) logs.Add(new JsonObject { ["log"] = mine[i] });
		}
		return new JsonObject {
			["respCode"] = 0,
			["respDesc"] = string.Empty,
			["competitionId"] = round.Id,
			["rank"] = index + 1,
			["opponents"] = opponents,
			["logs"] = logs,
		};
	}

	// isFirst: the challenge itself (takes the defender); otherwise the heartbeat during the game (keeps it).
	public JsonObject Challenge(string userId, int rank, string defender, int defenderRank, bool isFirst, DateTime now)
	{
		Round round = Get(CurrentId(now));
		int index = round.Ladder.IndexOf(userId);
		if (index < 0) return isFirst ? Program.Fail(10016, "您未报名本届赛事") : Program.Fail(1, "赛事已结束");
		int defenderIndex = round.Ladder.IndexOf(defender);
		if (defenderIndex < 0 || index + 1 != rank || defenderIndex + 1 != defenderRank) return isFirst ? Program.Fail(2, "玩家名次已变更") : Program.Fail(1, "玩家名次已变更");
		if (defenderIndex >= index) return isFirst ? Program.Fail(4, "只能挑战排名在你之前的选手") : Program.Fail(1, "挑战已失效");
		if (LockedByOther(defender, userId, now)) return isFirst ? Program.Fail(3, "对手正在被挑战,请稍后再试") : Program.Fail(1, "挑战已失效");
		locks_[defender] = (userId, now);
		return new JsonObject {
			["respCode"] = 0,
			["respDesc"] = string.Empty,
			["competitionId"] = round.Id,
		};
	}

	public JsonObject Complete(string userId, int score, string defender, DateTime now)
	{
		Round round = Get(CurrentId(now));
		int index = round.Ladder.IndexOf(userId);
		if (index < 0) return Program.Fail(10016, "您未报名本届赛事");
		(string by, DateTime at) holder;
		if (locks_.TryGetValue(defender, out holder) && holder.by == userId) locks_.Remove(defender);
		round.Best[userId] = Math.Max(round.Best[userId], score);
		int defenderIndex = round.Ladder.IndexOf(defender);
		bool change = false;
		if (defenderIndex >= 0) {
			int defenderScore = round.Best[defender];
			change = score > defenderScore && defenderIndex < index;
			if (change) {
				round.Ladder[defenderIndex] = userId;
				round.Ladder[index] = defender;
				Log(round, userId, "你挑战" + Name(defender) + "成功,排名升至第" + (defenderIndex + 1) + "名");
				Log(round, defender, Name(userId) + "挑战你成功,你的排名降至第" + (index + 1) + "名");
			} else {
				Log(round, userId, "你挑战" + Name(defender) + "失败,排名不变");
				Log(round, defender, Name(userId) + "挑战你失败,你守住了第" + (defenderIndex + 1) + "名");
			}
		}
		return new JsonObject {
			["respCode"] = 0,
			["respDesc"] = string.Empty,
			["competitionId"] = round.Id,
			["isRankChange"] = change ? 1 : 0,
			["rank"] = round.Ladder.IndexOf(userId) + 1,
			["score"] = round.Best[userId],
		};
	}

	// competitionId 0 = the current round; preCompetitionIds lists the current round and the earlier ones, newest first.
	public JsonObject Rank(string userId, int competitionId, DateTime now)
	{
		int current = CurrentId(now);
		int id = competitionId == 0 ? current : competitionId;
		if (id < 1 || id > current) return Program.Fail(1, "没有该届赛事");
		Round round = Get(id);
		JsonArray ids = new JsonArray();
		for (int i = current; i >= Math.Max(1, current - 9); i--) ids.Add(i);
		JsonArray ranks = new JsonArray();
		for (int i = 0; i < round.Ladder.Count; i++) {
			JsonObject entry = player_(round.Ladder[i]);
			entry["rank"] = i + 1;
			entry["score"] = round.Best[round.Ladder[i]];
			ranks.Add(entry);
		}
		int index = round.Ladder.IndexOf(userId);
		int received;
		round.Received.TryGetValue(userId, out received);
		JsonObject answer = Answer(id);
		answer["preCompetitionIds"] = ids;
		answer["preCompetition"] = Info(id);
		answer["competitionRankPrevs"] = ranks;
		answer["myRank"] = index + 1;
		answer["myAward"] = id < current && index >= 0 ? AwardFor(index + 1).text : string.Empty;
		answer["isReceived"] = received;
		return answer;
	}

	public JsonObject ReceiveAward(string userId, DateTime now)
	{
		Round round = Unclaimed(userId, now);
		if (round == null) return Program.Fail(1, "暂无可领取的奖励");
		int rank = round.Ladder.IndexOf(userId) + 1;
		var award = AwardFor(rank);
		round.Received[userId] = award.matter ? 1 : 2;
		JsonObject answer = Answer(round.Id);
		answer["rank"] = rank;
		answer["myAward"] = award.text;
		answer["coin"] = award.coin;
		answer["matter"] = award.matter;
		answer["isReceived"] = round.Received[userId];
		return answer;
	}

	// type 0: the contact details on file; type 1: submit them for the prize of round competitionId.
	public JsonObject MatterAward(string userId, int type, int competitionId, Dictionary<string, string> form, DateTime now)
	{
		string[] keys = { "name", "phone", "qq", "city", "address" };
		Dictionary<string, string> info;
		if (!realInfo_.TryGetValue(userId, out info)) info = new Dictionary<string, string>();
		JsonObject answer = new JsonObject { ["respCode"] = 0, ["respDesc"] = string.Empty };
		if (type == 1) {
			Round round;
			int received;
			if (!rounds_.TryGetValue(competitionId, out round) || !round.Received.TryGetValue(userId, out received) || received != 1) return Program.Fail(1, "没有需要领取的实物奖励");
			info = new Dictionary<string, string>();
			foreach (string key in keys) info[key] = form.GetValueOrDefault(key, string.Empty).Trim();
			if (info["name"].Length == 0 || info["phone"].Length == 0 || info["address"].Length == 0) return Program.Fail(2, "请填写完整的联系信息");
			realInfo_[userId] = info;
			answer["competitionId"] = competitionId;
			answer["isReceived"] = received;
			answer["myAward"] = AwardFor(round.Ladder.IndexOf(userId) + 1).text;
		} else {
			answer["hintInfo"] = HINT_INFO;
		}
		foreach (string key in keys) answer[key] = info.GetValueOrDefault(key, string.Empty);
		return answer;
	}
}
