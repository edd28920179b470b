/*
 * Static helpers built on the writable folder under Application.persistentDataPath. LoadJsonConfig
 * prefers a Config/<name>.json copy written by SaveJsonConfig and falls back to the bundled
 * Resources asset, while save files are plain JSON named <name>.bjs. WriteFile creates missing
 * folders first, so a save path works on a fresh install. The rest measures strings by display
 * width and converts times to epoch counts and text to Base64 or DES.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using MiniJson;

/// <summary>
/// 文件、配置、时间与加密的工具方法
/// </summary>
public static class HTUtility
{
	/// <summary>
	/// 下载更新的配置保存在可写目录的这个子目录下
	/// </summary>
	private const string CONFIG_FOLDER = "Config";

	/// <summary>
	/// 读取配置：可写目录里有更新过的(SaveJsonConfig保存的)就用它，否则用Resources里随包的
	/// </summary>
	public static JsonValue LoadJsonConfig(string name)
	{
		string savedPath = GetConfigPath(name);
		if (File.Exists(savedPath))
		{
			// A saved copy that fails to parse is skipped, and the bundled asset is read instead.
			JsonValue saved = JsonUtility.ToObject(ReadFile(savedPath));
			if (saved != null)
			{
				return saved;
			}
		}
		TextAsset asset = Resources.Load(name) as TextAsset;
		if (asset == null)
		{
			UnityEngine.Debug.Log("[HTUtility] config not found: " + name);
			// A missing or unparsable config gives an empty object rather than null.
			return JsonValue.Object();
		}
		JsonValue json = JsonUtility.ToObject(Encoding.UTF8.GetString(asset.bytes));
		if (json == null)
		{
			UnityEngine.Debug.Log("[HTUtility] config is not json: " + name);
			return JsonValue.Object();
		}
		return json;
	}

	public static void SaveJsonConfig(string name, JsonValue json)
	{
		WriteFile(GetConfigPath(name), JsonUtility.ToString(json));
	}

	private static string GetConfigPath(string name)
	{
		return GetWritablePath(CONFIG_FOLDER + "/" + name + ".json");
	}

	/// <summary>
	/// 读取存档(可写目录下的name.bjs，纯Json)，文件不存在或内容不是Json时返回null
	/// </summary>
	public static JsonValue ReadJsonFromFile(string name)
	{
		string path = GetWritablePath(name + ".bjs");
		if (!File.Exists(path))
		{
			return null;
		}
		return JsonUtility.ToObject(ReadFile(path));
	}

	public static void WriteJsonToFile(JsonValue json, string name)
	{
		WriteFile(GetWritablePath(name + ".bjs"), JsonUtility.ToString(json));
	}

	/// <summary>
	/// 可写目录下的文件路径，传空串得到目录本身
	/// </summary>
	public static string GetWritablePath(string fileName)
	{
		return Application.persistentDataPath + "/" + fileName;
	}

	public static string ReadFile(string fullPath)
	{
		if (!File.Exists(fullPath))
		{
			return null;
		}
		return File.ReadAllText(fullPath, Encoding.UTF8);
	}

	public static void WriteFile(string fullPath, string content)
	{
		string dir = Path.GetDirectoryName(fullPath);
		if (!string.IsNullOrEmpty(dir))
		{
			Directory.CreateDirectory(dir);
		}
		// Writes without a byte order mark, and null content writes an empty file.
		File.WriteAllText(fullPath, content ?? string.Empty, new UTF8Encoding(false));
	}

	public static void RemoveFile(string fullPath)
	{
		if (File.Exists(fullPath))
		{
			File.Delete(fullPath);
		}
	}

	/// <summary>
	/// 按显示宽度截断(汉字等全角字符算2，其它算1)，超过maxLen时截短并加上ellipsis
	/// </summary>
	public static string SubString(string s, int maxLen, string ellipsis)
	{
		if (string.IsNullOrEmpty(s))
		{
			return s;
		}
		int width = 0;
		foreach (char c in s)
		{
			width += CharWidth(c);
		}
		if (width <= maxLen)
		{
			return s;
		}
		// The ellipsis length in chars is set aside from maxLen.
		int limit = maxLen - (ellipsis == null ? 0 : ellipsis.Length);
		StringBuilder sb = new StringBuilder();
		width = 0;
		foreach (char c in s)
		{
			// Example: "成语游戏" has width 8; with maxLen 5 and ellipsis ".." the limit is 3, 成 fits
			// at width 2, 语 would reach 4, so the result is "成..".
			if (width + CharWidth(c) > limit)
			{
				break;
			}
			width += CharWidth(c);
			sb.Append(c);
		}
		return sb.Append(ellipsis).ToString();
	}

	private static int CharWidth(char c)
	{
		// Every char from 0x80 up counts 2, not only CJK, and a surrogate pair counts 4.
		return c < 0x80 ? 1 : 2;
	}

	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Unix时间(秒)
	/// </summary>
	public static long DateTimeToUnixTime(DateTime time)
	{
		// A Local or Unspecified time is shifted to UTC first, and the cast truncates fractional
		// seconds toward zero.
		return (long)(time.ToUniversalTime() - UNIX_EPOCH).TotalSeconds;
	}

	/// <summary>
	/// Java时间戳(毫秒)
	/// </summary>
	public static long DateTimeToJavaTimestamp(DateTime time)
	{
		return (long)(time.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
	}

	public static string EncodeBase64(string str)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
	}

	/// <summary>
	/// DES加密，结果为Base64
	/// </summary>
	public static string Encrypt(string plain, byte[] key, byte[] iv)
	{
		return CryptUtility.DESEncrypt(plain, key, iv);
	}
}
