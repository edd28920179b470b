/*
 * Loads a flat key-to-text table once, on the first GetInstance call, and answers every later
 * lookup from that dictionary.
 */
using System.Collections.Generic;
using MiniJson;

/// <summary>
/// 本地化文本表：从语言配置(GameConfigLanguage + 语言后缀，如 GameConfigLanguage_zh_cn)读取 key -> 文本
/// </summary>
public class LanguageManager
{
	public const string CONFIG_NAME = "GameConfigLanguage";

	private static LanguageManager instance_ = null;

	private LanguageSettingKeys language_ = LanguageSettingKeys.zh_cn;
	private Dictionary<string, string> texts_ = new Dictionary<string, string>();

	public static LanguageManager GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new LanguageManager();
			instance_.Load();
		}
		return instance_;
	}

	private void Load()
	{
		texts_.Clear();
		JsonValue json = HTUtility.LoadJsonConfig(CONFIG_NAME + GetLanguageSuffix());
		foreach (string key in json.GetKeys())
		{
			// Values that are not strings are stored as their JSON text, through GetString.
			texts_[key] = json.Get(key).GetString();
		}
	}

	/// <summary>
	/// 语言配置文件名的后缀，如 "_zh_cn"
	/// </summary>
	public string GetLanguageSuffix()
	{
		return "_" + language_.ToString();
	}

	/// <summary>
	/// 取文本，没有这个key时返回key本身
	/// </summary>
	public string GetText(string key)
	{
		string text;
		if (key != null && texts_.TryGetValue(key, out text))
		{
			return text;
		}
		// A missing key, null included, is logged and returned as it is, so the UI shows the key
		// name instead of failing.
		UnityEngine.Debug.Log("[LanguageManager] missing text: " + key);
		return key;
	}
}
