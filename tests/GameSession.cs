using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Tests
{
	/// <summary>Runs a program of the build (Host, GameServer) as a player would start it.</summary>
	static class Programs
	{
		public static Process Start(string name, string arguments, string dataDir = null, string serverUrl = null)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, name + ".dll") + " " + arguments)
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				StandardOutputEncoding = Encoding.UTF8,
				UseShellExecute = false,
			};
			if (dataDir != null)
				info.Environment["GAME_DATA_DIR"] = dataDir;
			if (serverUrl != null)
				info.Environment["GAME_SERVER_URL"] = serverUrl;
			Process process = Process.Start(info);
			process.ErrorDataReceived += (s, e) => { };
			process.BeginErrorReadLine();
			return process;
		}
	}

	/// <summary>The game server stand-in on a free port of this machine: shared by a test class,
	/// or a test's own (so that its ladder starts empty) made with the server's arguments.</summary>
	public sealed class ServerFixture : IDisposable
	{
		readonly Process server_;
		public string Url { get; }

		public ServerFixture() : this(string.Empty)
		{
		}

		internal ServerFixture(string arguments)
		{
			server_ = Programs.Start("GameServer", "--port 0 " + arguments);
			string line;
			while ((line = server_.StandardOutput.ReadLine()) != null && !line.StartsWith("listening on "))
			{
			}
			Url = line.Substring("listening on ".Length).Trim();
		}

		public void Dispose()
		{
			server_.Kill();
			server_.Dispose();
		}
	}

	/// <summary>Host kept running between the moves: each command's answer is read before the next one.</summary>
	public sealed class Player : IDisposable
	{
		readonly Process host_;
		int marks_;

		public Player(string dataDir, string serverUrl)
		{
			host_ = Programs.Start("Host", string.Empty, dataDir, serverUrl);
		}

		/// <summary>Sends each command followed by a mark; returns what Host printed up to the marks' replies.</summary>
		public string Do(params string[] commands)
		{
			StringBuilder output = new StringBuilder();
			foreach (string command in commands)
			{
				string mark = "mark" + (++marks_);
				host_.StandardInput.WriteLine(command);
				host_.StandardInput.WriteLine(mark);
				string line;
				while ((line = host_.StandardOutput.ReadLine()) != null && line != "unknown command: " + mark)
					output.AppendLine(line);
			}
			return output.ToString();
		}

		public string Show()
		{
			return Do("show");
		}

		/// <summary>Lets the game run until the screen shows the text (or gives up after a while); returns that screen.</summary>
		public string WaitFor(string text)
		{
			string screen = Show();
			for (int i = 0; i < 200 && !screen.Contains(text); i++)
				screen = Do("wait 0.2", "show");
			return screen;
		}

		public void Dispose()
		{
			host_.StandardInput.WriteLine("quit");
			if (!host_.WaitForExit(60000))
				host_.Kill();
			host_.Dispose();
		}
	}

	/// <summary>One start of the game (Host) over a data folder, and what it shows and saves.</summary>
	public static class Game
	{
		public static string NewDataDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Starts Host, sends the commands, then quits; returns what Host printed.</summary>
		public static string Play(string dataDir, string serverUrl, params string[] commands)
		{
			using Process host = Programs.Start("Host", string.Empty, dataDir, serverUrl);
			foreach (string command in commands)
				host.StandardInput.WriteLine(command);
			host.StandardInput.WriteLine("quit");
			string output = host.StandardOutput.ReadToEnd();
			if (!host.WaitForExit(120000))
				host.Kill();
			return output;
		}

		/// <summary>A new player's data folder after the daily sign-in, the save moved on to that level (0-based) and sub-level of chapter 1.</summary>
		public static string SignedInAt(string serverUrl, int story, int secondStory)
		{
			string dir = NewDataDir();
			Play(dir, serverUrl, "click signBtn");
			File.WriteAllText(Path.Combine(dir, "userdata.bjs"), Save(dir).Replace("\"story\":-1,\"secondStory\":-1", "\"story\":" + story + ",\"secondStory\":" + secondStory));
			return dir;
		}

		/// <summary>The text of the last label of that name in Host's output ("" when there is none).</summary>
		public static string Label(string screen, string name)
		{
			return Regex.Match(screen, "\\b" + Regex.Escape(name) + " \\[label \"([^\"]*)\"\\]", RegexOptions.RightToLeft).Groups[1].Value;
		}

		/// <summary>The coins the screen shows.</summary>
		public static string Coins(string screen)
		{
			return Label(screen, "num");
		}

		/// <summary>The last screen in Host's output.</summary>
		public static string LastScreen(string output)
		{
			return output.Substring(output.LastIndexOf("GameRoot", StringComparison.Ordinal));
		}

		/// <summary>A save file of the data folder.</summary>
		public static string Save(string dir, string name = "userdata")
		{
			return File.ReadAllText(Path.Combine(dir, name + ".bjs"));
		}

		public static int SavedCoins(string dir)
		{
			return int.Parse(Regex.Match(Save(dir), "\"coin\":(\\d+)").Groups[1].Value);
		}

		public static string UserId(string dir)
		{
			return Regex.Match(Save(dir), "\"userId\":\"([^\"]*)\"").Groups[1].Value;
		}

		/// <summary>A resource file of the game (Resources/NAME.json).</summary>
		public static string Resource(string name)
		{
			return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".json"));
		}
	}
}
