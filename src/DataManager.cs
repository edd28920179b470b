/*
 * Loads three configuration tables from JSON resources on first request and serves random entries
 * from them. Phrases are keyed by ID, four-short entries by Name, and moods are kept as a plain
 * list. Each getter checks whether its table is empty and loads it only then.
 */
using MiniJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 基础数据管理器
/// </summary>
public class DataManager : MonoBehaviour {

    /// <summary>
    /// phrase(词条）配置路径
    /// </summary>
    private const string PHRASE_CONFIG_PATH = "GameConfigPhrase";

    /// <summary>
    /// fourshort(近义词) 配置路径
    /// </summary>
    private const string FOUR_SHORT_PATH = "GameConfigFourShort";

    /// <summary>
    /// Mood 配置路径
    /// </summary>
    private const string Mood_PATH = "GameConfigMood";

    /// <summary>
    /// phrase配置表
    /// </summary>
    private Dictionary<int,PhraseConfig> basePhraseData_ = new Dictionary<int,PhraseConfig>();

    /// <summary>
    /// fourShort配置表
    /// </summary>
    private Dictionary<string,FourShortConfig> fourShortConfigData_ = new Dictionary<string,FourShortConfig>();

    /// <summary>
    /// mood配置表
    /// </summary>
    private List<string> moodList_ = new List<string>();


    private static DataManager instance_ = null;
    void Awake() {
        instance_ = this;
    }

    public static DataManager Instance() {
        return instance_;
    }

    /// <summary>
    /// 加载PHRASe数据
    /// </summary>
    private void InitPhraseConfig() {
        JsonValue phraseJson = HTUtility.LoadJsonConfig(PHRASE_CONFIG_PATH).Get("root");

        for (int i = 0; i < phraseJson.GetLength(); i++){
            PhraseConfig config = new PhraseConfig();
            config.Load(phraseJson.Get(i));
            // Assigning by indexer means a repeated ID overwrites the earlier entry, so the last
            // one wins.
            basePhraseData_[config.ID] = config;
        }
    }

    private void InitFourShortConfig() {
        JsonValue fourShortJson = HTUtility.LoadJsonConfig(FOUR_SHORT_PATH).Get("root");

        for (int i = 0; i < fourShortJson.GetLength(); i++){
            FourShortConfig config = new FourShortConfig();
            config.Load(fourShortJson.Get(i));
            // A repeated Name replaces the earlier entry.
            fourShortConfigData_[config.Name] = config;
        }
    }

    private void InitMoodConfig() {
        JsonValue moodJson = HTUtility.LoadJsonConfig(Mood_PATH).Get("root");

        for (int i = 0; i < moodJson.GetLength(); i++){
            string mood = moodJson.Get(i).GetString();
            // Moods are appended, so duplicates remain and raise that mood's odds of being picked.
            moodList_.Add(mood);
        }
    }

    /// <summary>
    /// 获取fourShort的配置信息
    /// </summary>
    public Dictionary<string,FourShortConfig> GetFourShortDict() {
        // Loading happens only while the table is empty; a file with no entries is re-read on
        // every call.
        if (null==fourShortConfigData_ || 0 == fourShortConfigData_.Count) {
            InitFourShortConfig();
        }

        return fourShortConfigData_;
    }

    /// <summary>
    /// 获取phrase的配置信息
    /// </summary>
    public Dictionary<int,PhraseConfig> GetPhraseDict() {
        if (0 == basePhraseData_.Count) {
            InitPhraseConfig();
        }

        return basePhraseData_;
    }

    /// <summary>
    /// 获取随机Name
    /// </summary>
    public string GetRandomName() {
        Dictionary<int,PhraseConfig> dictionary=GetPhraseDict();
        // Unity's integer Random.Range excludes the max, so the index runs from 0 to Count-1. It
        // is then used as a phrase ID, which requires IDs to run from 0 upward without gaps.
        int index = Random.Range(0, dictionary.Count);
        return dictionary[index].Name;
    }

    /// <summary>
    /// 获取随机Mood
    /// </summary>
    public string GetRandomMood() {
        if (0 == moodList_.Count) {
            InitMoodConfig();
        }

        return MyMathf.GetRandomInList<string>(moodList_);
    }
}
