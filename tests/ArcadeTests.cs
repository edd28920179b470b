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
		static string SkipTalk(Player player)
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
	}
}
