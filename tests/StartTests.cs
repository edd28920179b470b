/*
 * Drives the game against the fixture server with Game.Play, then checks the text screen it
 * returns and the save it leaves. Each Play is a separate run, so a second run on the same data
 * directory shows what the save kept.
 */
using System.IO;
using Xunit;
using static Tests.Game;

namespace Tests
{
	/// <summary>The start: a new player comes to the main panel as a visitor, signs in for the day and comes back; a platform login is kept.</summary>
	public class StartTests : IClassFixture<ServerFixture>
	{
		readonly ServerFixture server_;

		public StartTests(ServerFixture server)
		{
			server_ = server;
		}

		[Fact]
		public void NewPlayerComesToTheMainPanelAsAVisitor()
		{
			string dir = Game.NewDataDir();
			string screen = Game.Play(dir, server_.Url, "show");

			Assert.Contains("MainPanel", screen);
			foreach (string button in new[] { "experienceBtn", "classroomBtn", "informationBtn", "achieveBtn", "storeBtn", "settingsBtn", "shareBtn", "matchBtn" })
				Assert.Contains(button + " [button]", screen);
			// A visitor gets a non-empty name and 50 coins before signing in.
			Assert.NotEqual(string.Empty, Label(screen, "playerName"));
			Assert.Equal("50", Coins(screen));
			// A visitor gets no login buttons.
			Assert.DoesNotContain("QQBtn", screen);
			Assert.Contains("\"loginType\":\"visitors\"", Save(dir));

			// The second run shows the same name, so the name comes back from the save.
			string again = Game.Play(dir, server_.Url, "show");
			Assert.Equal(Label(screen, "playerName"), Label(again, "playerName"));
		}

		[Fact]
		public void APlatformLoginIsKeptOverARestart()
		{
			string dir = Game.NewDataDir();
			Game.Play(dir, server_.Url, "click signBtn");
			// Edits the save in place, swapping the empty visitor login for a platform one and the
			// head image for a file on the fixture server; the next run must keep both.
			File.WriteAllText(Path.Combine(dir, "userdata.bjs"), Save(dir).Replace("\"loginId\":\"\",\"loginType\":\"visitors\"", "\"loginId\":\"QQ123\",\"loginType\":\"qq\"")
				.Replace("\"headImg\":\"\",\"gender\":true", "\"headImg\":\"" + server_.Url + "/head.png\",\"gender\":false"));
			string screen = Game.Play(dir, server_.Url, "show");
			Assert.DoesNotContain("QQBtn", screen);
			Assert.Contains("\"loginId\":\"QQ123\",\"loginType\":\"qq\"", Save(dir));
			Assert.Contains("\"gender\":false", Save(dir));
		}

		[Fact]
		public void DailySignInShowsOnceADayAndPaysItsCoins()
		{
			string dir = Game.NewDataDir();
			string screen = Game.Play(dir, server_.Url, "click signBtn", "show");
			Assert.DoesNotContain("EveryDaySignInPanel", screen);
			// Signing in adds 10 to the starting 50, and a second run still reads 60, so the
			// sign-in is not paid twice.
			Assert.Equal("60", Coins(screen));

			string again = Game.Play(dir, server_.Url, "show");
			Assert.DoesNotContain("EveryDaySignInPanel", again);
			Assert.Equal("60", Coins(again));
		}

		[Fact]
		public void WithTheServerDownTheGameStillComesUp()
		{
			// With no server at this address, the buttons still appear and the sign-in panel stays
			// up.
			string screen = Game.Play(Game.NewDataDir(), "http://127.0.0.1:9", "show");
			Assert.Contains("experienceBtn [button]", screen);
			Assert.Contains("EveryDaySignInPanel", screen);
		}
	}
}
