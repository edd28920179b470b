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
	/// <summary>The idiom competition: apply, challenge a player ranked above, play the match game to its end, the ranks and the awards.</summary>
	public class MatchTests
	{
		/// <summary>Another player who has applied for the current round.</summary>
		static void AddRival(ServerFixture server, string userId, string nickName)
		{
			using HttpClient http = new HttpClient();
			foreach (string path in new[] { "/pi/users/update_info", "/pi/competition/apply_competition" })
			{
				FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string> { ["userId"] = userId, ["nickName"] = nickName });
				http.PostAsync(server.Url + path, form).Result.EnsureSuccessStatusCode();
			}
		}

		/// <summary>The mole to hit: the one showing the character missing from the idiom on the board, if any.</summary>
		internal static string MoleToHit(string screen, List<string> idioms)
		{
			string[] words = Enumerable.Range(1, 4).Select(i => Regex.Match(screen, "word" + i + "[^\\n]*\\n\\s*Label \\[label \"([^\"]*)\"\\]").Groups[1].Value).ToArray();
			if (words.Count(w => w.Length == 0) != 1)
				return null;
			int blank = Array.IndexOf(words, string.Empty);
			string idiom = idioms.FirstOrDefault(x => x.Length == 4 && Enumerable.Range(0, 4).All(i => i == blank || x[i].ToString() == words[i]));
			if (idiom == null)
				return null;
			Match mole = Regex.Matches(screen, "(mole\\d+)\\n\\s*obj[^\\n]*\\n(?:\\s*(?:moleSprite|equipment)[^\\n]*\\n)*\\s*lbWord \\[label \"([^\"]*)\"\\]")
				.FirstOrDefault(m => m.Groups[2].Value == idiom[blank].ToString());
			return mole == null ? null : mole.Groups[1].Value + "/obj";
		}

		/// <summary>A new player (after the daily sign-in) who has applied for the current round, on the match panel.</summary>
		static Player Applied(string dataDir, string serverUrl, bool signIn = true)
		{
			Player game = new Player(dataDir, serverUrl);
			if (signIn)
				game.Do("click signBtn");
			game.Do("click matchBtn");
			game.WaitFor("registrationBtn [button]");
			game.Do("click registrationBtn");
			game.WaitFor("报名成功,当前排名");
			return game;
		}

		/// <summary>Clicks the button, then says yes to the dialog it opens.</summary>
		static void ClickAndConfirm(Player game, string path)
		{
			game.Do("click " + path);
			game.WaitFor("DialogBoxPanel");
			game.Do("click yesBtn");
		}

		[Fact]
		public void AChallengeLostByMissingAMoleCostsItsCoinsAndKeepsTheRank()
		{
			using ServerFixture server = new ServerFixture();
			AddRival(server, "rival-1", "对手甲");
			string dir = Game.NewDataDir();
			using (Player game = Applied(dir, server.Url))
			{
				// The rival above is offered for a challenge, the player is second.
				string screen = game.WaitFor("playBtn [button]");
				Assert.Contains("我的排名：2", screen);
				Assert.Contains("nicknameLb [label \"对手甲\"]", screen);
				Assert.Contains("报名成功,当前排名第2名", screen);
				// First challenge: the question bank is downloaded, then the round's game (Mole) starts; no mole is hit.
				ClickAndConfirm(game, "unit_0/playBtn");
				game.WaitFor("MolePanel");
				game.Do("wait 60");
				string over = game.WaitFor("MatchOverPanel");
				over = over.Substring(over.IndexOf("MatchOverPanel", StringComparison.Ordinal));
				Assert.Contains("signet [sprite ui_fail]", over);
				Assert.Equal("0", Label(over, "lScore"));
				Assert.Equal("第2名", Label(over, "lRank"));
				Assert.Equal("排名不变", Label(over, "rankChgLb"));
			}
			// 60 coins after the daily sign-in, less the challenge's 10.
			Assert.Equal(50, SavedCoins(dir));
		}

		[Fact]
		public void AChallengeWithTooFewCoinsOpensTheStore()
		{
			using ServerFixture server = new ServerFixture();
			AddRival(server, "rival-1", "对手甲");
			string dir = Game.NewDataDir();
			Game.Play(dir, server.Url);
			File.WriteAllText(Path.Combine(dir, "userdata.bjs"), Save(dir).Replace("\"coin\":50,", "\"coin\":5,"));
			using (Player game = Applied(dir, server.Url, false))
			{
				game.WaitFor("playBtn [button]");
				ClickAndConfirm(game, "unit_0/playBtn");
				string screen = game.WaitFor("StorePanel");
				Assert.Contains("挑战所需元宝不足", screen);
				Assert.DoesNotContain("MolePanel", screen);
			}
			Assert.Equal(5, SavedCoins(dir));
		}

		[Fact]
		public void AWonChallengeSwapsTheRanks()
		{
			using ServerFixture server = new ServerFixture();
			AddRival(server, "rival-1", "对手甲");
			List<string> idioms = new List<string>();
			using (JsonDocument lib = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "MatchLibrary.json"))))
				foreach (JsonElement e in lib.RootElement.GetProperty("root").EnumerateArray())
					idioms.Add(e.GetProperty("name").GetString());
			string dir = Game.NewDataDir();
			using (Player game = Applied(dir, server.Url))
			{
				game.WaitFor("playBtn [button]");
				ClickAndConfirm(game, "unit_0/playBtn");
				string screen = game.WaitFor("MolePanel");
				// Hit the right mole (again, while it is still rising) until the first score; then let a mole go by.
				for (int i = 0; i < 1000 && !screen.Contains("MatchOverPanel"); i++)
				{
					string score = Label(screen, "lScore");
					string mole = score != string.Empty && score != "0" ? null : MoleToHit(screen, idioms);
					game.Do(mole != null ? "click " + mole : "wait 0.1");
					screen = game.Show();
				}
				game.Do("wait 3");
				screen = game.Show();
				Assert.Contains("signet [sprite ui_win]", screen);
				Assert.NotEqual("0", Label(screen, "lScore"));
				// The ranks change places on the over panel.
				Assert.Equal("第1名", Label(screen, "lRank"));
				Assert.Equal("第2名", Label(screen, "rRank"));
				Assert.Contains("lRankUpSpr", screen);
				Assert.Equal("排名上升", Label(screen, "rankChgLb"));
			}

			// The competition's rank list shows the player first, and every row below.
			AddRival(server, "rival-2", "对手乙");
			AddRival(server, "rival-3", "对手丙");
			using (Player game = new Player(dir, server.Url))
			{
				string player = Label(game.Show(), "playerName");
				game.Do("click matchBtn");
				Assert.Contains("我的排名：1", game.WaitFor("我的排名：1"));
				game.Do("click rankBtn");
				string rank = game.WaitFor("item_1");
				rank = rank.Substring(rank.IndexOf("MatchRankPanel", StringComparison.Ordinal));
				Assert.Matches("item_0\\n\\s*ranking \\[label \"第1名\"\\]\\n\\s*name \\[label \"" + Regex.Escape(player) + "\"", rank);
				Assert.Matches("item_1\\n\\s*ranking \\[label \"第2名\"\\]\\n\\s*name \\[label \"对手甲\"", rank);
				Assert.Matches("item_2\\n\\s*ranking \\[label \"第3名\"\\]\\n\\s*name \\[label \"对手乙\"", rank);
				Assert.Matches("myInfoContr\\n\\s*ranking \\[label \"1\"\\]", rank);
			}
		}

		[Fact]
		public void AfterTheRoundTheWinnerCollectsCoinsAndSendsTheAddressForThePrize()
		{
			using ServerFixture server = new ServerFixture("--round-minutes 0.1");
			string dir = Game.NewDataDir();
			// Champion of two rounds: the second time the form comes filled in with what was sent the first time, and goes as it is.
			for (int round = 0; round < 2; round++)
			{
				Applied(dir, server.Url, round == 0).Dispose();
				// The round (6 s) ends; the only player is its champion, with an award waiting.
				using (HttpClient http = new HttpClient())
					for (int i = 0; i < 60 && !http.PostAsync(server.Url + "/pi/competition/get_remain_time", new FormUrlEncodedContent(new Dictionary<string, string> { ["userId"] = UserId(dir) }))
						.Result.Content.ReadAsStringAsync().Result.Contains("\"hasReceived\":1"); i++)
						Thread.Sleep(500);
				using (Player game = new Player(dir, server.Url))
				{
					game.Do("click matchBtn");
					game.WaitFor("receivedBtn [button]");
					game.Do("click receivedBtn");
					string award = game.WaitFor("submitBtn [button]");
					award = award.Substring(award.IndexOf("MatchAwardsPanel", StringComparison.Ordinal));
					Assert.Equal("第1名", Label(award, "awaRankLb"));
					Assert.Contains("200元宝", Label(award, "awaContentsLb"));
					Assert.NotEqual(string.Empty, Label(award, "tipsLb"));
					if (round == 0)
						game.Do("type tocNameIp 张三", "type tocPhoneIp 13800000000", "type tocAddressIp 北京市海淀区长安街1号");
					else
						Assert.Contains("tocAddressIp [input \"北京市海淀区长安街1号\"]", award);
					ClickAndConfirm(game, "submitBtn");
					// Sent: the form closes; the prize coins and the address are kept.
					string screen = game.WaitFor("信息提交成功");
					Assert.DoesNotContain("MatchAwardsPanel", screen);
					Assert.DoesNotContain("receivedBtn", screen);
				}
				Assert.Equal(260 + 200 * round, SavedCoins(dir));
				Assert.Contains("北京市海淀区长安街1号", Save(dir));
			}
		}
	}
}
