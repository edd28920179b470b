using System;
using System.Diagnostics;
using System.IO;
using System.Text;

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

	/// <summary>The game server stand-in on a free port of this machine.</summary>
	public sealed class ServerFixture : IDisposable
	{
		readonly Process server_;
		public string Url { get; }

		public ServerFixture()
		{
			server_ = Programs.Start("GameServer", "--port 0");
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

	/// <summary>One start of the game (Host) over a data folder: commands in, text screen out.</summary>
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
	}
}
