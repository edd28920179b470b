/*
 * Drives the game's main-panel screens through scripted commands and checks both the screen text
 * and the saved files. Each test gets a new data directory from Game.NewDataDir, runs Game.Play
 * with click, type, wait and show commands, then reads labels from a screen dump with Label or
 * LastScreen, or reads saved data with Save and SavedCoins. One ServerFixture is shared by every
 * test in the class through the xUnit class fixture, so a test's own player comes only from its
 * own data directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>The main panel's other screens: stories, player information, tasks, store, settings, invitation and the resend prompt.</summary>
	public class MenuScreensTests : IClassFixture<ServerFixture>
	{
		/// <summary>
		/// xUnit creates the fixture once for the class and passes the same instance to each test
		/// instance's constructor.
		/// </summary>
		readonly ServerFixture server_;

		public MenuScreensTests(ServerFixture server)
		{
			server_ = server;
		}

		[Fact]
		public void TodaysStoryIsFreeToStudyAndKeptInTheLog()
		{
			string dir = Game.NewDataDir();
			// The final show makes the story screen the last dump in the output, which is the one
			// LastScreen returns.
			string screen = LastScreen(Game.Play(dir, server_.Url, "click classroomBtn", "click ClassicalIdiomStoriesPanel/centerBtn", "show"));

			string title = Label(screen, "titleLb");
			// The shown title has to appear as a name entry in the PhraseStory resource, matched
			// as raw JSON text.
			Assert.Contains("\"name\":\"" + title + "\"", Resource("PhraseStory"));
			Assert.StartsWith("　　", Label(screen, "storyLb"));
			// Today's story is free, so the coin count stays at the 50 that a player has without
			// the sign-in.
			Assert.Equal("50", Label(screen, "num"));
			// Studying logs the story: the per-user log holds exactly one id in its used list.
			Assert.Matches("\"used\":\\[\\d+\\]", Save(dir, "PhraseStoryLog_" + UserId(dir)));
		}

		[Fact]
		public void AnOlderStoryCostsThirtyCoinsAndAShortageOpensTheStore()
		{
			string dir = Game.NewDataDir();
			// A first run creates the save files and the user id that the log file name needs.
			Game.Play(dir, server_.Url);
			// A date in the previous month makes the hand-written log belong to an older month.
			DateTime last = DateTime.Now.AddMonths(-1);
			// Every story already studied: they come round again.
			string used = string.Join(",", JsonNode.Parse(Resource("PhraseStory"))["root"].AsArray().Select(s => (int)s["id"]));
			// createTime is the year and month joined by an underscore, without zero padding, in
			// the same form monthLb is later checked against.
			File.WriteAllText(Path.Combine(dir, "PhraseStoryLog_" + UserId(dir) + ".bjs"),
				"{\"data\":{},\"used\":[" + used + "],\"createTime\":\"" + last.Year + "_" + last.Month + "\",\"time\":0}");
			// The item number is the month's first DayOfWeek (Sunday is 0) plus one, which is the
			// cell for day 2 in a grid that starts on Sunday at Item_0; for example, a month
			// starting on a Wednesday gives Item_4.
			string day2 = "Item_" + ((int)new DateTime(last.Year, last.Month, 1).DayOfWeek + 1);

			// lBtn moves back one month. The first story then costs 30, and the second, on another
			// day, finds too few coins left.
			string output = Game.Play(dir, server_.Url, "click classroomBtn", "click lBtn", "click ClassicalIdiomStoriesPanel/centerBtn", "show",
				"click " + day2, "click ClassicalIdiomStoriesPanel/centerBtn", "show");
			// Cutting at the last screen dump leaves the first story screen for the checks that
			// follow.
			string paid = output.Substring(0, output.LastIndexOf("GameRoot", StringComparison.Ordinal));
			Assert.Contains("已扣除学费30", paid);
			// 50 − 30 = 20.
			Assert.Equal("20", Label(paid, "num"));
			Assert.Contains("\"name\":\"" + Label(paid, "titleLb") + "\"", Resource("PhraseStory"));
			Assert.Equal(last.Month + "月", Label(paid, "monthLb"));

			// With 20 coins left, the second story's fee of 30 can't be paid, so the store opens
			// instead.
			string shortage = LastScreen(output);
			Assert.Contains("金币不足", shortage);
			Assert.Contains("StorePanel", shortage);
			// The refused study leaves the saved coins at 20.
			Assert.Contains("\"coin\":20", Save(dir));
		}

		[Fact]
		public void NameAndSignatureChangesAreKept()
		{
			string dir = Game.NewDataDir();
			// The first signature is typed and then cancelled with noBtn, so only the second text
			// may be kept.
			string screen = LastScreen(Game.Play(dir, server_.Url, "click informationBtn",
				"click setNameBtn", "type ChangeNamePanel/input 张三", "click yesBtn",
				"click setSignatureBtn", "type ChangeSignaturePanel/input 不算数", "click noBtn",
				"click setSignatureBtn", "type ChangeSignaturePanel/input 温故而知新", "click yesBtn", "show"));
			Assert.Equal("张三", Label(screen, "headNameLabel"));
			Assert.Equal("温故而知新", Label(screen, "signatureLabel"));
			Assert.Contains("\"nickName\":\"张三\"", Save(dir));

			// A new run on the same directory must read the changed name back from the save.
			string again = Game.Play(dir, server_.Url, "show");
			Assert.Equal("张三", Label(again, "playerName"));
		}

		[Fact]
		public void TaskTabsSwitchAndClose()
		{
			string output = Game.Play(Game.NewDataDir(), server_.Url, "click achieveBtn", "show", "click achieveTab", "show", "click TaskPanel/closeBtn", "show");
			// screens[0] is whatever comes before the first dump, so screens[1] to screens[3] are
			// the three shows in order.
			string[] screens = output.Split("GameRoot");
			// The selected tab uses the btn_tabe1 sprite.
			Assert.Contains("dayTaskTab [sprite btn_tabe1]", screens[1]);
			Assert.Contains("dayTaskView", screens[1]);
			Assert.DoesNotContain("achieveView", screens[1]);
			Assert.Contains("achieveTab [sprite btn_tabe1]", screens[2]);
			Assert.Contains("achieveView", screens[2]);
			Assert.DoesNotContain("TaskPanel", screens[3]);
		}

		[Fact]
		public void StoreListsItsItemsAndAnUnpaidPurchaseFails()
		{
			string dir = Game.NewDataDir();
			// With no payment made, the purchase fails after the wait and neither the coins nor
			// the bought flag change.
			string screen = LastScreen(Game.Play(dir, server_.Url, "click storeBtn", "click preItem1/buyBtn", "wait 1", "show"));
			Assert.Contains("priceLab [label \"￥6\"]", screen);
			Assert.Contains("descriptionLab [label \"1500金币，送提示道具\"]", screen);
			Assert.Contains("购买失败", screen);
			Assert.Equal("50", Label(screen, "num"));
			Assert.Contains("\"isHasBuyCoin\":false", Save(dir));
		}

		[Fact]
		public void SettingsKeepTheMusicSwitchAndOpenTheirPages()
		{
			string dir = Game.NewDataDir();
			string output = Game.Play(dir, server_.Url, "click settingsBtn", "click onOffMusic",
				"click helpBtn", "show", "click GameHelpPanel/okBtn", "click aboutUsBtn", "show", "click AboutUsPanel/okBtn",
				"click feedbackBtn", "show", "click FeedbackPanel/closeBtn", "click GameSettingPanel/closeBtn", "show");
			Assert.Contains("GameHelpPanel", output);
			// Only the version label's shape is checked, not its numbers.
			Assert.Matches("versionLb \\[label \"v2\\.0\\.0\\.\\d+b\\d+\"\\]", output);
			Assert.Contains("headline [label \"意见反馈\"]", output);
			Assert.DoesNotContain("GameSettingPanel", LastScreen(output));
			// The music switch is saved in the gameSetting file; the second run checks that it
			// comes back muted while the sound switch stays on.
			Assert.Contains("\"MusicMute\":true", Save(dir, "gameSetting"));

			string again = Game.Play(dir, server_.Url, "click settingsBtn", "show");
			Assert.Contains("onOffMusic [sprite set1_btn01]", again);
			Assert.Contains("onOffAudio [sprite set1_btn01_on]", again);
		}

		[Fact]
		public void AnInvalidGiftKeyIsRefused()
		{
			// A key the server doesn't know leaves the exchange panel open with the failure
			// message.
			string screen = LastScreen(Game.Play(Game.NewDataDir(), server_.Url, "click settingsBtn", "click keyExchangeBtn",
				"type cdkeyInput ABCD1234", "click sureBtn", "wait 1", "show"));
			Assert.Contains("兑换失败，请检查兑换码", screen);
			Assert.Contains("CDKeyPanel", screen);
		}

		[Fact]
		public void AGiftKeyPaysItsRewardOnce()
		{
			// A key of the server stand-in that pays coins.
			KeyValuePair<string, JsonNode> key = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GiftKeys.json"))).AsObject()
				.First(k => k.Value.AsArray().Any(item => (int)item["itemId"] == 3000));
			// Adds up every entry with itemId 3000 in that key; the coin checks expect this sum on
			// top of the starting 50.
			int reward = key.Value.AsArray().Where(item => (int)item["itemId"] == 3000).Sum(item => (int)item["itemNum"]);
			string dir = Game.NewDataDir();
			// The same key is sent twice. The second try must fail and pay nothing more.
			string[] screens = Game.Play(dir, server_.Url, "click settingsBtn", "click keyExchangeBtn", "type cdkeyInput " + key.Key,
				"click sureBtn", "wait 1", "show", "click sureBtn", "wait 1", "show").Split("GameRoot");
			Assert.Contains("兑换成功", screens[1]);
			Assert.Equal((50 + reward).ToString(), Coins(screens[1]));
			Assert.Contains("兑换失败，请检查兑换码", screens[2]);
			Assert.Equal(50 + reward, SavedCoins(dir));
		}

		[Fact]
		public void AWechatTimelineInvitationCountsAsAShare()
		{
			string dir = Game.NewDataDir();
			// Closing the panel after the timeline share leaves a SharedCount of 1 in the per-user
			// task log.
			string screen = LastScreen(Game.Play(dir, server_.Url, "click shareBtn", "show", "click wechatTimelineBtn", "wait 1", "click InvitationPanel/closeBtn", "show"));
			Assert.DoesNotContain("InvitationPanel", screen);
			Assert.Matches("\"name\":\"SharedCount\",\"value\":1", Save(dir, "taskLog_" + UserId(dir)));
		}

		[Fact]
		public void WithTheServerDownTheMatchRequestAsksToResend()
		{
			// Nothing is expected to answer at this address, so the match request fails and the
			// game asks whether to resend.
			string output = Game.Play(Game.NewDataDir(), "http://127.0.0.1:9", "click signBtn", "click matchBtn", "wait 2", "show", "click ConfirmDlg/closeBtn", "show");
			// The prompt is checked in the output before the last dump; the last screen, taken
			// after closing, must no longer show it.
			string asked = output.Substring(0, output.LastIndexOf("GameRoot", StringComparison.Ordinal));
			Assert.Contains("网络连接失败，是否重新发送？", asked);
			Assert.Contains("confirm [label \"是\"]", asked);
			Assert.DoesNotContain("ConfirmDlg", LastScreen(output));
		}
	}
}
