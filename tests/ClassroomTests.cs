/*
 * Drives the experience classroom end to end. Each test gets a signed-in player in a data
 * directory tied to the fixture's server, plays by sending command strings (click, wait, show) to
 * a Player or to Game.Play, reads the printed screen text with regexes, and checks the save files
 * written into that directory. Some tests seed files before play: PlayerAt writes which guesses a
 * chapter has drawn, and one test writes a changed guess config under Config. Answer, Tile and
 * Slot turn the screen's candidate tiles (st_N) and answer slots (sted_N) into clicks and text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>The experience classroom: the chapter map, a picture guess, hints, the chapter exam and a level's transcript.</summary>
	public class ClassroomTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server_;

		public ClassroomTests(ServerFixture server)
		{
			server_ = server;
		}

		/// <summary>Clicks the candidate tiles that spell the idiom whose characters are all on the screen.</summary>
		internal static string Answer(Player player, bool right)
		{
			string screen = player.Show();
			// Captures each tile's name and its one-character label; the \s+ spans the line break
			// between the button line and its label line.
			List<KeyValuePair<string, string>> tiles = Regex.Matches(screen, "(st_\\d+) \\[button\\]\\s+label \\[label \"(.)\"\\]")
				.Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value)).ToList();
			// Takes the first configured answer whose characters each appear on some tile. It
			// checks only presence, so 人才济济 matches with a single 济 tile, and it throws when no
			// answer fits.
			string answer = Answers().First(a => a.All(c => tiles.Any(t => t.Value == c.ToString())));
			// For a right answer, a repeated character maps to the same first tile both times. For
			// a wrong one, it clicks up to four tiles whose characters are not in the answer, or
			// fewer if fewer exist.
			IEnumerable<string> chosen = right
				? answer.Select(c => tiles.First(t => t.Value == c.ToString()).Key)
				: tiles.Where(t => !answer.Contains(t.Value)).Take(4).Select(t => t.Key);
			return player.Do(chosen.Select(t => "click selectTable/" + t).ToArray());
		}

		/// <summary>The click on the candidate tile of that character; the text of an answer slot.</summary>
		static string Tile(string screen, string word)
		{
			// When no tile has that character, the group is empty and the command becomes "click
			// selectTable/".
			return "click selectTable/" + Regex.Match(screen, "(st_\\d+) \\[button\\]\\s+label \\[label \"" + word + "\"").Groups[1].Value;
		}

		static string Slot(string screen, int i)
		{
			// RightToLeft finds the last match, so when the text holds several prints, the newest
			// one is read. The captured label may be empty.
			return Regex.Match(screen, "sted_" + i + " \\[button[^\\n]*\\n\\s+label \\[label \"([^\"]*)\"", RegexOptions.RightToLeft).Groups[1].Value;
		}

		static IEnumerable<string> Answers()
		{
			return JsonNode.Parse(Resource("GuessLevelData"))["root"].AsArray().Select(g => (string)g["answer"]);
		}

		/// <summary>A player who has signed in; the save moved to a given story of chapter 1 (the chapter's guesses drawn when given).</summary>
		string PlayerAt(int story, params string[] guesses)
		{
			string dir = SignedInAt(server_.Url, story, 0);
			if (guesses.Length > 0)
			{
				// The "1_" key lists every drawn guess. Guesses at indexes 0, 1 and 2 go to
				// stories 0, 2 and 5 under keys such as 1_2_0, so at most three may be given.
				JsonObject levels = new JsonObject { ["1_"] = new JsonArray(guesses.Select(g => (JsonNode)g).ToArray()) };
				int[] guessStories = { 0, 2, 5 };
				for (int i = 0; i < guesses.Length; i++)
					levels["1_" + guessStories[i] + "_0"] = new JsonArray(guesses[i]);
				File.WriteAllText(Path.Combine(dir, "leveldataLog_" + (string)JsonNode.Parse(Save(dir))["gpId"] + ".bjs"), levels.ToJsonString());
			}
			return dir;
		}

		[Fact]
		public void TheMapOpensAtTheFirstLevelWithTheRestLockedAndGoesBack()
		{
			// Both shows go into one text. The part from the last GameRoot on is the print after
			// goBackBtn, and the part before it is the map.
			string screen = Game.Play(Game.NewDataDir(), server_.Url, "click signBtn", "click experienceBtn", "show", "click goBackBtn", "show");
			string map = screen.Substring(0, screen.LastIndexOf("GameRoot"));
			Assert.Contains("Level_1_0 [sprite level_btn_on] [button]", map);
			Assert.Contains("Level_1_1 [sprite level_btn_off] [button disabled]", map);
			Assert.Contains("Level_1_7 [sprite level_btn_off] [button disabled]", map);
			string back = screen.Substring(screen.LastIndexOf("GameRoot"));
			Assert.DoesNotContain("ChapterPanel", back);
			Assert.Contains("experienceBtn [button]", back);
		}

		[Fact]
		public void ASolvedGuessPaysCoinsAndOpensTheNextLevel()
		{
			string dir = Game.NewDataDir();
			using (Player player = new Player(dir, server_.Url))
			{
				player.Do("click signBtn", "click experienceBtn", "click Level_1_0", "wait 2");
				string won = Answer(player, true) + player.Do("wait 3", "show");
				Assert.Contains("ExperOrdinaryWinPanel", won);
				Assert.Contains("addMoney [label \"+10\"]", won);
				// A +10 reward ending at 70 means the new player had 60 coins.
				Assert.Equal("70", Coins(won));
				string map = player.Do("click transcriptAni/nextBtn", "wait 5", "show");
				Assert.Contains("ChapterPanel", map);
				Assert.Contains("Level_1_1 [sprite level_btn_off] [button]", map);
			}
			JsonNode user = JsonNode.Parse(Save(dir));
			Assert.Equal(70, (int)user["coin"]);
			Assert.Equal(0, (int)user["story"]);
		}

		[Fact]
		public void HintsComeFromTheBagThenCostCoins()
		{
			List<string> commands = new List<string> { "click signBtn", "click experienceBtn", "click Level_1_0", "wait 2" };
			for (int i = 0; i < 3; i++)
				commands.AddRange(new[] { "click hintBtn", "click PropPanel/btn", "wait 1" });
			commands.AddRange(new[] { "click hintBtn", "show", "click PropPanel/btn", "wait 4", "show" });
			string screen = Game.Play(Game.NewDataDir(), server_.Url, commands.ToArray());
			string buy = screen.Substring(0, screen.LastIndexOf("GameRoot"));
			Assert.Contains("propCount [label \"0\"]", buy);
			Assert.Contains("[label \"30金币购买\"]", buy);
			string won = screen.Substring(screen.LastIndexOf("GameRoot"));
			Assert.Contains("ExperOrdinaryWinPanel", won);
			Assert.Equal("40", Coins(won));
		}

		[Fact]
		public void AHintMovesItsLetterFromAnotherSlotAndBoughtHintsComeBackWhenTheGuessIsOpenedAgain()
		{
			// A downloaded guess config whose first guess is 人才济济, its candidates holding 济 twice.
			string json = Resource("GuessLevelData"), g1 = json.Substring(0, json.IndexOf("{\"id\":\"g2\""));
			string dir = PlayerAt(-1, "g1");
			Directory.CreateDirectory(Path.Combine(dir, "Config"));
			File.WriteAllText(Path.Combine(dir, "Config", "GuessLevelData.json"), g1.Replace("精卫填海", "人才济济").Replace("\"精\"", "\"人\"").Replace("\"卫\"", "\"才\"")
				.Replace("\"填\"", "\"济\"").Replace("\"海\"", "\"济\"") + json.Substring(g1.Length));
			string[] hint = { "click hintBtn", "click PropPanel/btn", "wait 1" };
			using (Player player = new Player(dir, server_.Url))
			{
				// No signBtn click is needed, because PlayerAt already signed this directory in.
				string screen = player.Do("click experienceBtn", "click Level_1_0", "wait 2", "show");
				// 才 is clicked onto the board first. The hint then sets 才 at index 1, its place in
				// the answer, and no sted_0 entry is printed afterwards.
				player.Do(Tile(screen, "才"));
				screen = player.Do(hint.Concat(new[] { "show" }).ToArray());
				Assert.Equal("才", Slot(screen, 1));
				Assert.DoesNotContain("sted_0 ", screen);
				// Clicks 年, which is not in the answer, then two more hints, and leaves the guess
				// unsolved when the player is disposed.
				player.Do(Tile(screen, "年"));
				player.Do(hint.Concat(hint).ToArray());
			}
			using (Player player = new Player(dir, server_.Url))
			{
				string screen = player.Do("click experienceBtn", "click Level_1_0", "wait 2", "show");
				// In the reopened guess, the three bought hints come back as 才, 济 and 济. Both 济
				// tiles have left the candidates, so clicking 人 alone completes the idiom.
				Assert.Equal("济", Slot(screen, 3));
				Assert.DoesNotMatch("st_\\d+ \\[button\\]\\s+label \\[label \"济\"", screen);
				player.Do(Tile(screen, "人"));
				Assert.Contains("ExperOrdinaryWinPanel", player.Do("wait 3", "show"));
			}
		}

		[Fact]
		public void AskingFriendsOnWechatForAGuessCountsTheShares()
		{
			string dir = Game.NewDataDir();
			string screen = LastScreen(Game.Play(dir, server_.Url, "click signBtn", "click experienceBtn", "click Level_1_0", "wait 2",
				"click helpBtn", "click HelpPanel/wechat", "wait 1", "click HelpPanel/circle", "wait 1", "show"));
			Assert.Contains("分享成功！", screen);
			// One share to wechat and one to circle give a SharedCount of 2.
			Assert.Contains("\"name\":\"SharedCount\",\"value\":2", Save(dir, "taskLog_" + UserId(dir)));
		}

		[Fact]
		public void AGuessOpensWhenEveryPictureOfItsDifficultyIsUsed()
		{
			string dir = SignedInAt(server_.Url, 1, 0);
			// Records g1 to g4 as already used under 1_0_0 before Level_1_2 is opened.
			File.WriteAllText(Path.Combine(dir, "leveldataLog_" + UserId(dir) + ".bjs"), "{\"1_0_0\":[\"g1\",\"g2\",\"g3\",\"g4\"]}");
			string screen = LastScreen(Game.Play(dir, server_.Url, "click experienceBtn", "click Level_1_2", "wait 2", "show"));
			Assert.Contains("GuessPanel", screen);
			Assert.Contains("st_0 [button]", screen);
		}

		/// <summary>Opens chapter 1's exam from the map, past the teacher's talk, answers its 3 questions; returns the end screen.</summary>
		static string PlayExam(Player player, bool right)
		{
			player.Do("click experienceBtn", "click Level_1_7", "wait 1");
			// Four nextBtn clicks page through the teacher's talk before the exam's questions
			// appear.
			for (int i = 0; i < 4; i++)
				player.Do("click TalkPanel/nextBtn");
			player.Do("wait 3");
			for (int i = 0; i < 3; i++)
			{
				// Answer can pick the right idiom only because PlayerAt seeded the chapter's
				// guesses, which the exam's questions come from.
				Answer(player, right);
				player.Do("wait 2");
			}
			return player.Do("wait 3", "show");
		}

		[Fact]
		public void APassedExamOpensTheNextChapter()
		{
			string dir = PlayerAt(6, "g1", "g2", "g3");
			using (Player player = new Player(dir, server_.Url))
			{
				string over = PlayExam(player, true);
				Assert.Contains("passOrFail [sprite gameover_win]", over);
				Assert.Contains("SharePanel", player.Do("click rightBtn", "show"));
				string map = player.Do("click SharePanel/close", "click leftBtn", "wait 3", "show");
				Assert.Contains("Level_2_0", map);
			}
			// Passing the exam at story 6 moves the save to story 7, while the failed exam below
			// leaves it at 6.
			Assert.Equal(7, (int)JsonNode.Parse(Save(dir))["story"]);
		}

		[Fact]
		public void AFailedExamOffersToTryAgainAndKeepsTheChapter()
		{
			string dir = PlayerAt(6, "g1", "g2", "g3");
			using (Player player = new Player(dir, server_.Url))
			{
				string over = PlayExam(player, false);
				Assert.Contains("passOrFail [sprite gameover_lose]", over);
				Assert.Contains("Label [label \"再试一次\"]", over);
				string again = player.Do("click rightBtn", "wait 1", "show");
				Assert.Contains("ExamPanel", again);
				Assert.DoesNotContain("ExamOverPanel", again);
			}
			Assert.Equal(6, (int)JsonNode.Parse(Save(dir))["story"]);
		}

		[Fact]
		public void AFailedLevelShowsItsTranscriptWithoutCoins()
		{
			string dir = PlayerAt(0);
			// Three nextBtn clicks pass the talk, and wait 100 lets the level run out with no
			// move, which fails it. The transcript's goBackBtn then returns to the map, where
			// Level_1_1 stays open and Level_1_2 stays locked.
			string screen = Game.Play(dir, server_.Url, "click experienceBtn", "click Level_1_1", "wait 1",
				"click TalkPanel/nextBtn", "click TalkPanel/nextBtn", "click TalkPanel/nextBtn", "wait 100", "show", "click unpassedBtnsObj/goBackBtn", "wait 3", "show");
			string transcript = screen.Substring(0, screen.LastIndexOf("GameRoot"));
			Assert.Contains("sptGrade [sprite F]", transcript);
			Assert.Contains("addMoney [label \"+0\"]", transcript);
			Assert.Contains("againBtn [button]", transcript);
			string map = screen.Substring(screen.LastIndexOf("GameRoot"));
			Assert.Contains("Level_1_1 [sprite level_btn_on] [button]", map);
			Assert.Contains("Level_1_2 [sprite level_btn_off] [button disabled]", map);
		}
	}
}
