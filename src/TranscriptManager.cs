/*
 * Holds two tables of score-range configs, the transcript table and the challenge-over table. Each
 * is keyed by GameType name and loaded from a JSON root array. Every root entry may hold, under
 * any GameType name, an array that becomes a TranscriptContrastConfig. Both getters load their
 * table on first use and return null after logging when a type has no entry.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class TranscriptManager : MonoBehaviour
{
    private const string CONFIG_PATH = "GameConfigTranscript";
    private const string DEKARON_OVER_CONFIG_PATH = "DekaronOverConfig";
    private static TranscriptManager instance_ = null;


    Dictionary<string, TranscriptContrastConfig> dict_ = new Dictionary<string, TranscriptContrastConfig>();
    Dictionary<string, TranscriptContrastConfig> dekaronDic_ = new Dictionary<string, TranscriptContrastConfig>();

    void Awake()
    {
        instance_ = this;
    }

    public static TranscriptManager GetInstance()
    {
        return instance_;
    }
    public void InitConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(CONFIG_PATH);
        JsonValue list = json.Get("root");
        for (int i = 0; i < list.GetLength(); i++)
        {
            JsonValue v = list.Get(i);
            // Every GameType name is tried against each entry. A later entry with the same name
            // replaces the earlier one.
            string[] strArr = System.Enum.GetNames(typeof(GameType));
            foreach (string s in strArr)
            {
                JsonValue value = v.Get(s);
                // Keys that are missing or not arrays are skipped.
                if (!value.IsNull() && value.IsArray())
                {

                    TranscriptContrastConfig config = new TranscriptContrastConfig();
                    config.Load(value);
                    dict_[s] = config;
                }
            }
        }
    }

    public TranscriptContrastConfig GetConfig(string gameTypeName)
    {
        // The table is loaded lazily. If no entry matched any GameType, it stays empty and the
        // load runs again on the next call.
        if (dict_.Count == 0)
        {
            InitConfig();
        }
        TranscriptContrastConfig scoreConfig = null;
        if (!dict_.TryGetValue(gameTypeName, out scoreConfig))
        {
            Debug.Log("Error : TranscriptManager not found config " + gameTypeName);
        }
        return scoreConfig;
    }
    public TranscriptContrastConfig GetConfig(GameType type)
    {
        return GetConfig(type.ToString());
    }

    /// <summary>
    /// Same layout and rules as InitConfig, but read from the challenge-over file into dekaronDic_.
    /// </summary>
    public void InitDekaronConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(DEKARON_OVER_CONFIG_PATH);
        JsonValue list = json.Get("root");
        for (int i = 0; i < list.GetLength(); i++)
        {
            JsonValue v = list.Get(i);
            string[] strArr = System.Enum.GetNames(typeof(GameType));
            foreach (string s in strArr)
            {
                JsonValue value = v.Get(s);
                if (!value.IsNull() && value.IsArray())
                {

                    TranscriptContrastConfig config = new TranscriptContrastConfig();
                    config.Load(value);
                    dekaronDic_[s] = config;
                }
            }
        }
    }

    public TranscriptContrastConfig GetDekaronConfig(string gameTypeName)
    {
        // Loaded on first use, like GetConfig, and reloaded while it is still empty.
        if (dekaronDic_.Count == 0)
        {
            InitDekaronConfig();
        }
        TranscriptContrastConfig scoreConfig = null;
        if (!dekaronDic_.TryGetValue(gameTypeName, out scoreConfig))
        {
            Debug.Log("Error : TranscriptManager not found config " + gameTypeName);
        }
        return scoreConfig;
    }
    public TranscriptContrastConfig GetDekaronConfig(GameType type)
    {
        return GetDekaronConfig(type.ToString());
    }

}
