/*
 * Loads balloon level and combo settings from the GameConfigBalluteLevel JSON the first time
 * either is asked for, and gives them out through a static instance that Awake sets. Levels are
 * keyed by their id. Combo configs keep file order, which BalluteBar relies on to find the next
 * config.
 */
using UnityEngine;
using System.Collections.Generic;

public class BalluteManager : MonoBehaviour {
    Dictionary<int, BalluteLevelConfig> balluteLevelData_ = new Dictionary<int, BalluteLevelConfig>();
    List<ComboConfig> balluteComboData_ = new List<ComboConfig>();
    const string BALLUTE_LEVEL_CONFIG_PATH = "GameConfigBalluteLevel";

    static BalluteManager instance_ = null;

	// Use this for initialization
    void Awake()
    {
        instance_ = this;
    }

    public static BalluteManager GetInstance()
    {
        return instance_;
    }

    void InitBalluteLevelConfig()
    {
        MiniJson.JsonValue json = HTUtility.LoadJsonConfig(BALLUTE_LEVEL_CONFIG_PATH);
        MiniJson.JsonValue levelList = json.Get("root");
        for (int i = 0; i < levelList.GetLength(); ++i)
        {
            BalluteLevelConfig config = new BalluteLevelConfig();
            config.Load(levelList.Get(i));
            // A later entry with the same id replaces the earlier one.
            balluteLevelData_ [config.Level] = config;
        }

        MiniJson.JsonValue combolist = json.Get("combo");
        for (int i = 0; i < combolist.GetLength(); ++i)
        {
            ComboConfig config = new ComboConfig();
            config.Load(combolist.Get(i));
            balluteComboData_.Add(config);
        }
    }

    public BalluteLevelConfig GetBalluteLevelConfig(int level)
    {
        // An empty store triggers a load. Asking for a level id the file did not define throws
        // KeyNotFoundException.
        if (balluteLevelData_.Count <= 0)
        {
            InitBalluteLevelConfig();
        }
        return balluteLevelData_[level];
    }
    
    public List<ComboConfig> GetBalluteComboList()
    {
        if (balluteComboData_.Count <= 0)
        {
            InitBalluteLevelConfig();
        }
        // Returns the stored list itself, so callers share it.
        return balluteComboData_;
    }
}
