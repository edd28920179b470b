/// <summary>
/// 成语数据的管理器
/// </summary>
/// 
using System.Collections.Generic;
using UnityEngine;
public class PhraseConfigDataManager
{
    private const string DATA_PATH = "GameConfigPhrase";
    private Dictionary<string, PhraseConfig> configData_ = new Dictionary<string, PhraseConfig>();

    private PhraseConfigDataManager()
    { }

    private static PhraseConfigDataManager instance_ = null;

    public static PhraseConfigDataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new PhraseConfigDataManager();
        }
        return instance_;
    }

    /// <summary>
    /// Loads every entry under "root" keyed by Name; a later entry with the same Name replaces an
    /// earlier one.
    /// </summary>
    private void InitPhraseConfig()
    {
        // 默认json数据文件
        MiniJson.JsonValue data = HTUtility.LoadJsonConfig(DATA_PATH).Get("root");
        for (int i = 0; i < data.GetLength(); i++)
        {
            PhraseConfig config = new PhraseConfig();
            config.Load(data.Get(i));
            configData_[config.Name] = config;
        }

    }

    public PhraseConfig GetPhraseConfig(string name)
    {
        // Loads lazily on the first lookup; while the dictionary stays empty, each call tries
        // again.
        if (configData_.Count <= 0)
        {
            InitPhraseConfig();
        }
        if (!configData_.ContainsKey(name))
        {
            Debug.Log("该成语信息不存在，请补充！");
            // Unknown names log and return null, so callers must check the result.
            return null;
        }
        return configData_[name];


    }


}
