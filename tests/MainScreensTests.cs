/*
 * Checks the main panel's combined rank lists, the debug panel and the settings panel by driving
 * Host over fresh data folders. The rank test runs its own server and fills all five ladders: Quiz
 * through DekaronTests' play helpers, and the other four by posting scores straight to the server.
 * It then reads every page and steps through them. The other tests use the shared server, or a
 * port-9 address for the server-down case. They check what Host prints and what it writes to the
 * save, settings and story-log files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>The main panel's rank lists and debug panel, and the settings' volume sliders and test button.</summary>
	public class MainScreensTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// Shared by every test of the class except the rank-list test, which starts its own.
		/// </summary>
		readonly ServerFixture server_;

		public MainScreensTests(ServerFixture server)
		{
			server_ = server;
		}

		/// <summary>The rows of a rank page, "rank nickname score", the player's own row last.</summary>
		static string[] Rows(string page)
		{
			// Each match needs one row's four lines in order: rank, head sprite, nickname, score.
			// Rows keep screen order, so the page's own row comes last.
			return Regex.Matches(page, "league \\[label \"(\\d+)\"\\]\\n\\s+headSprite[^\\n]*\\n\\s+id \\[label \"([^\"]*)\"\\]\\n\\s+score \\[label \"积分：(\\d+)\"\\]")
				.Select(m => m.Groups[1].Value + " " + m.Groups[2].Value + " " + m.Groups[3].Value).ToArray();
		}

		static string HotDot(string screen)
		{
			// The dot with the point1 sprite marks the page shown; the result is empty when there
			// is none.
			return Regex.Match(screen, "(Dot_\\d) \\[sprite point1\\]").Groups[1].Value;
		}

		[Fact]
		public void RankListsPageThroughTheGamesReachedWithBothPlayersAndMyOwnRank()
		{
			using ServerFixture server = new ServerFixture();
			// Level 4-9 passed opens all five games, so the rank lists have five pages.
			string first = DekaronTests.PlayerAt(server.Url, 4, 9), second = DekaronTests.PlayerAt(server.Url, 4, 9);
			int best;
			using (Player player = DekaronTests.Practice(first, server.Url))
				best = int.Parse(Label(DekaronTests.PlayQuiz(player, 5), "score"));
			using (Player player = DekaronTests.Practice(second, server.Url))
				DekaronTests.PlayQuiz(player, 0);
			// The other games' scores, as their transcripts send them.
			using (HttpClient http = new HttpClient())
				foreach (string type in new[] { "Mole", "Ballute", "FlyBird", "Link" })
					foreach (string dir in new[] { first, second })
						http.PostAsync(server.Url + "/pi/dekaron/dekaron_complete", new FormUrlEncodedContent(new Dictionary<string, string>
							{ ["userId"] = UserId(dir), ["type"] = type, ["score"] = dir == first ? "20" : "10" })).Result.EnsureSuccessStatusCode();

			using Player me = new Player(second, server.Url);
			me.Do("click rankingBtn");
			string screen = me.WaitFor("E_Link");
			// Level 4-9 passed reaches all five games (Link, the fifth, opens at 4-9).
			string[] pages = { "A_Mole", "B_Ballute", "C_FlyBird", "D_Quiz", "E_Link" };
			Assert.Equal(pages, Regex.Matches(screen, "(?m)^\\s+([A-Z]_\\w+)$").Select(m => m.Groups[1].Value));
			string one = DekaronTests.NickName(first), two = DekaronTests.NickName(second);
			for (int i = 0; i < pages.Length; i++)
			{
				string page = screen.Substring(screen.IndexOf(pages[i], StringComparison.Ordinal));
				// Each page runs from its name to the next page's name, and the last page runs to
				// dotContr, so no rows are counted twice.
				page = page.Substring(0, page.IndexOf(i + 1 < pages.Length ? pages[i + 1] : "dotContr", StringComparison.Ordinal));
				// Page 3 is Quiz, whose scores come from play: best for the first player and 0 for
				// the second.
				string top = i != 3 ? "20" : best.ToString(), mine = i != 3 ? "10" : "0";
				// The second player is the viewer, so their row also closes each page as their own
				// rank.
				Assert.Equal(new[] { "1 " + one + " " + top, "2 " + two + " " + mine, "2 " + two + " " + mine }, Rows(page));
			}
			Assert.Equal("打地鼠", Label(screen.Substring(0, screen.IndexOf("B_Ballute", StringComparison.Ordinal)), "typeName"));
			// The list opens on the first page.
			Assert.Equal("Dot_0", HotDot(screen));

			Assert.Equal("Dot_1", HotDot(me.Do("click nextRankBtn", "show")));
			// From page 1, four more clicks step through 2, 3 and 4, then wrap to 0.
			Assert.Equal("Dot_0", HotDot(me.Do("click nextRankBtn", "click nextRankBtn", "click nextRankBtn", "click nextRankBtn", "show")));
			// lastRankBtn from page 0 wraps to page 4.
			Assert.Equal("Dot_4", HotDot(me.Do("click lastRankBtn", "show")));
			string back = me.Do("click MainRankListsPanel/closeBtn", "wait 1", "show");
			Assert.DoesNotContain("MainRankListsPanel", back);
			Assert.Contains("rankingBtn [button]", back);
		}

		[Fact]
		public void WithTheServerDownTheRankListsClose()
		{
			// With the server unreachable, the rank list must close again, leaving the main
			// panel's rank button.
			string screen = LastScreen(Game.Play(Game.NewDataDir(), "http://127.0.0.1:9", "click signBtn", "click rankingBtn", "wait 1", "show"));
			Assert.DoesNotContain("MainRankListsPanel", screen);
			Assert.Contains("rankingBtn [button]", screen);
		}

		[Fact]
		public void TheDebugStoriesPartSetsTheStoryLogsStartAndRemovesIt()
		{
			string dir = Game.NewDataDir();
			// The debug inputs start at the current year and month; start is two months earlier.
			DateTime now = DateTime.Now, start = now.AddMonths(-2);
			using Player player = new Player(dir, server_.Url);
			// Opening and leaving the stories panel is what gives the player a story log for the
			// debug panel to change.
			player.Do("click signBtn", "click classroomBtn", "click ClassicalIdiomStoriesPanel/centerBtn", "click goBackBtn");
			string log = Path.Combine(dir, "PhraseStoryLog_" + UserId(dir) + ".bjs");
			string debug = player.Do("click debugBtn", "show");
			Assert.Contains("yieldInpt [input \"" + now.Year + "\"]", debug);
			Assert.Contains("monthInpt [input \"" + now.Month + "\"]", debug);

			player.Do("type yieldInpt " + start.Year, "type monthInpt " + start.Month, "click setBtn", "click DebugPanel/closeBtn");
			// The set button writes createTime as Year_Month into the player's story log.
			Assert.Contains("\"createTime\":\"" + start.Year + "_" + start.Month + "\"", File.ReadAllText(log));
			// After three presses of lBtn, the stories view must show start's year and month.
			string stories = player.Do("click classroomBtn", "click lBtn", "click lBtn", "click lBtn", "show");
			Assert.Equal(start.Year + "年", Label(stories, "yearLb"));
			Assert.Equal(start.Month + "月", Label(stories, "monthLb"));

			player.Do("click goBackBtn", "click debugBtn", "click removeBtn", "click DebugPanel/closeBtn");
			Assert.False(File.Exists(log));
			debug = player.Do("click debugBtn", "show");
			Assert.Contains("removeUserdataBtn [button]", debug);
			// With the log removed, the debug panel offers no setBtn but still offers
			// removeUserdataBtn.
			Assert.DoesNotContain("setBtn", debug);
		}

		[Fact]
		public void RemovingTheUserDataMakesTheNextStartANewPlayer()
		{
			string dir = SignedInAt(server_.Url, 0, 0);
			string id = UserId(dir);
			string screen = LastScreen(Game.Play(dir, server_.Url, "click debugBtn", "click removeUserdataBtn", "show"));
			Assert.Contains("数据清除成功，请重新进入程序！", screen);
			// The save file itself is deleted.
			Assert.False(File.Exists(Path.Combine(dir, "userdata.bjs")));

			string again = Game.Play(dir, server_.Url, "show");
			Assert.Contains("EveryDaySignInPanel", again);
			// The next start shows the sign-in panel again and writes a new userId.
			Assert.NotEqual(id, UserId(dir));
		}

		[Fact]
		public void SettingsSlidersKeepTheVolumesAndTheTestButtonSetsTheProgressThatTheMapOpensAt()
		{
			string dir = SignedInAt(server_.Url, 0, 0);
			// Drags of -40 and -75 must leave the music and audio sliders at 0.6 and 0.25.
			string output = Game.Play(dir, server_.Url, "click settingsBtn", "drag musicSlider -40 0", "drag audioSlider -75 0", "show",
				"click testBtn", "show", "click GameSettingPanel/closeBtn", "click experienceBtn", "show");
			Assert.Contains("musicSlider [slider 0.6]", output);
			Assert.Contains("audioSlider [slider 0.25]", output);
			// \d* lets the saved music volume carry extra float digits after 0.6.
			Assert.Matches("\"MusicVolume\":0\\.6\\d*,\"AudioVolume\":0\\.25", Save(dir, "gameSetting"));
			Assert.Contains("Just for test!", output);
			// The test button moves the save to chapter 5, story 29.
			Assert.Matches("\"chapter\":5,", Save(dir));
			Assert.Matches("\"story\":29,", Save(dir));
			// The map opens at chapter 5, past level 29 (5-30 the next to play).
			Assert.Contains("Level_5_30 [sprite level_btn_on] [button]", LastScreen(output));
			// Kept over a restart: the settings closed again save the same volumes.
			Game.Play(dir, server_.Url, "click settingsBtn", "click GameSettingPanel/closeBtn");
			// Another start saves the same volumes on closing, so they were read back from the
			// settings file.
			Assert.Matches("\"MusicVolume\":0\\.6\\d*,\"AudioVolume\":0\\.25", Save(dir, "gameSetting"));
		}
	}
}
