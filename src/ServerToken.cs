/*
 * Lazily created singleton holding the two server keys. Each key is read once, when GetInstance is
 * first called, from its environment variable, and the built-in development value is used when the
 * variable is missing.
 */
using System;

/// <summary>
/// 请求令牌用的两把DES密钥(各8个ASCII字符)。它们是设置项：
/// 从环境变量 GAME_LOAD_SERVER_KEY / GAME_SERVER_KEY 读取；
/// 没有设置时用下面的开发用默认值(仅供本地开发与测试服务器，正式环境必须设置)。
/// </summary>
public class ServerToken
{
	private static ServerToken instance_ = null;

	private const string DEV_LOAD_SERVER_KEY = "devload1";
	private const string DEV_GAME_SERVER_KEY = "devgame1";

	private string loadServerKey_;
	private string gameServerKey_;

	public static ServerToken GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new ServerToken();
		}
		return instance_;
	}

	private ServerToken()
	{
		loadServerKey_ = ReadKey("GAME_LOAD_SERVER_KEY", DEV_LOAD_SERVER_KEY);
		gameServerKey_ = ReadKey("GAME_SERVER_KEY", DEV_GAME_SERVER_KEY);
	}

	private static string ReadKey(string name, string def)
	{
		string value = Environment.GetEnvironmentVariable(name);
		// An empty variable counts as unset and also falls back to the default.
		return string.IsNullOrEmpty(value) ? def : value;
	}

	public string LOAD_SERVER_KEY
	{
		get { return loadServerKey_; }
	}

	public string GAME_SERVER_KEY
	{
		get { return gameServerKey_; }
	}
}
