/*
 * Drives the Host program through the practice (dekaron) panel against a GameServer process and
 * checks what Host prints and what it saves. Each test builds a fresh data folder with PlayerAt,
 * which signs in and patches the save's story and chapter, then opens the panel with Practice.
 * Screens are read as Host's printed text: Group cuts one game's block out of a screen so that
 * Label and Hearts look only inside it. Start opens a game, and Transcript waits for its end
 * screen. Six tests share the class's server; the ranking test runs its own, so its ladder holds
 * only its two players.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>Practice (dekaron) mode, from the challenge area: the five hard games paid with hearts, scored by the server and ranked.</summary>
	public class DekaronTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// Shared by every test of the class, so scores and spent hearts from different tests land
		/// on the same server.
		/// </summary>
		readonly ServerFixture server_;

		public DekaronTests(ServerFixture server)
		{
			server_ = server;
		}

		/// <summary>A new player whose save has passed that level (0-based) of that chapter.</summary>
		internal static string PlayerAt(string serverUrl, int chapter, int story)
		{
			// SignedInAt leaves the save in chapter 1 at the given story with sub-level 0; the
			// chapter is patched next.
			string dir = SignedInAt(serverUrl, story, 0);
			// A plain text replacement: it only takes effect when the save holds exactly
			// "chapter":1, and otherwise the file is written back unchanged. For example,
			// PlayerAt(url, 5, 31) yields chapter 5, story 31.
			File.WriteAllText(Path.Combine(dir, "userdata.bjs"), Save(dir).Replace("\"chapter\":1,", "\"chapter\":" + chapter + ","));
			return dir;
		}

		/// <summary>Host on the practice panel, opened from the main panel's challenge area, its hearts shown.</summary>
		internal static Player Practice(string dir, string serverUrl)
		{
			Player player = new Player(dir, serverUrl);
			player.Do("click dekaronBtn", "click practiceBtn");
			// A heart sprite on screen is taken as the sign that the panel is open. WaitFor
			// returns the last screen even if the text never came, so later asserts are what fail.
			player.WaitFor("[sprite icon_xin");
			ArcadeTests.SkipTalk(player);
			return player;
		}

		/// <summary>One game's group on the practice panel, up to its rank button.</summary>
		static string Group(string screen, string name)
		{
			// LastIndexOf takes the latest print of the panel, since one output can hold several
			// screens. The trailing newline keeps the name from matching inside other text. A
			// missing name makes the index -1, and Substring throws.
			string group = screen.Substring(screen.LastIndexOf(name + "\n", StringComparison.Ordinal));
			// Cutting at the group's own rank button keeps the next game's hearts and labels out
			// of the block.
			return group.Substring(0, group.IndexOf("openRankingBtn", StringComparison.Ordinal));
		}

		/// <summary>
		/// Counts only sprites named exactly icon_xin1, so any other heart sprite in the group is
		/// not counted.
		/// </summary>
		static int Hearts(string group)
		{
			return Regex.Matches(group, "\\[sprite icon_xin1\\]").Count;
		}

		/// <summary>Starts the group's game and reads on through the teacher's talk.</summary>
		static string Start(Player player, string group)
		{
			// The group name prefixes the button path so that the click reaches this game's own
			// play button. The two-second wait gives the game panel time to open before the talk
			// is read through.
			player.Do("click " + group + "/playBtn", "wait 2");
			return ArcadeTests.SkipTalk(player);
		}

		/// <summary>The practice transcript once the server has answered and its score has counted up.</summary>
		static string Transcript(Player player)
		{
			// The high-score label marks the server's answer. The five-second wait that follows
			// lets the shown score finish counting up before the final screen is taken.
			player.WaitFor("历史最高：");
			string screen = player.Do("wait 5", "show");
			// Keeps only the last transcript printed, so score and addMoney are read from its
			// finished state.
			return screen.Substring(screen.LastIndexOf("DekaronTranscriptPanel", StringComparison.Ordinal));
		}

		/// <summary>A hard Quiz: that many questions answered right, each moving on to the next with a higher score, then the minute runs out and no time is bought.</summary>
		internal static string PlayQuiz(Player player, int rightAnswers)
		{
			// Maps each question of the game's quiz resource to its answer; ToDictionary throws if
			// two rows share a question.
			Dictionary<string, string> answers = JsonDocument.Parse(Resource("QuizLevelData")).RootElement.GetProperty("root").EnumerateArray()
				.ToDictionary(r => r.GetProperty("question").GetString(), r => r.GetProperty("answer").GetString());
			Assert.Contains("QuizPanel", Start(player, "D_Quiz"));
			string lastQuestion = null;
			// Null and -1 let the first question, and any score from 0 up, pass the check below.
			int lastScore = -1;
			for (int i = 0; i < rightAnswers; i++)
			{
				string screen = player.Show(), question = Label(screen, "questionLabel");
				// Takes the first run of digits in the score label, so any text around the number
				// is ignored.
				int score = int.Parse(Regex.Match(Label(screen, "challengeScoreLabel"), "\\d+").Value);
				// Each right answer must both change the question and raise the score; a repeat
				// fails at that answer's index.
				Assert.True(question != lastQuestion && score > lastScore, "answer " + i + " did not move the game on");
				(lastQuestion, lastScore) = (question, score);
				string answer = answers[question];
				// Finds the answerN button whose next line is a label with the right text.
				// Groups[1] is the button's name.
				player.Do("click " + Regex.Match(screen, "(answer\\d)[^\\n]*\\n\\s+label \\[label \"" + answer + "\"\\]").Groups[1].Value, "wait 0.5");
			}
			// Lets the game's minute run out; the time-extension panel it then offers is closed
			// unbought, so the game ends.
			player.Do("wait 55");
			Assert.Equal("延长时间", Label(player.WaitFor("PropPanel"), "lbTitle"));
			player.Do("click PropPanel/closeBtn");
			return Transcript(player);
		}

		internal static string NickName(string dir)
		{
			// Reads the nickname from the save's text; this is an empty string when the save has
			// no nickName field.
			return Regex.Match(Save(dir), "\"nickName\":\"([^\"]*)\"").Groups[1].Value;
		}

		[Fact]
		public void PracticeListsTheFiveGamesAndLocksThoseNotYetReached()
		{
			using Player player = Practice(PlayerAt(server_.Url, 1, 7), server_.Url);
			// At chapter 1, story 7, the later games still carry lock labels.
			string screen = player.Show();
			// Lines holding only Letter_Name are the game groups' node names, matched in panel
			// order.
			Assert.Equal(new[] { "A_Mole", "B_Ballute", "C_FlyBird", "D_Quiz", "E_Link" }, Regex.Matches(screen, "(?m)^\\s+([A-Z]_\\w+)$").Select(m => m.Groups[1].Value));
			Assert.Equal("打地鼠", Label(Group(screen, "A_Mole"), "label"));
			Assert.Equal(5, Hearts(Group(screen, "C_FlyBird")));
			Assert.Equal("通关2-9后解锁", Label(Group(screen, "D_Quiz"), "lockLabel"));
			Assert.Equal("通关4-9后解锁", Label(Group(screen, "E_Link"), "lockLabel"));
			// A locked game's play button does not start it; Host's reply is asserted instead.
			Assert.Contains("takes no touch", player.Do("click E_Link/playBtn"));
		}

		[Fact]
		public void QuizPlayedToTheEndIsScoredPaidAndItsHighScoreKept()
		{
			string dir = PlayerAt(server_.Url, 5, 31);
			// Coins are read before playing so that the payout can be checked against the saved
			// total.
			int coins = SavedCoins(dir);
			string end;
			using (Player player = Practice(dir, server_.Url))
			{
				Assert.Equal(5, Hearts(Group(player.Show(), "D_Quiz")));
				end = PlayQuiz(player, 14);
			}
			// The transcript's score is the high score the panel must keep.
			int score = int.Parse(Label(end, "score"));
			Assert.Equal("历史最高：" + score, Label(end, "theHighest"));
			// The payout shows as "+N", and TrimStart drops the sign. For example, "+30" parses to
			// 30, and the save must then hold coins + 30.
			int paid = int.Parse(Label(end, "addMoney").TrimStart('+'));
			Assert.True(paid > 0);
			Assert.Equal(coins + paid, SavedCoins(dir));

			using Player again = Practice(dir, server_.Url);
			// A new Host over the same folder reads the panel anew. Quiz shows the kept score and
			// one heart fewer than the five seen before playing.
			string quiz = Group(again.Show(), "D_Quiz");
			Assert.Equal("积分：" + score, Label(quiz, "scoreLabel"));
			Assert.Equal(4, Hearts(quiz));
		}

		[Fact]
		public void QuizFailedEarlyInTheFeverKeepsTheLaterComboAndEndsOnItsTranscriptWithoutATimeConfigForQuiz()
		{
			// A downloaded combo-to-time config that names no Quiz.
			string dir = PlayerAt(server_.Url, 5, 31);
			Directory.CreateDirectory(Path.Combine(dir, "Config"));
			// The config names only Link, so the quiz has to run without a combo-to-time entry of
			// its own.
			File.WriteAllText(Path.Combine(dir, "Config", "ComboToTimeConfig.json"), "{\"Link\":{\"addTime\":10,\"subTime\":5}}");
			Dictionary<string, string> answers = JsonDocument.Parse(Resource("QuizLevelData")).RootElement.GetProperty("root").EnumerateArray()
				.ToDictionary(r => r.GetProperty("question").GetString(), r => r.GetProperty("answer").GetString());
			using Player player = Practice(dir, server_.Url);
			Start(player, "D_Quiz");
			// 12 right answers fill the bar to its fever, the 13th is wrong before the fever has shown, 3 more right.
			for (int i = 0; i < 16; i++)
			{
				string screen = player.Show(), answer = answers[Label(screen, "questionLabel")];
				// On every round except index 12, the button whose label equals the answer is
				// picked. At 12 it takes the first button that differs. First throws if no button
				// fits.
				player.Do("click " + Regex.Matches(screen, "(answer\\d)[^\\n]*\\n\\s+label \\[label \"([^\"]*)\"\\]").First(m => (m.Groups[2].Value == answer) == (i != 12)).Groups[1].Value, "wait 0.5");
			}
			// Eight seconds on, the bar must read 0.33, so the three right answers after the wrong
			// one still count.
			Assert.Contains("uislider [slider 0.33]", player.Do("wait 8", "show"));
			// Sixty seconds outlast the minute, and then the time offer is closed unbought.
			player.Do("wait 60", "click PropPanel/closeBtn");
			Assert.StartsWith("历史最高：", Label(Transcript(player), "theHighest"));
		}

		[Fact]
		public void MoleMissedEndsOnItsTranscriptAndItsHeartGrowsBack()
		{
			using Player player = Practice(PlayerAt(server_.Url, 5, 31), server_.Url);
			// No mole is hit, so the game ends by itself.
			Assert.Contains("MolePanel", Start(player, "A_Mole"));
			Assert.StartsWith("历史最高：", Label(Transcript(player), "theHighest"));
			player.Do("click resultBtn");
			string mole = Group(player.WaitFor("[sprite icon_xin"), "A_Mole");
			// The game cost one of the five hearts.
			Assert.Equal(4, Hearts(mole));
			// The regrow timer starts below ten minutes (9:..), and a 600-second wait brings the
			// heart back to five.
			Assert.StartsWith("9:", Label(mole, "time"));
			Assert.Equal(5, Hearts(Group(player.Do("wait 600", "show"), "A_Mole")));
		}

		[Fact]
		public void TheLastHeartEndsWithoutAgainAndThenTheRefillIsOffered()
		{
			string dir = PlayerAt(server_.Url, 5, 31);
			using (HttpClient http = new HttpClient())
			{
				// Four hearts are spent through the server's HTTP endpoint, leaving FlyBird one of
				// five; EnsureSuccessStatusCode fails on any non-success reply.
				for (int i = 0; i < 4; i++)
					http.PostAsync(server_.Url + "/pi/dekaron/cost_red_heart", new FormUrlEncodedContent(new Dictionary<string, string> { ["userId"] = UserId(dir), ["type"] = "FlyBird" })).Result.EnsureSuccessStatusCode();
			}
			using Player player = Practice(dir, server_.Url);
			Assert.Equal(1, Hearts(Group(player.Show(), "C_FlyBird")));
			Assert.Contains("birdFlyCtrler", Start(player, "C_FlyBird"));
			string end = Transcript(player);
			Assert.Contains("resultBtn [button]", end);
			// With the last heart spent, the transcript offers only the result button.
			Assert.DoesNotContain("againBtn", end);

			player.Do("click resultBtn");
			Assert.Equal(0, Hearts(Group(player.WaitFor("[sprite icon_xin"), "C_FlyBird")));
			player.Do("click C_FlyBird/playBtn");
			// Play with no hearts must open the refill prompt rather than the game.
			string screen = player.WaitFor("无可用生命数");
			Assert.Contains("无可用生命数,是否补满?", screen);
			// The price is read after yesBtn, so any earlier preLb on screen is skipped.
			Assert.Equal("50", Label(screen.Substring(screen.IndexOf("yesBtn", StringComparison.Ordinal)), "preLb"));
			Assert.DoesNotContain("FlyBirdPanel", screen);
		}

		[Fact]
		public void LinkAtTimeZeroOffersMoreTimeOnceThenEndsOnItsTranscript()
		{
			using Player player = Practice(PlayerAt(server_.Url, 5, 31), server_.Url);
			Assert.Contains("LinkPanel", Start(player, "E_Link"));
			// 115 seconds let the Link timer reach zero.
			player.Do("wait 115");
			Assert.Equal("延长时间", Label(player.WaitFor("PropPanel"), "lbTitle"));
			player.Do("click PropPanel/closeBtn");
			string end = Transcript(player);
			Assert.StartsWith("历史最高：", Label(end, "theHighest"));
			// The offer comes once: after it is closed, the game ends and no PropPanel is printed
			// again.
			Assert.DoesNotContain("PropPanel", player.Show());
		}

		[Fact]
		public void BalluteWithAnIdiomPickedBackwardsEndsOnItsTranscript()
		{
			// Idiom names from the game's short-idiom resource. Each is matched to the balloons by
			// its letters sorted ordinally.
			string[] phrases = JsonDocument.Parse(Resource("GameConfigFourShort")).RootElement.GetProperty("root").EnumerateArray().Select(r => r.GetProperty("name").GetString()).ToArray();
			using Player player = Practice(PlayerAt(server_.Url, 5, 31), server_.Url);
			string screen = Start(player, "B_Ballute");
			// At most 60 one-second rounds; the loop ends early once the transcript shows.
			for (int round = 0; round < 60 && !screen.Contains("DekaronTranscriptPanel"); round++)
			{
				screen = player.Do("wait 1", "show");
				List<(string colour, string word, int n)> up = ArcadeTests.Balloons(screen);
				// Three idioms up: the words picked are kept; pick the first one's characters backwards.
				if (screen.Contains("DekaronTranscriptPanel") || up.Select(b => b.colour).Distinct().Count() < 3)
					continue;
				string colour = up[0].colour;
				string letters = string.Concat(up.Where(b => b.colour == colour).Select(b => b.word).OrderBy(c => c, StringComparer.Ordinal));
				// Sorted letters match whatever order the balloons show. If no idiom fits,
				// FirstOrDefault gives null and nothing is clicked.
				string phrase = phrases.FirstOrDefault(p => string.Concat(p.Select(c => c.ToString()).OrderBy(c => c, StringComparer.Ordinal)) == letters);
				// Going from last character to first picks the idiom in the wrong order.
				foreach (char c in (phrase ?? string.Empty).Reverse())
				{
					List<(string colour, string word, int n)> now = ArcadeTests.Balloons(screen);
					// Stops once the game has ended or the needed character is no longer up.
					if (screen.Contains("DekaronTranscriptPanel") || !now.Any(b => b.colour == colour && b.word == c.ToString()))
						break;
					// The balloon's n addresses the exact preItem to click.
					player.Do("click preItem@" + now.First(b => b.colour == colour && b.word == c.ToString()).n);
					screen = player.Show();
				}
			}
			Assert.StartsWith("历史最高：", Label(Transcript(player), "theHighest"));
		}

		[Fact]
		public void TwoPlayersQuizScoresAreRankedBestFirstBesideTheirOwnRank()
		{
			using ServerFixture server = new ServerFixture();
			// A fresh server keeps the ladder to these two players.
			string first = PlayerAt(server.Url, 5, 31), second = PlayerAt(server.Url, 5, 31);
			int best;
			using (Player player = Practice(first, server.Url))
				best = int.Parse(Label(PlayQuiz(player, 5), "score"));
			using (Player player = Practice(second, server.Url))
				PlayQuiz(player, 0);

			// The first player comes back: the rank lists are fetched anew.
			using Player again = Practice(first, server.Url);
			again.Do("click D_Quiz/openRankingBtn");
			string rank = again.WaitFor("RankListPanel");
			// Only the last rank panel printed is read.
			rank = rank.Substring(rank.LastIndexOf("RankListPanel", StringComparison.Ordinal));
			Assert.Equal("江湖救急", Label(rank, "typeName"));
			string[] rows = Regex.Matches(rank, "league \\[label \"(\\d+)\"\\]\\n\\s+headSprite[^\\n]*\\n\\s+id \\[label \"([^\"]*)\"\\]\\n\\s+score \\[label \"积分：(\\d+)\"\\]")
				.Select(m => m.Groups[1].Value + " " + m.Groups[2].Value + " " + m.Groups[3].Value).ToArray();
			// Both players are listed best first, then the viewer's own row is repeated at the
			// end.
			Assert.Equal(new[] { "1 " + NickName(first) + " " + best, "2 " + NickName(second) + " 0", "1 " + NickName(first) + " " + best }, rows);
			Assert.Contains("closeBtn [button]", rank);
			again.Do("click RankListPanel/closeBtn", "wait 1");
			Assert.DoesNotContain("RankListPanel", again.Show());

			// A game the player never played: no one is listed, the player's own place comes after all.
			again.Do("click E_Link/openRankingBtn");
			rank = again.WaitFor("RankListPanel");
			// Link has no scores, so only the viewer's own place is read: rank 1 with 0.
			rank = rank.Substring(rank.LastIndexOf("myLeagueInfo", StringComparison.Ordinal));
			Assert.Equal("1", Label(rank, "league"));
			Assert.Equal("积分：0", Label(rank, "score"));
		}
	}
}
