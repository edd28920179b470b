/*
 * Maps a PK level to its display style (background sprite, outline colour and title colour) read
 * from the PKLevelColorConfig JSON. The singleton loads every entry under root on the first
 * Instance() call. GetConfigByLevel returns the entry whose min–max range contains the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class PKLevelColorConfig
{
    private int minLevel_;
    private int maxLevel_;
    private string spriteName_;
    private Vector4 levelOutLineColor_;  //等级数字的边框颜色
    private Vector4 levelNameColor_;   //等级文字颜色

    public int MinLevel { get { return minLevel_; } }
    public int MaxLevel { get { return maxLevel_; } }
    public string SpriteName { get { return spriteName_; } }
    public Vector4 LevelOutLineColor { get { return levelOutLineColor_; } }
    public Vector4 LevelNameColor { get { return levelNameColor_; } }

    public void Load(MiniJson.JsonValue json)
    {
        minLevel_ = json.Get("minLevel").GetInt();
        maxLevel_ = json.Get("maxLevel").GetInt();
        spriteName_ = json.Get("spriteName").GetString();
        levelOutLineColor_ = JsonArrToVector4(json.Get("levelOutLineColor"));
        levelNameColor_ = JsonArrToVector4(json.Get("levelNameColor"));
    }

    private Vector4 JsonArrToVector4(MiniJson.JsonValue json)
    {
        // Channels are 0–255 integers scaled to 0–1, and alpha is fixed at 1; e.g. 255, 128, 0
        // becomes (1, 0.502, 0, 1). Only the first three elements are read.
        return new Vector4(json.Get(0).GetInt() / 255f, json.Get(1).GetInt() / 255f, json.Get(2).GetInt() / 255f, 1f);
    }
}


public class PKLevelColorManager
{
    private const string CONFIG_PATH = "PKLevelColorConfig";

    private List<PKLevelColorConfig> dataList_ = new List<PKLevelColorConfig>();

    private PKLevelColorManager()
    {

    }


    private static PKLevelColorManager instance_ = null;
    public static PKLevelColorManager Instance()
    {
        // Init runs inside the first call, so later calls reuse the loaded list.
        if (instance_ == null)
        {
            instance_ = new PKLevelColorManager();
            instance_.Init();
        }
        return instance_;
    }

    private void Init()
    {
        MiniJson.JsonValue json = HTUtility.LoadJsonConfig(CONFIG_PATH);
        MiniJson.JsonValue array = json.Get("root");

        for (int i = 0; i < array.GetLength(); i++)
        {
            PKLevelColorConfig config = new PKLevelColorConfig();
            config.Load(array.Get(i));
            dataList_.Add(config);
        }
    }


    public PKLevelColorConfig GetConfigByLevel(int levelNum)
    {
        // Starting from the first entry means a level outside every range falls back to it; an
        // empty list throws here.
        PKLevelColorConfig needConfig = dataList_[0];
        foreach (PKLevelColorConfig config in dataList_)
        {
            int min = config.MinLevel;
            int max = config.MaxLevel;
            // Clamp returns levelNum unchanged only when min ≤ levelNum ≤ max. The loop does not
            // stop early, so with overlapping ranges the last match wins; e.g. ranges 1–10 and
            // 10–20 give level 10 the second.
            if (Mathf.Clamp(levelNum, min, max) == levelNum)
            {
                needConfig = config;
            }
        }
        return needConfig;
    }


}
