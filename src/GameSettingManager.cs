/*
 * Reads the settings JSON on Awake, using an empty object if none is read, and caches its
 * matchDataMd5Sign value. Setting MatchDataMd5Sign updates the cached value and the JSON, then
 * writes the file immediately.
 */
using System;
using UnityEngine;

using MiniJson;

public class GameSettingManager : MonoBehaviour
{
	private static GameSettingManager instance_;

	private JsonValue json;

	private const string SETTING_PATH = "gameSetting";

	private string matchDataMd5Sign_ = string.Empty;

	public static GameSettingManager GetInstance()
	{
		return instance_;
	}

    void Awake()
    {
		instance_ = this;
		Load();
    }

	void Load()
    {
		Debug.Log("[GameSettingManager] Load ------------------------------------");
		json = HTUtility.ReadJsonFromFile(SETTING_PATH);

		if(json == null)
        {
			json = JsonValue.Object();
        }

		matchDataMd5Sign_ = json.Get("matchDataMd5Sign").GetString();
	}

	public void Save()
    {
		// Writing is skipped when there is no JSON object or it holds a JSON null.
		if (json != null && !json.IsNull())
		{
			HTUtility.WriteJsonToFile(json, SETTING_PATH);
		}
	}

	public JsonValue GetJson()
    {
		return json;
	}

	public string MatchDataMd5Sign
    {
		get { return matchDataMd5Sign_; }
		set
        {
			matchDataMd5Sign_ = value;
			json.Add("matchDataMd5Sign", matchDataMd5Sign_);
			Save();
        }
    }
}
