/*
 * Exercises the game's challenge area (PK) against a new ServerFixture in each test, while other
 * players are simulated by posting forms straight to the server. Send posts name/value pairs and
 * returns the parsed reply. Rival chains update_info, create, create_complete and upload in that
 * order, so that a record with a chosen score is offered to the player. The player is driven by
 * Player commands: OpenChallengeArea waits until the challenge tab has loaded, UnitOf and LabelIn
 * locate labels in the screen text, and PlayMole or EndGame play on until an over panel, which
 * OverPanel cuts out. Coin checks count from the 60 a player holds after the daily sign-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>The challenge area (PK): create a game for others to beat, challenge theirs, the records with revenge, coins, stars and the week award.</summary>
	public class PKTests
	{
		/// <summary>
		/// Idiom names from the GameConfigFourShort resource, loaded once for the class, are
		/// searched by the mole and balloon helpers for the idiom on the board.
		/// </summary>
		static readonly List<string> idioms_ = JsonDocument.Parse(Resource("GameConfigFourShort")).RootElement.GetProperty("root").EnumerateArray().Select(r => r.GetProperty("name").GetString()).ToList();

		/// <summary>A request to the server stand-in as another player's game sends it (fields: name, value, ...).</summary>
		static JsonElement Send(ServerFixture server, string path, params string[] fields)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			// Fields are read two at a time. An odd last field is ignored, and a repeated name
			// keeps its later value.
			for (int i = 0; i + 1 < fields.Length; i += 2)
				form[fields[i]] = fields[i + 1];
			using HttpClient http = new HttpClient();
			string text = http.PostAsync(server.Url + path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
			// Clone gives an element that doesn't depend on the parsed document.
			return JsonDocument.Parse(text).RootElement.Clone();
		}

		/// <summary>Another player who has created, played and uploaded a game of that type with that score; returns the record's id.</summary>
		static string Rival(ServerFixture server, string userId, string nickName, string gameType, int score)
		{
			// The rival is registered with a nickname and 500 coins before it creates a game.
			Send(server, "/pi/users/update_info", "userId", userId, "nickName", nickName, "coin", "500");
			Send(server, "/pi/pk/create", "userId", userId, "gameType", gameType);
			// create_complete returns the new record's ptId, which upload and later challenges
			// refer to. The score sent here is what a challenger is measured against.
			string ptId = Send(server, "/pi/pk/create_complete", "userId", userId, "gameType", gameType, "score", score.ToString()).GetProperty("ptId").GetString();
			Send(server, "/pi/pk/upload", "userId", userId, "ptId", ptId);
			return ptId;
		}

		/// <summary>The player opens the challenge area from the main panel and its challenge tab has loaded.</summary>
		static string OpenChallengeArea(Player game)
		{
			game.Do("click dekaronBtn");
			// The +30 coin label shows only once the challenge tab's offers are there, so waiting
			// for it avoids reading a half-loaded tab.
			return game.WaitFor("addCoinNum [label \"+30\"]");
		}

		/// <summary>The challenge tab's unit offering that player's record.</summary>
		static string UnitOf(string screen, string nickName)
		{
			// Finds the last place that player's nickname shows, then takes the nearest opponent_N
			// name before it. The pattern matches one digit, so only opponent_0 to opponent_9 are
			// found.
			int at = screen.LastIndexOf("nickname [label \"" + nickName + "\"]", StringComparison.Ordinal);
			Assert.True(at >= 0, nickName + " is not offered");
			return Regex.Matches(screen.Substring(0, at), "opponent_\\d").Last().Value;
		}

		/// <summary>Plays a mole game: hits the right mole until the first score (if hit), then lets a mole go by; returns the over panel.</summary>
		static string PlayMole(Player game, bool hit, string over = "PKChallengeOverPanel")
		{
			// Every screen read goes through ArcadeTests.SkipTalk, as in the arcade tests.
			string screen = ArcadeTests.SkipTalk(game);
			// Runs at most 1000 rounds and stops as soon as the over panel's name shows.
			for (int i = 0; i < 1000 && !screen.Contains(over); i++)
			{
				string score = Label(screen, "lScore");
				// A mole is clicked only while the score is empty or 0, so after the first scoring
				// hit the player just waits. With hit false, every round waits.
				string mole = hit && (score == string.Empty || score == "0") ? MatchTests.MoleToHit(screen, idioms_) : null;
				game.Do(mole != null ? "click " + mole : "wait 0.1");
				screen = ArcadeTests.SkipTalk(game);
			}
			// OverPanel waits 4 seconds more and fails the test if the panel hasn't appeared.
			return OverPanel(game, over);
		}

		/// <summary>Ends whichever game runs as soon as it can: balloons picked in a wrong order, else the bird falls or a mole goes by.</summary>
		static string EndGame(Player game, string over)
		{
			string screen = ArcadeTests.SkipTalk(game);
			for (int i = 0; i < 300 && !screen.Contains(over); i++)
			{
				// A pick counts once three idioms are in the air (the level's phraseCountInScene).
				List<string> colours = screen.Contains("BallutePanel") ? ArcadeTests.Balloons(screen).GroupBy(b => b.colour).Where(g => g.Count() == 4).Select(g => g.Key).ToList() : new List<string>();
				if (colours.Count >= 3)
					ArcadeTests.PickIdiom(game, colours[0], idioms_.ToArray(), false);
				// Each round waits half a second, so 300 rounds allow about 150 seconds of play.
				game.Do("wait 0.5");
				screen = ArcadeTests.SkipTalk(game);
			}
			return OverPanel(game, over);
		}

		static string NickName(string dir)
		{
			// Reads the first nickName field found in the saved user data.
			return Regex.Match(Save(dir), "\"nickName\":\"([^\"]*)\"").Groups[1].Value;
		}

		/// <summary>The first label of that name below the last object of that name.</summary>
		static string LabelIn(string screen, string node, string name)
		{
			// The name must be followed by a space or a newline, so unit_0 doesn't also match
			// unit_01. Last throws if the node never shows.
			int at = Regex.Matches(screen, "\\n\\s*" + Regex.Escape(node) + "[\\n ]").Last().Index;
			// The label is looked for anywhere after that node, not only inside it, so the first
			// match below wins.
			return Regex.Match(screen.Substring(at), "\\b" + Regex.Escape(name) + " \\[label \"([^\"]*)\"\\]").Groups[1].Value;
		}

		static string OverPanel(Player game, string over)
		{
			// The extra 4 seconds let the over panel appear before it is checked.
			string screen = game.Do("wait 4", "show");
			Assert.Contains(over, screen);
			// Returns the text from the panel's last appearance, so later label reads skip the
			// game screen above it.
			return screen.Substring(screen.LastIndexOf(over, StringComparison.Ordinal));
		}

		[Fact]
		public void TheDekaronButtonOpensTheChallengeAreaWithItsHelpAndBackLeadsToTheMainPanel()
		{
			using ServerFixture server = new ServerFixture();
			string dir = NewDataDir();
			using Player game = new Player(dir, server.Url);
			game.Do("click signBtn");
			string screen = OpenChallengeArea(game);
			// The first nickname below PKPanel is the player's own, which must match the saved
			// one.
			Assert.Equal(NickName(dir), LabelIn(screen, "PKPanel", "nickname"));
			Assert.Equal("平民", LabelIn(screen, "levelWidget", "levelName"));
			// Nobody has posted a game yet: the code offers to create one.
			Assert.Contains("找不到对手,是否创建?", game.WaitFor("DialogBoxPanel"));
			// closeBtn turns down the offer to create a game before the help panel is opened.
			game.Do("click closeBtn", "click helpBtn");
			string help = game.WaitFor("PKHelpPanel");
			Assert.Contains("tableLine [label \"秀才　　　　20\"]", help);
			Assert.Contains("每5颗星升一级", Label(help, "levelContent"));
			game.Do("click PKHelpPanel/closeBtn", "click goBackBtn");
			screen = game.WaitFor("MainPanel");
			Assert.DoesNotContain("PKPanel", screen);
		}

		[Fact]
		public void ACreatedGameIsPaidPlayedUploadedAndOfferedToAnotherPlayer()
		{
			using ServerFixture server = new ServerFixture();
			string dirA = NewDataDir();
			// Values read during A's session are kept to compare with what B is later offered.
			string model, score, nameA;
			using (Player a = new Player(dirA, server.Url))
			{
				a.Do("click signBtn");
				OpenChallengeArea(a);
				nameA = NickName(dirA);
				a.WaitFor("DialogBoxPanel");
				// Accepting the create offer starts the roll that picks the game type.
				a.Do("click yesBtn");
				// The roll picks the game; it is played in PK mode and ends on the create over panel.
				Assert.Contains("RanLookPanel", a.WaitFor("RanLookPanel"));
				// EndGame ends the game as soon as it can; the score checked afterwards is
				// whatever the create over panel shows.
				string over = EndGame(a, "PKCreateOverPanel");
				score = Label(over, "score");
				a.Do("click resBtn");
				string screen = a.WaitFor("unit_0");
				// Before upload, the unit's left button reads 上传. Clicking it sends the record,
				// and the unit then shows 等待中.
				Assert.Matches("lBtn \\[button\\]\\n\\s+label \\[label \"上传\"\\]", screen);
				model = LabelIn(screen, "unit_0", "model");
				Assert.Equal(score, LabelIn(screen, "unit_0", "score"));
				a.Do("click unit_0/lBtn");
				Assert.Contains("label [label \"等待中\"]", a.WaitFor("等待中"));
			}
			// 60 after the sign-in less 10 for creating the game gives 50.
			Assert.Equal(50, SavedCoins(dirA));

			string dirB = NewDataDir();
			using (Player b = new Player(dirB, server.Url))
			{
				b.Do("click signBtn");
				string screen = OpenChallengeArea(b);
				// B must find A's record among the offers, with the same game type A played.
				string unit = UnitOf(screen, nameA);
				Assert.Equal(model, LabelIn(screen, unit, "model"));
				b.Do("click " + unit + "/playBtn");
				string over = EndGame(b, "PKChallengeOverPanel");
				Assert.Equal(nameA, Label(over, "rNickname"));
				Assert.Equal(score, Label(over, "rScore"));
				// The coin label carries a leading plus sign; for example, "+30" parses to 30.
				int added = int.Parse(Label(over, "coin").TrimStart('+'));
				b.Do("click resBtn", "click tab3");
				string records = b.WaitFor("activePK");
				Assert.Equal("进攻", Label(records, "activePK"));
				Assert.Equal(nameA, Label(records, "rNickname"));
				// B's coins: 60 after the sign-in, less 25 for the challenge, plus what the over
				// panel shows as won; for example, +30 gives 65.
				Assert.Equal((60 - 25 + added).ToString(), Coins(records));
			}
		}

		[Fact]
		public void AChallengeIsWonOrLostByScoreWithCoinsStarsAndRecords()
		{
			using ServerFixture server = new ServerFixture();
			// Any scoring hit beats the 0 record, while 100000 is out of reach, so the two
			// challenges go one each way.
			Rival(server, "rival-1", "对手甲", "Mole", 0);
			Rival(server, "rival-2", "对手乙", "Mole", 100000);
			string dir = NewDataDir();
			using (Player game = new Player(dir, server.Url))
			{
				game.Do("click signBtn");
				string screen = OpenChallengeArea(game);
				Assert.Equal("打地鼠", LabelIn(screen, UnitOf(screen, "对手甲"), "model"));
				// Another look at the offers, then a cool-down.
				game.Do("click recBtn");
				Assert.Matches("冷却中\\(\\d\\)", Label(game.Show(), "recBtnLab"));
				screen = game.Do("wait 4", "show");
				Assert.Equal("查看对手", Label(screen, "recBtnLab"));

				game.Do("click " + UnitOf(screen, "对手甲") + "/playBtn");
				// With hit true the player scores at least once and beats the rival's 0.
				string over = PlayMole(game, true);
				Assert.Contains("signet [sprite ui_win]", over);
				Assert.Equal("+30", Label(over, "coin"));
				Assert.Equal("+1", Label(over, "star"));
				Assert.NotEqual("0", Label(over, "lScore"));

				game.Do("click resBtn");
				// The refreshed offers must no longer include the rival just beaten.
				screen = game.WaitFor("对手乙");
				Assert.DoesNotContain("对手甲", screen);
				game.Do("click " + UnitOf(screen, "对手乙") + "/playBtn");
				// Hitting no mole scores 0 against 100000, a loss that costs a star and pays
				// nothing.
				over = PlayMole(game, false);
				Assert.Contains("signet [sprite ui_fail]", over);
				Assert.Equal("+0", Label(over, "coin"));
				Assert.Equal("-1", Label(over, "star"));

				game.Do("click resBtn");
				game.WaitFor("DialogBoxPanel");
				// The dialog that follows the loss is closed before the records tab, tab3, is
				// opened.
				game.Do("click closeBtn", "click tab3");
				string records = game.WaitFor("unit_1");
				// Records list newest first: unit_0 is the lost challenge and unit_1 the won one.
				// The lazy (.*\n)*? ties each label to the nearest unit above it.
				Assert.Matches("unit_0\\n(.*\\n)*?\\s+addStarNum \\[label \"-1\"\\]\\n\\s+signet \\[sprite ui_fail\\]", records);
				Assert.Matches("unit_1\\n(.*\\n)*?\\s+addCoinNum \\[label \"\\+30\"\\]\\n(.*\\n)*?\\s+signet \\[sprite ui_win\\]", records);
				// 60 − 25 − 25 + 30 = 40.
				Assert.Equal("40", Coins(records));
			}
			// 60 after the sign-in, 25 a challenge, 30 for the win.
			Assert.Equal(40, SavedCoins(dir));
		}

		[Fact]
		public void ALostDefenceIsConfirmedAndAvengedOnTheAttackersGame()
		{
			using ServerFixture server = new ServerFixture();
			string dir = NewDataDir();
			Play(dir, server.Url, "click signBtn");
			string me = UserId(dir);
			// The player's own Mole record with score 0 is posted directly. rival-1 then
			// challenges it and scores 500, leaving a lost defence for the player to see.
			Send(server, "/pi/pk/create", "userId", me, "gameType", "Mole");
			string mine = Send(server, "/pi/pk/create_complete", "userId", me, "gameType", "Mole", "score", "0").GetProperty("ptId").GetString();
			Send(server, "/pi/pk/upload", "userId", me, "ptId", mine);
			Send(server, "/pi/users/update_info", "userId", "rival-1", "nickName", "对手甲", "coin", "500");
			Send(server, "/pi/pk/challenge", "userId", "rival-1", "ptId", mine);
			Send(server, "/pi/pk/challenge_complete", "userId", "rival-1", "ptId", mine, "score", "500");

			using (Player game = new Player(dir, server.Url))
			{
				OpenChallengeArea(game);
				game.WaitFor("DialogBoxPanel");
				// tab2 lists the player's own posted games with their results.
				game.Do("click closeBtn", "click tab2");
				// The challenger won: the creator confirms the result and the record leaves the list.
				string screen = game.WaitFor("unit_0");
				Assert.Contains("signet [sprite ui_win]", screen);
				Assert.Matches("rBtn \\[button\\]\\n\\s+label \\[label \"进入\"\\]", screen);
				// Confirming with the 进入 button removes the record from the list.
				game.Do("click unit_0/rBtn", "wait 1");
				Assert.DoesNotContain("unit_0", game.Show());

				game.Do("click tab3");
				screen = game.WaitFor("revengeBtn");
				Assert.Equal("防守", Label(screen, "activePK"));
				Assert.Equal("复仇", Label(screen, "revengeBtnLabel"));
				// The attacker has no game posted yet.
				game.Do("click unit_0/revengeBtn");
				// Revenge needs a game posted by the attacker; until one exists, only a short tip
				// shows.
				Assert.Contains("暂时没有可挑战的对手", game.WaitFor("WeakTipPanel"));

				// Once rival-1 has posted a Mole game scoring 0, revenge starts it with the roll
				// panel.
				Rival(server, "rival-1", "对手甲", "Mole", 0);
				game.Do("click unit_0/revengeBtn");
				Assert.Contains("RanLookPanel", game.WaitFor("RanLookPanel"));
				string over = PlayMole(game, true);
				Assert.Contains("signet [sprite ui_win]", over);
				Assert.Equal("对手甲", Label(over, "rNickname"));

				game.Do("click resBtn");
				string records = game.WaitFor("unit_1");
				// The revenge adds an attack record on top, and the old defence record is marked
				// as avenged.
				Assert.Matches("unit_0\\n(.*\\n)*?\\s+activePK \\[label \"进攻\"\\]", records);
				Assert.Matches("unit_1\\n(.*\\n)*?\\s+revenged \\[label \"已复仇\"\\]", records);
				// 60 − 25 + 30 = 65.
				Assert.Equal("65", Coins(records));
			}
			// The won coins are kept after a restart.
			Assert.Equal(65, SavedCoins(dir));
		}

		[Fact]
		public void ARefusedChallengeStartsNoGame()
		{
			using ServerFixture server = new ServerFixture();
			string dir = NewDataDir();
			Play(dir, server.Url);
			// Only the coin field of the saved user data is changed, from 50 to 5, which is below
			// a challenge's 25.
			System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "userdata.bjs"), Save(dir).Replace("\"coin\":50,", "\"coin\":5,"));
			// The first record's ptId is kept so that a third player can challenge it before the
			// player does.
			string taken = Rival(server, "rival-1", "对手甲", "Mole", 0);
			Rival(server, "rival-2", "对手乙", "Mole", 0);
			using (Player game = new Player(dir, server.Url))
			{
				string screen = OpenChallengeArea(game);
				// Someone else takes the first offer before the player does.
				Send(server, "/pi/users/update_info", "userId", "rival-3", "nickName", "对手丙", "coin", "500");
				// rival-3 takes that record, so the player's click on it finds the offer gone.
				Send(server, "/pi/pk/challenge", "userId", "rival-3", "ptId", taken);
				game.Do("click " + UnitOf(screen, "对手甲") + "/playBtn");
				Assert.Contains("暂时没有可挑战的对手", game.WaitFor("WeakTipPanel"));
				// Too few coins: the offer to watch an ad; no ad is shown here, so nothing is added.
				game.Do("click " + UnitOf(screen, "对手乙") + "/playBtn");
				Assert.Contains("观看一段广告", game.WaitFor("观看一段广告"));
				// Two seconds after the yes, neither the dialog nor a game remains.
				game.Do("click yesBtn", "wait 2");
				screen = game.Show();
				Assert.DoesNotContain("DialogBoxPanel", screen);
				Assert.DoesNotContain("MolePanel", screen);
				Assert.Equal("5", Coins(screen));
			}
			Assert.Equal(5, SavedCoins(dir));
		}

		[Fact]
		public void TheFlyBirdAndBalluteGamesEndOnTheChallengeOverPanel()
		{
			using ServerFixture server = new ServerFixture();
			// One rival per game type, so both the bird game and the balloon game are reached
			// through a challenge.
			Rival(server, "rival-1", "对手甲", "FlyBird", 0);
			Rival(server, "rival-2", "对手乙", "Ballute", 0);
			using Player game = new Player(NewDataDir(), server.Url);
			game.Do("click signBtn");
			string screen = OpenChallengeArea(game);
			game.Do("click " + UnitOf(screen, "对手甲") + "/playBtn");
			Assert.Contains("FlyBirdPanel", game.WaitFor("FlyBirdPanel"));
			string over = EndGame(game, "PKChallengeOverPanel");
			// The over panel's bonus label names the game that was played.
			Assert.Equal("飞行加成", Label(over, "maxComboNumLb"));
			Assert.Equal("对手甲", Label(over, "rNickname"));

			game.Do("click resBtn");
			screen = game.WaitFor("对手乙");
			game.Do("click " + UnitOf(screen, "对手乙") + "/playBtn");
			Assert.Contains("BallutePanel", game.WaitFor("BallutePanel"));
			over = EndGame(game, "PKChallengeOverPanel");
			Assert.Equal("气球加成", Label(over, "maxComboNumLb"));
			Assert.Equal("对手乙", Label(over, "rNickname"));
		}

		[Fact]
		public void ThePKRankListsRankBothPlayersInTotalAndThisWeek()
		{
			using ServerFixture server = new ServerFixture();
			string dir = NewDataDir();
			Play(dir, server.Url, "click signBtn");
			// The player challenges rival-1's 0-score game through the server and scores 100,
			// which gives one win and one star in both the total and the week list.
			string ptId = Rival(server, "rival-1", "对手甲", "Mole", 0);
			Send(server, "/pi/pk/challenge", "userId", UserId(dir), "ptId", ptId);
			Send(server, "/pi/pk/challenge_complete", "userId", UserId(dir), "ptId", ptId, "score", "100");
			using Player game = new Player(dir, server.Url);
			game.Do("click dekaronBtn");
			game.WaitFor("DialogBoxPanel");
			game.Do("click closeBtn", "click rankBtn");
			string total = game.WaitFor("myInfoTotal");
			Assert.Equal(NickName(dir), LabelIn(total, "item_0", "name"));
			Assert.Equal("胜场：1", LabelIn(total, "item_0", "winTotal"));
			Assert.Equal("对手甲", LabelIn(total, "item_1", "name"));
			// myInfoTotal shows the player's own place as a bare number.
			Assert.Equal("1", LabelIn(total, "myInfoTotal", "ranking"));
			string week = game.Do("click rightBtn", "show");
			// rightBtn switches to the week list, and cutting at weekInfinite keeps only its part
			// of the screen.
			week = week.Substring(week.IndexOf("weekInfinite", StringComparison.Ordinal));
			Assert.Equal("本周得星：1", LabelIn(week, "item_0", "winTotal"));
			Assert.Equal("对手甲", LabelIn(week, "item_1", "name"));
			Assert.Equal("1", LabelIn(week, "myInfoWeek", "ranking"));
		}

		[Fact]
		public void ARankedPlayersAvatarShowsWhenTheOneAboveCannotBeRead()
		{
			using ServerFixture server = new ServerFixture();
			string dir = NewDataDir();
			// A few bytes are saved as head.png. rival-1's avatar points to this file, and
			// rival-2's points to a file that doesn't exist.
			File.WriteAllBytes(Path.Combine(dir, "head.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			string ptId = Rival(server, "rival-1", "对手甲", "Mole", 0);
			Send(server, "/pi/users/update_info", "userId", "rival-1", "headImg", new Uri(Path.Combine(dir, "head.png")).AbsoluteUri);
			Send(server, "/pi/users/update_info", "userId", "rival-2", "nickName", "对手乙", "coin", "500", "headImg", new Uri(Path.Combine(dir, "gone.png")).AbsoluteUri);
			// rival-2 beats rival-1's record, so rival-2 ranks first and rival-1 second.
			Send(server, "/pi/pk/challenge", "userId", "rival-2", "ptId", ptId);
			Send(server, "/pi/pk/challenge_complete", "userId", "rival-2", "ptId", ptId, "score", "100");
			using Player game = new Player(dir, server.Url);
			game.Do("click signBtn");
			OpenChallengeArea(game);
			game.Do("click rankBtn");
			string total = game.WaitFor("myInfoTotal");
			Assert.Equal("对手乙", LabelIn(total, "item_0", "name"));
			Assert.Equal("对手甲", LabelIn(total, "item_1", "name"));
			// Only the text from item_1 up to the week list is searched, so any texture found
			// belongs to rival-1's row in the total list.
			string row = total.Substring(total.IndexOf("item_1", StringComparison.Ordinal));
			Assert.Contains("headTexture", row.Substring(0, row.IndexOf("weekInfiniteView", StringComparison.Ordinal)));
		}

		[Fact]
		public void LastWeeksRankedPlayersArePaidTheirWeekAwardOnce()
		{
			using ServerFixture server = new ServerFixture("--pk-week-minutes 0.5");
			string first = NewDataDir(), second = NewDataDir();
			Play(first, server.Url, "click signBtn");
			Play(second, server.Url, "click signBtn");
			// This week the first player wins a challenge, the second one draws.
			foreach ((string dir, string rival, int score) in new[] { (first, "rival-1", 100), (second, "rival-2", 0) })
			{
				// The rival's id is also used as its nickname.
				string ptId = Rival(server, rival, rival, "Mole", 0);
				Send(server, "/pi/pk/challenge", "userId", UserId(dir), "ptId", ptId);
				Send(server, "/pi/pk/challenge_complete", "userId", UserId(dir), "ptId", ptId, "score", score.ToString());
			}
			// Polls every half second, up to 80 times (about 40 seconds), until the first player's
			// week award is non-zero.
			for (int i = 0; i < 80 && Send(server, "/pi/pk/get_week_award", "userId", UserId(first)).GetProperty("awardCoin").GetInt32() == 0; i++)
				Thread.Sleep(500);

			using (Player game = new Player(first, server.Url))
			{
				game.Do("click dekaronBtn");
				string award = game.WaitFor("PKWeekAwardPanel");
				Assert.Equal("恭喜你在上周PK周榜中排名第1名", Label(award, "contentLb"));
				Assert.Equal("100", LabelIn(award, "coinLb", "preLb"));
				// Leaving and re-entering the challenge area after taking the award must not show
				// the award panel again.
				game.Do("click sureBtn", "wait 1", "click goBackBtn", "click dekaronBtn", "wait 2");
				Assert.DoesNotContain("PKWeekAwardPanel", game.Show());
			}
			// 60 after the sign-in plus the 100-coin award gives 160, paid once.
			Assert.Equal(160, SavedCoins(first));

			// The second one looks for other opponents first: that pays the award; the panel's button then pays nothing more.
			using (Player game = new Player(second, server.Url))
			{
				game.Do("click dekaronBtn");
				Assert.Equal("恭喜你在上周PK周榜中排名第2名", Label(game.WaitFor("PKWeekAwardPanel"), "contentLb"));
				// recBtn is pressed while the award panel is still open, and that pays the award.
				game.Do("click recBtn");
				Assert.Contains("恭喜你获得周榜排名奖励，60", game.WaitFor("恭喜你获得周榜排名奖励"));
				game.Do("click sureBtn", "wait 1");
			}
			// 60 plus the 60-coin award gives 120; the sureBtn click afterwards adds nothing.
			Assert.Equal(120, SavedCoins(second));
		}
	}
}
