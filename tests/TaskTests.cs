/*
 * Builds task progress either by sharing and finishing a level in a live Player, or by writing the
 * task log straight into the data directory. Each test then reads task rows from the screen text
 * with Row. It checks each row's progress, stars, reward and receive button, the coins paid, and
 * what a later run reads back from the save.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>The task panel: the day tasks and achievements with their progress, stars and rewards, and the reward of a star reached received.</summary>
	public class TaskTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server_;

		public TaskTests(ServerFixture server)
		{
			server_ = server;
		}

		/// <summary>
		/// Shares once to the timeline and closes the invitation panel; after this the day share
		/// task, id 7, reads 1/1.
		/// </summary>
		static readonly string[] ShareOnTimeline = { "click shareBtn", "click wechatTimelineBtn", "wait 1", "click InvitationPanel/closeBtn" };

		/// <summary>A task's row in the last view of that name on the screen: its objects and widgets on one line.</summary>
		static string Row(string screen, string view, int id)
		{
			// Cuts the screen at the last line naming the view, then takes the task line and every
			// following line indented deeper than it. For task_7 at six spaces, the lines with
			// seven or more belong to it, and the newline after the id keeps task_1 from matching
			// task_10.
			Match row = Regex.Match(screen.Substring(screen.LastIndexOf(view + "\n", StringComparison.Ordinal)), "(?m)^( *)task_" + id + "\n((?:\\1 .*\n)*)");
			// Joins the row's lines into one string with single spaces, the form every assert
			// compares.
			return Regex.Replace(row.Groups[2].Value.Trim(), "\\s+", " ");
		}

		[Fact]
		public void ANewPlayersShareAndFirstLevelAreListed()
		{
			using (Player player = new Player(Game.NewDataDir(), server_.Url))
			{
				player.Do("click signBtn");
				player.Do(ShareOnTimeline);
				player.Do("click experienceBtn", "click Level_1_0", "wait 2");
				ClassroomTests.Answer(player, true);
				// The share and the first level are both done, so the main panel shows 2.
				Assert.Equal("2", Label(player.Do("wait 3", "click transcriptAni/nextBtn", "wait 5", "click goBackBtn", "wait 3", "show"), "uiTaskedNum"));

				string day = player.Do("click achieveBtn", "show");
				Assert.Contains("dayTaskTab [sprite btn_tabe1] [button]\n        Label [label \"每日任务\"]", day);
				Assert.Contains("achieveTab [sprite btn_tabe2] [button]\n        Label [label \"成就\"]", day);
				// Only the complete share row has a receive button; task 1 at 1/3 has none and an
				// empty star.
				Assert.Equal("receiveBtn [button] Label [label \"领取\"] nameLb [label \"分享\"] progressLb [label \"1/1\"] starLb [label \"★\"] rewardLb [label \"20\"]", Row(day, "dayTaskView", 7));
				Assert.Equal("nameLb [label \"巡回赛\"] progressLb [label \"1/3\"] starLb [label \"☆\"] rewardLb [label \"30\"]", Row(day, "dayTaskView", 1));

				string achieve = player.Do("click achieveTab", "show");
				Assert.Equal("receiveBtn [button] Label [label \"领取\"] nameLb [label \"分享\"] progressLb [label \"1/10\"] starLb [label \"★☆☆\"] rewardLb [label \"20\"]", Row(achieve, "achieveView", 7));
			}
		}

		[Fact]
		public void AReceivedTaskPaysItsCoinsAndStaysReceived()
		{
			string dir = Game.NewDataDir();
			string output = Game.Play(dir, server_.Url, "click signBtn", ShareOnTimeline[0], ShareOnTimeline[1], ShareOnTimeline[2], ShareOnTimeline[3],
				"click achieveBtn", "click dayTaskView/task_7/receiveBtn", "show", "click TaskPanel/closeBtn", "show");
			// Output holds both shows; cutting before the last GameRoot keeps the screen taken
			// with the panel open, while LastScreen gives the main panel after closing.
			string received = output.Substring(0, output.LastIndexOf("GameRoot", StringComparison.Ordinal));
			Assert.Equal("nameLb [label \"分享\"] progressLb [label \"1/1\"] starLb [label \"★\"]", Row(received, "dayTaskView", 7));
			// 50 to start, 10 for signing in and 20 for the share make 80; the received row has
			// lost its button and reward.
			Assert.Equal("80", Coins(received));
			Assert.Equal("1", Label(LastScreen(output), "uiTaskedNum"));

			// A fresh run reads the same count, coins and row, so the received state comes from
			// the save.
			string again = Game.Play(dir, server_.Url, "wait 2", "click achieveBtn", "show");
			Assert.Equal("1", Label(again, "uiTaskedNum"));
			Assert.Equal("80", Coins(again));
			Assert.Equal("nameLb [label \"分享\"] progressLb [label \"1/1\"] starLb [label \"★\"]", Row(again, "dayTaskView", 7));
		}

		[Fact]
		public void EachStarPaysOnceAndADayTaskAgainTheNextDay()
		{
			string dir = Game.NewDataDir();
			Game.Play(dir, server_.Url, "click signBtn");
			// A log dated yesterday with the day share done and one star paid, 10 lifetime shares
			// with one star paid, and task 8 at 20 with no star paid.
			File.WriteAllText(Path.Combine(dir, "taskLog_" + UserId(dir) + ".bjs"), "{\"day\":\"" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "\"," +
				"\"dayTask\":[{\"id\":7,\"value\":1,\"coinStar\":1}],\"total\":[{\"id\":7,\"value\":10,\"coinStar\":1},{\"id\":8,\"value\":20,\"coinStar\":0}]}");

			string output = Game.Play(dir, server_.Url, "click achieveBtn", "show", "click TaskPanel/closeBtn", ShareOnTimeline[0], ShareOnTimeline[1], ShareOnTimeline[2], ShareOnTimeline[3],
				"click achieveBtn", "click dayTaskView/task_7/receiveBtn", "click achieveTab", "click achieveView/task_7/receiveBtn", "click achieveView/task_8/receiveBtn", "show");
			// The first screen after the opening GameRoot shows the day share back at 0/1, because
			// the log's day is past.
			Assert.Equal("nameLb [label \"分享\"] progressLb [label \"0/1\"] starLb [label \"☆\"] rewardLb [label \"20\"]", Row(output.Split("GameRoot")[1], "dayTaskView", 7));
			string screen = LastScreen(output);
			// The log's 10 shares plus one make 11. Two filled stars and 50 as the next target
			// show that the second star, reached at 10, was paid on receiving.
			Assert.Equal("nameLb [label \"分享\"] progressLb [label \"11/50\"] starLb [label \"★★☆\"] rewardLb [label \"200\"]", Row(screen, "achieveView", 7));
			Assert.Equal("nameLb [label \"江湖救急\"] progressLb [label \"20/100\"] starLb [label \"★★☆\"] rewardLb [label \"200\"]", Row(screen, "achieveView", 8));
			Assert.Equal("200", Coins(screen));
			// Task 8 began at coinStar 0 and value 20; one receive click leaves coinStar 2 in the
			// log.
			Assert.Contains("{\"id\":8,\"name\":\"QuizCount\",\"value\":20,\"coinStar\":2}", Save(dir, "taskLog_" + UserId(dir)));
		}
	}
}
