using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>The classroom's arcade modes, played from the chapter map as a player who looks at the screen before each move.</summary>
	public class ArcadeTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server_;

		public ArcadeTests(ServerFixture server)
		{
			server_ = server;
		}

		static IEnumerable<JsonElement> Records(string name)
		{
			return JsonDocument.Parse(Resource(name)).RootElement.GetProperty("root").EnumerateArray();
		}

		/// <summary>Reads on through the teacher's talk until it is gone.</summary>
		internal static string SkipTalk(Player player)
		{
			string screen = player.Show();
			for (int i = 0; i < 10 && screen.Contains("TalkPanel"); i++)
				screen = player.Do("click nextBtn", "show");
			return screen;
		}

		/// <summary>A player at the chapter map who has passed chapter 1 up to that level (0-based) and sub-level.</summary>
		string PlayerAtTheMap(int story, int secondStory, out Player player)
		{
			string dir = SignedInAt(server_.Url, story, secondStory);
			player = new Player(dir, server_.Url);
			player.Do("click experienceBtn");
			SkipTalk(player);
			return dir;
		}

		[Fact]
		public void QuizAnsweredRightIsPassedWithAllTenAndPaysCoins()
		{
			string dir = PlayerAtTheMap(3, 1, out Player player);
			using (player)
			{
				int coins = SavedCoins(dir);
				player.Do("click Level_1_4");
				string screen = SkipTalk(player);
				Assert.Contains("QuizPanel", screen);
				Dictionary<string, string> answers = Records("QuizLevelData").ToDictionary(r => r.GetProperty("question").GetString(), r => r.GetProperty("answer").GetString());
				player.Do("wait 2");
				for (int i = 0; i < 10; i++)
				{
					screen = player.Show();
					string answer = answers[Label(screen, "questionLabel")];
					string button = Regex.Match(screen, "(answer\\d)[^\\n]*\\n\\s+label \\[label \"" + answer + "\"\\]").Groups[1].Value;
					player.Do("click " + button, "wait 0.5");
				}
				screen = player.Do("wait 1", "show");
				Assert.Contains("TranscriptPanel", screen);
				Assert.Equal("答对10题", Label(screen, "rightNum"));
				Assert.Equal(coins + 30, SavedCoins(dir));
				Assert.Contains("\"story\":4,\"secondStory\":0", Save(dir));
			}
		}

		[Fact]
		public void QuizWithFiveWrongAnswersEndsEarly()
		{
			string dir = PlayerAtTheMap(3, 1, out Player player);
			using (player)
			{
				player.Do("click Level_1_4");
				SkipTalk(player);
				Dictionary<string, string> answers = Records("QuizLevelData").ToDictionary(r => r.GetProperty("question").GetString(), r => r.GetProperty("answer").GetString());
				player.Do("wait 2");
				for (int i = 0; i < 5; i++)
				{
					string screen = player.Show();
					string answer = answers[Label(screen, "questionLabel")];
					string button = Regex.Matches(screen, "(answer\\d)[^\\n]*\\n\\s+label \\[label \"([^\"]*)\"\\]").First(m => m.Groups[2].Value != answer).Groups[1].Value;
					player.Do("click " + button, "wait 0.5");
				}
				string end = player.Do("wait 1", "show");
				Assert.Contains("TranscriptPanel", end);
				Assert.Equal("答对0题", Label(end, "rightNum"));
				Assert.Contains("heart1 [sprite score_xin1]", end);
			}
		}

		[Fact]
		public void LinkFilledWithTheRightWordsIsCleared()
		{
			string dir = PlayerAtTheMap(5, 0, out Player player);
			using (player)
			{
				player.Do("click Level_1_6");
				SkipTalk(player);
				string screen = player.Do("wait 4", "show");
				Assert.Contains("LinkPanel", screen);
				string words = screen.Substring(screen.IndexOf("words_"));
				List<(string item, string word)> candidates = Regex.Matches(words, "(\\d+x\\d+) \\[button\\]\\n\\s+Label \\[label \"(.)\"\\]")
					.Select(m => (m.Groups[1].Value, m.Groups[2].Value)).ToList();
				string letters = string.Concat(candidates.Select(c => c.word).OrderBy(c => c, StringComparer.Ordinal));
				JsonElement phrase = Records("GameConfigLinkPhrase").First(r => string.Concat(r.GetProperty("candidates").GetString().Select(c => c.ToString()).OrderBy(c => c, StringComparer.Ordinal)) == letters);
				int row = 0;
				foreach (JsonElement cells in phrase.GetProperty("matrix").EnumerateArray())
				{
					int col = 0;
					foreach (JsonElement cell in cells.EnumerateArray())
					{
						string text = cell.GetString();
						if (text.EndsWith("."))
						{
							string item = candidates.First(c => c.word == text.Substring(0, 1)).item;
							player.Do("click matrix_/uiTable/" + row + "x" + col, "click words_/uiTable/" + item);
						}
						col++;
					}
					row++;
				}
				screen = player.Do("wait 1", "show");
				Assert.Contains("TranscriptPanel", screen);
				Assert.Equal("0", Label(screen, "lbErrorCount"));
			}
		}

		[Fact]
		public void MoleHitOnTheMissingCharacterEveryRoundFinishesTheLevel()
		{
			string dir = PlayerAtTheMap(0, 0, out Player player);
			using (player)
			{
				player.Do("click Level_1_1");
				SkipTalk(player);
				string[] phrases = Records("GameConfigFourShort").Select(r => r.GetProperty("name").GetString()).ToArray();
				player.Do("wait 2");
				string screen = player.Show();
				for (int round = 0; round < 40 && !screen.Contains("TranscriptPanel"); round++)
				{
					string[] shown = Regex.Matches(screen, "word\\d \\[sprite gezi\\]\\n\\s+Label \\[label \"(.?)\"\\]").Select(m => m.Groups[1].Value).ToArray();
					int gap = Array.IndexOf(shown, string.Empty);
					if (gap >= 0)
					{
						string phrase = phrases.First(p => shown.Select((c, i) => c == string.Empty || c == p[i].ToString()).All(x => x));
						string answer = phrase[gap].ToString();
						foreach (Match mole in Regex.Matches(screen, "(mole\\d)\\n\\s+obj \\[button\\]\\n\\s+moleSprite\\n\\s+equipment[^\\n]*\\n\\s+lbWord \\[label \"" + answer + "\"\\]"))
							player.Do("click " + mole.Groups[1].Value + "/obj");
					}
					screen = player.Do("wait 0.3", "show");
				}
				Assert.Contains("TranscriptPanel", screen);
				Assert.True(int.Parse(Label(screen, "lbScore")) > 0);
			}
		}

		/// <summary>The balloons on the screen: (colour, character, N of "preItem@N"), in the order show prints them; those without a character (a bonus balloon) count in N only.</summary>
		internal static List<(string colour, string word, int n)> Balloons(string screen)
		{
			return Regex.Matches(screen.Substring(screen.LastIndexOf("BallutePanel", StringComparison.Ordinal)), "preItem \\[button\\]\\n\\s+sptBallute( \\[sprite (\\w+)\\])?(\\n\\s+lbName \\[label \"(.?)\"\\])?")
				.Select((m, i) => (m.Groups[2].Value, m.Groups[4].Value, i + 1)).Where(b => b.Item2 != string.Empty).ToList();
		}

		/// <summary>Picks the balloons of one colour in the order of the idiom they spell (or in the reverse order).</summary>
		static string PickIdiom(Player player, string colour, string[] phrases, bool right)
		{
			string screen = player.Show();
			string letters = string.Concat(Balloons(screen).Where(b => b.colour == colour).Select(b => b.word).OrderBy(c => c, StringComparer.Ordinal));
			string phrase = phrases.First(p => string.Concat(p.Select(c => c.ToString()).OrderBy(c => c, StringComparer.Ordinal)) == letters);
			foreach (char c in right ? phrase : phrase.Reverse())
				screen = player.Do("click preItem@" + Balloons(screen).First(b => b.colour == colour && b.word == c.ToString()).n, "show");
			return screen;
		}

		[Fact]
		public void BalluteIdiomPickedInOrderScoresAndAWrongOneEndsTheLevel()
		{
			string dir = PlayerAtTheMap(2, 0, out Player player);
			using (player)
			{
				player.Do("click Level_1_3", "click chapterBtn@1");
				SkipTalk(player);
				string[] phrases = Records("GameConfigFourShort").Select(r => r.GetProperty("name").GetString()).ToArray();
				string screen = player.Do("wait 8", "show");
				Assert.Contains("BallutePanel", screen);
				List<string> colours = Balloons(screen).Select(b => b.colour).Distinct().ToList();
				Assert.Equal(3, colours.Count);
				// the idiom to spell is the newest one that rose
				screen = PickIdiom(player, colours[2], phrases, true) + player.Do("wait 1", "show");
				Assert.DoesNotContain("TranscriptPanel", screen);
				int score = int.Parse(Label(screen, "lbScore"));
				Assert.True(score > 0);
				screen = PickIdiom(player, colours[0], phrases, false) + player.Do("wait 1", "show");
				Assert.Contains("TranscriptPanel", screen);
				int total = int.Parse(Label(screen, "lbScore"));
				Assert.True(total > score);
				Assert.Equal("得分" + total, Label(screen, "rightNum"));
			}
		}

		[Fact]
		public void FlyBirdLeftToFallEndsInTheTranscript()
		{
			string dir = PlayerAtTheMap(3, 0, out Player player);
			using (player)
			{
				player.Do("click Level_1_3", "click chapterBtn@2");
				SkipTalk(player);
				string screen = player.Do("wait 1", "show");
				Assert.Contains("FlyBirdPanel", screen);
				Assert.Contains("birdFlyCtrler", screen);
				screen = player.WaitFor("TranscriptPanel");
				Assert.Contains("TranscriptPanel", screen);
				Assert.Equal("得分0", Label(screen, "rightNum"));
				Assert.Contains("againBtn [button]", screen);
			}
		}
	}
}
