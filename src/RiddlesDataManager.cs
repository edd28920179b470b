/*
 * A lazily created singleton that loads riddle configs and combo settings from the
 * RiddlesLevelData JSON resource. Riddles go into the inherited dataConfigs_ dictionary and combos
 * into this class's own list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RiddlesDataManager : BaseDataManager
{
    private RiddlesDataManager()
    {
    }

    private static RiddlesDataManager instance_ = null;

    public static RiddlesDataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new RiddlesDataManager();
        }
        return instance_;
    }

    private const string RIDDLES_PATH = "RiddlesLevelData";

    protected override void InitDataConfig()
    {
        MiniJson.JsonValue json = HTUtility.LoadJsonConfig(RIDDLES_PATH);
        MiniJson.JsonValue rootJson = json.Get("root");
        for (int i = 0; i < rootJson.GetLength(); i++)
        {
            RiddlesDataConfig level = new RiddlesDataConfig();
            level.Init(rootJson.Get(i));
            // Configs are keyed by Id, so a repeated id keeps the last entry.
            dataConfigs_[level.Id] = level;
        }

        MiniJson.JsonValue comboJson = json.Get("combo");
        for (int i = 0; i < comboJson.GetLength(); i++)
        {
            ComboConfig combo = new ComboConfig();
            combo.Load(comboJson.Get(i));
            // Combo entries are appended in file order.
            comboData_.Add(combo);
        }
    }

    private List<ComboConfig> comboData_ = new List<ComboConfig>();

    public List<ComboConfig> GetComboList()
    {
        // Loads the file on demand when no riddle has been loaded yet, so the combo list is filled
        // even when it is requested before any riddle lookup.
        if (dataConfigs_.Count <= 0)
        {
            InitDataConfig();
        }
        return comboData_;
    }
}
