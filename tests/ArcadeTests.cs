using System;
using System.Collections.Generic;
using System.IO;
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

		/// <summary>The idioms of the four-character phrase config.</summary>
		static string[] Phrases()
		{
			return Records("GameConfigFourShort").Select(r => r.GetProperty("name").GetString()).ToArray();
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

		/// <summary>A player in the Ballute game of chapter 1's third level, past the teacher's talk.</summary>
		Player AtBallute()
		{
			PlayerAtTheMap(2, 0, out Player player);
			player.Do("click Level_1_3", "click chapterBtn@1");
			SkipTalk(player);
			return player;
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
				Assert.Contains("{\"type\":5,\"evaluate\":\"S\",\"chapter\":1,\"story\":4,\"level\":1}", Save(dir, "transcriptLog_" + UserId(dir)));
			}
		}

		[Fact]
		public void QuizHintBoughtWithCoinsRemovesAWrongAnswer()
		{
			// A player whose bag has no more answer-removing hints.
			string dir = SignedInAt(server_.Url, 3, 1);
			string bag = "bagLog_" + UserId(dir);
			File.WriteAllText(Path.Combine(dir, bag + ".bjs"), Save(dir, bag).Replace("{\"id\":1003,\"num\":3}", "{\"id\":1003,\"num\":0}"));
			using (Player player = new Player(dir, server_.Url))
			{
				player.Do("click experienceBtn");
				SkipTalk(player);
				player.Do("click Level_1_4");
				SkipTalk(player);
				string screen = player.Do("wait 2", "click hintBtn", "show");
				int coins = int.Parse(Coins(screen));
				screen = player.Do("click PropPanel/btn", "wait 1", "show");
				Assert.Equal(1, Regex.Matches(screen, "answer\\d [^\\n]*\\[button disabled\\]").Count);
				Assert.Equal(coins - 20, int.Parse(Coins(screen)));
				Assert.NotEqual(Label(screen, "timeLabel"), Label(player.Do("wait 2", "show"), "timeLabel"));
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

		/// <summary>Opens level 1-6's Link and fills each open cell, row by row, with its word from the phrase of these records that the words match; returns the end screen.</summary>
		static string PlayLink(Player player, IEnumerable<JsonElement> records)
		{
			player.Do("click Level_1_6");
			SkipTalk(player);
			string screen = player.Do("wait 4", "show");
			Assert.Contains("LinkPanel", screen);
			string words = screen.Substring(screen.IndexOf("words_"));
			List<(string item, string word)> candidates = Regex.Matches(words, "(\\d+x\\d+) \\[button\\]\\n\\s+Label \\[label \"(.)\"\\]")
				.Select(m => (m.Groups[1].Value, m.Groups[2].Value)).ToList();
			string letters = string.Concat(candidates.Select(c => c.word).OrderBy(c => c, StringComparer.Ordinal));
			JsonElement phrase = records.First(r => string.Concat(r.GetProperty("candidates").GetString().Select(c => c.ToString()).OrderBy(c => c, StringComparer.Ordinal)) == letters);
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
			return player.Do("wait 1", "show");
		}

		[Fact]
		public void LinkFilledWithTheRightWordsIsCleared()
		{
			PlayerAtTheMap(5, 0, out Player player);
			using (player)
			{
				string screen = PlayLink(player, Records("GameConfigLinkPhrase"));
				Assert.Contains("TranscriptPanel", screen);
				Assert.Equal("0", Label(screen, "lbErrorCount"));
			}
		}

		[Fact]
		public void LinkPhraseFinishedInItsLastCellAfterItsCrossingPhrasesIsNoError()
		{
			// A downloaded phrase config: 一心一意 across the fourth row, its 一, 一 and 意 ending three columns
			// filled first; its 心, the last, starts 心花怒放 down.
			string config = "{\"root\":[{\"id\":1,\"challenge\":1,\"difficulty\":1,\"answers\":[\"一心一意\",\"始终如一\",\"表里如一\",\"称心如意\",\"心花怒放\"],\"candidates\":\"始表称心终里\",\"matrix\":"
				+ "[[\"始.\",\"--\",\"表.\",\"称.\"],[\"终\",\"--\",\"里\",\"心\"],[\"如\",\"--\",\"如\",\"如\"],[\"一\",\"心.\",\"一\",\"意\"],[\"--\",\"花\",\"--\",\"--\"],[\"--\",\"怒\",\"--\",\"--\"],[\"--\",\"放\",\"--\",\"--\"]]}]}";
			string dir = SignedInAt(server_.Url, 5, 0);
			Directory.CreateDirectory(Path.Combine(dir, "Config"));
			File.WriteAllText(Path.Combine(dir, "Config", "GameConfigLinkPhrase.json"), config);
			using Player player = new Player(dir, server_.Url);
			player.Do("click experienceBtn");
			SkipTalk(player);
			string screen = PlayLink(player, JsonDocument.Parse(config).RootElement.GetProperty("root").EnumerateArray());
			Assert.Contains("TranscriptPanel", screen);
			Assert.Equal("0", Label(screen, "lbErrorCount"));
		}

		[Fact]
		public void MoleHitOnTheMissingCharacterEveryRoundFinishesTheLevel()
		{
			string dir = PlayerAtTheMap(0, 0, out Player player);
			using (player)
			{
				player.Do("click Level_1_1");
				SkipTalk(player);
				string[] phrases = Phrases();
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
		internal static string PickIdiom(Player player, string colour, string[] phrases, bool right)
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
			using (Player player = AtBallute())
			{
				string[] phrases = Phrases();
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
		public void BalluteKeepsAnEarlyPickAndPaysASlowIdiomItsBaseScore()
		{
			using (Player player = AtBallute())
			{
				string[] phrases = Phrases();
				string screen = player.WaitFor("GoPanel");
				while (screen.Contains("GoPanel"))
					screen = player.Show();
				// While the first idiom rises alone, a picked balloon stays in the bar; a click there takes it back.
				var first = Balloons(screen)[0];
				screen = player.Do("click preItem@" + first.n, "wait 1", "show");
				Assert.Equal(first.word, Regex.Match(screen, "word1 \\[button\\]\\n\\s+lbWord \\[label \"(.?)\"\\]").Groups[1].Value);
				// The newest idiom spelled some 14 s after the first balloons rose (before the first of them rises away): its last
				// balloon pays at least a balloon's least score and the fifth of the level's combo score that does not hang on time.
				JsonElement other = Records("GameConfigBalluteLevel").First(r => r.GetProperty("id").GetInt32() == 1).GetProperty("other");
				int least = int.Parse(other.GetProperty("cellScore").GetString().Split(',')[0]) + other.GetProperty("comboScore").GetInt32() / 5;
				screen = player.Do("click word1", "wait 10", "show");
				string colour = Balloons(screen).Select(b => b.colour).Last();
				string letters = string.Concat(Balloons(screen).Where(b => b.colour == colour).Select(b => b.word).OrderBy(c => c, StringComparer.Ordinal));
				int before = 0;
				foreach (char c in phrases.First(p => string.Concat(p.Select(x => x.ToString()).OrderBy(x => x, StringComparer.Ordinal)) == letters))
				{
					before = int.Parse(Label(screen, "lbScore"));
					screen = player.Do("click preItem@" + Balloons(screen).First(b => b.colour == colour && b.word == c.ToString()).n, "show");
				}
				Assert.True(int.Parse(Label(screen, "lbScore")) - before >= least);
			}
		}

		[Fact]
		public void BalluteLeftAloneEndsWhenABalloonRisesAway()
		{
			using (Player player = AtBallute())
			{
				string screen = player.WaitFor("TranscriptPanel");
				Assert.Contains("TranscriptPanel", screen);
				Assert.Equal("得分0", Label(screen, "rightNum"));
			}
		}

		[Fact]
		public void TheSubLevelsOfALevelCloseBackToTheMap()
		{
			string dir = PlayerAtTheMap(3, 0, out Player player);
			using (player)
			{
				Assert.Contains("ChapterSecondPanel", player.Do("click Level_1_3", "show"));
				string screen = player.Do("click ChapterSecondPanel/closeBtn", "show");
				Assert.DoesNotContain("ChapterSecondPanel", screen);
				Assert.Contains("Level_1_3 [sprite level_btn_on] [button]", screen);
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

		/// <summary>The pillar's height on the Host's 720x1280 screen, centred on where the bird starts.</summary>
		const int PILLAR = 806;

		/// <summary>The bird as FlyBirdCtrler moves it each frame: height, speed and flap time left.</summary>
		sealed class Bird
		{
			public float y, speed, timer;
			readonly JsonElement level_;

			public Bird(JsonElement level)
			{
				level_ = level;
			}

			public Bird Copy()
			{
				return (Bird)MemberwiseClone();
			}

			public void Flap()
			{
				speed = level_.GetProperty("uppower").GetSingle();
				timer = level_.GetProperty("uptime").GetSingle();
			}

			/// <summary>Flies that many frames; false when the bird falls out below the pillars (or comes near it).</summary>
			public bool Fly(int frames)
			{
				for (int i = 0; i < frames; i++)
				{
					if (timer > 0)
						timer -= 1f / 30f;
					else
						speed -= level_.GetProperty("gravity").GetSingle() / 30f;
					y = Math.Min(y + speed / 30f, PILLAR / 2);
					speed = y == PILLAR / 2 ? 0 : speed;
					if (y < -PILLAR / 2 + 50)
						return false;
				}
				return true;
			}
		}

		/// <summary>Whether the bird must flap now to be between lo and hi after that many frames: not when it gets there
		/// without a flap or with one flap later, nor when it stays too high; else yes (it falls out or stays too low).</summary>
		static bool FlapNow(Bird bird, int frames, float lo, float hi)
		{
			Bird stay = bird.Copy();
			bool lives = stay.Fly(frames);
			if (lives && stay.y >= lo)
				return false;
			for (int wait = 2; wait < frames; wait += 2)
			{
				Bird later = bird.Copy();
				bool flies = later.Fly(wait);
				later.Flap();
				if (flies && later.Fly(frames - wait) && later.y >= lo && later.y <= hi)
					return false;
			}
			return true;
		}

		/// <summary>The characters of FlyBird's idiom board ("" for the missing one).</summary>
		static string[] Board(string screen)
		{
			return Regex.Matches(screen, "word\\d \\[sprite gezi\\]\\n\\s+Label \\[label \"(.?)\"\\]").Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void FlyBirdFlownThroughEveryMissingWordPassesWithItsWholeScore()
		{
			string dir = PlayerAtTheMap(3, 0, out Player player);
			using (player)
			{
				int coins = SavedCoins(dir);
				JsonElement level = Records("GameConfigFlyBird").First(r => r.GetProperty("id").GetInt32() == 1);
				string[] phrases = Phrases();
				player.Do("click Level_1_3", "click chapterBtn@2");
				SkipTalk(player);
				string screen = player.WaitFor("GoPanel");
				while (screen.Contains("GoPanel"))
					screen = player.Show();
				// Frames since the pillars set off (a command runs its frames and one for its mark).
				int n = 2;
				Bird bird = new Bird(level);
				float step = level.GetProperty("speed").GetSingle() / 30f, space = level.GetProperty("space").GetSingle();
				for (int k = 0; k < 10 && !screen.Contains("TranscriptPanel"); k++)
				{
					// Pillar k (pillar1, 2, 3 in turn) passes the bird, 200 left of the start, at this frame.
					int meet = (int)((space * k + 200) / step) + 1;
					while (n < meet && !screen.Contains("TranscriptPanel"))
					{
						// Once the board and the pillar show the missing word, aim at its band (counted from the pillar's
						// bottom) when the pillar passes; until then stay a little above the middle, ready for any band.
						float lo = 0, hi = 100;
						int ahead = Math.Min(meet - n, 20);
						string[] board = Board(screen);
						string pillar = Regex.Match(screen, "pillar" + (k % 3 + 1) + "\\n(.*?)\\n\\s+(pillar|coinCtrler)", RegexOptions.Singleline).Groups[1].Value;
						string[] words = Regex.Matches(pillar, "lbWord \\[label \"(.)\"\\]").Select(m => m.Groups[1].Value).ToArray();
						int gap = Array.IndexOf(board, string.Empty);
						string phrase = phrases.FirstOrDefault(p => board.Count(w => w == string.Empty) == 1 && board.Select((w, i) => i == gap || w == p[i].ToString()).All(x => x));
						int band = phrase == null ? -1 : Array.IndexOf(words, phrase[gap].ToString());
						if (band >= 0)
						{
							int height = PILLAR / words.Length;
							lo = -PILLAR / 2 + height * band + height / 4;
							hi = band == words.Length - 1 ? PILLAR / 2 : lo + height / 2;
							ahead = meet - n;
						}
						if (FlapNow(bird, ahead, lo, hi))
						{
							player.Do("click birdFlyCtrler");
							bird.Flap();
							bird.Fly(16);
							n += 16;
						}
						screen = player.Show();
						bird.Fly(2);
						n += 2;
					}
				}
				// The last idiom is whole: its word's score is in the transcript, and the first pass of this sub-level pays its coins.
				Assert.Contains("TranscriptPanel", screen);
				Assert.Contains(string.Concat(Board(screen)), phrases);
				int score = int.Parse(Label(screen, "lbScore"));
				Assert.Equal("得分" + score, Label(screen, "rightNum"));
				JsonElement grade = Records("GameConfigTranscript").First().GetProperty("FlyBird").EnumerateArray()
					.First(g => score >= int.Parse(g.GetProperty("range").GetString().Split(',')[0]) && score <= int.Parse(g.GetProperty("range").GetString().Split(',')[1]));
				Assert.NotEqual("F", grade.GetProperty("evaluate").GetString());
				Assert.Equal(coins + grade.GetProperty("rewardCoin").GetInt32(), SavedCoins(dir));
			}
		}
	}
}
