/*
 * Keeps a name-keyed table of config files and their versions, loaded from a local JSON index and
 * saved back to it. ConfigFileItem reads and writes one entry; language config names get the
 * current language suffix, which becomes part of the key. ToRequestJsonValue pages the table into
 * a request body, and UpdateConfig replaces a file's content only when the server sends a newer
 * version of a name already known.
 */
using System.Collections.Generic;
using MiniJson;

public class ConfigFileItem
{
	private ConfigFileType configType_;
	private int version_;
	private string name_;
	public ConfigFileItem()
	{
		
	}
	
	public void Init(JsonValue json)
	{
		configType_ = (ConfigFileType)json.Get("configType").GetInt();
		version_ = json.Get("version").GetInt();
		name_ = json.Get("name").GetString();
		if(configType_ == ConfigFileType.langJson)
		{
			// The suffix is appended on load, so the language-specific name is both the dictionary
			// key and the name saved back by ToJsonValue.
			name_ += LanguageManager.GetInstance().GetLanguageSuffix();
		}
	}
	
	public JsonValue ToJsonValue()
	{
		JsonValue json = new JsonValue();
		json.Add("version", version_);
		json.Add("name", name_);
		json.Add("configType", (int)configType_);
		return json;
	}
	
	public ConfigFileType GetConfigType()
	{
		return configType_;
	}
	
	public int GetVersion()
	{
		return version_;
	}
	
	public string GetName()
	{
		return name_;
	}
}

public class ConfigFileManager
{
	public const string CONFIG_NET_JSON_ROOT = "configs";
	public const string CONFIG_FILE_NAME = "GameConfigConfigFile";
	
	private static ConfigFileManager instance_;
	private Dictionary<string, ConfigFileItem> configFileItems_ = new Dictionary<string, ConfigFileItem>();
	
	public ConfigFileManager()
	{
		
	}
	
	public static ConfigFileManager GetInstance()
	{
		if(instance_ == null)
		{
			instance_ = new ConfigFileManager();
		}
		return instance_;
	}
	
	public void Clear()
	{
		configFileItems_.Clear();
	}
	
	public bool InitConfig()
	{
		// The table is rebuilt from scratch; an entry whose name repeats overwrites the earlier
		// one.
		Clear();
		JsonValue json = HTUtility.LoadJsonConfig(CONFIG_FILE_NAME);
		JsonValue root = json.Get("root");
		for(int i = 0; i < root.GetLength(); ++i)
		{
			ConfigFileItem info = new ConfigFileItem();
			info.Init(root.Get(i));
			configFileItems_[info.GetName()] = info;
		}
		return true;
	}
	
	/// <summary>
	/// Returns up to maxCount entries starting at position startIndex in the dictionary's
	/// enumeration order; startIndex 2 with maxCount 3 adds positions 2, 3 and 4 and stops after
	/// position 4.
	/// </summary>
	public JsonValue ToRequestJsonValue(int startIndex, int maxCount)
	{
		JsonValue json = new JsonValue();
		JsonValue cur = JsonValue.Array();
		int tmpIndex = 0;
		foreach(KeyValuePair<string, ConfigFileItem> info in configFileItems_)
		{
			if(tmpIndex >= startIndex)
			{
				cur.Add(info.Value.ToJsonValue());
			}
			if(tmpIndex + 1 >= startIndex + maxCount)
			{
				break;
			}
			++tmpIndex;
		}
		json.Add(CONFIG_NET_JSON_ROOT, cur);
		return json;
	}
	
	public int GetConfigConut()
	{
		return configFileItems_.Count;
	}

	public void Save()
	{
		JsonValue json = new JsonValue();
		JsonValue root = JsonValue.Array();
		foreach(KeyValuePair<string, ConfigFileItem> info in configFileItems_)
		{
			root.Add(info.Value.ToJsonValue());
		}
		json.Add("root", root);
		HTUtility.SaveJsonConfig(CONFIG_FILE_NAME, json);
	}
	
	public void UpdateConfig(JsonValue jsonData)
	{
		bool isChanged = false;
		ConfigFileItem info = new ConfigFileItem();
		info.Init(jsonData);
		UnityEngine.Debug.Log("[ConfigFileManager] Begin Update Config File: " + info.GetName());
		// Names not already in the table, and versions that are equal or lower, are ignored, so
		// nothing is written or saved.
		if(configFileItems_.ContainsKey(info.GetName()) && info.GetVersion() > configFileItems_[info.GetName()].GetVersion())
		{
			configFileItems_[info.GetName()] = info;
			// The content arrives as a JSON string and is parsed before it is written under the
			// config's own name.
			HTUtility.SaveJsonConfig(info.GetName(), JsonUtility.ToObjectFromJS(jsonData.Get("content").GetString()));
			UnityEngine.Debug.Log("[ConfigFileManager] Finish Update Config File: " + info.GetName());
			isChanged = true;
		}
		if(isChanged)
		{
			// The index is rewritten only after a change, so it records the new version number.
			Save();
		}
	}
}
