/*
 * A lazily created singleton that loads quiz questions, keyed by id, together with a list of combo
 * settings from a single JSON config.
 */
using UnityEngine;
using MiniJson;
using System.Collections.Generic;

public class QuizDataManager : BaseDataManager {

    private const string QUIZ_PATH = "QuizLevelData";

    private static QuizDataManager instance_ = null;

    private List<ComboConfig> comboData_ = new List<ComboConfig>();

    private QuizDataManager()
    {

    }

    public static QuizDataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new QuizDataManager();
        }

        return instance_;
    }

    /// <summary>
    /// Questions are keyed by Id, so a repeated id replaces the earlier question. Combos are
    /// appended in file order.
    /// </summary>
    protected override void InitDataConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(QUIZ_PATH);
        JsonValue root = json.Get("root");
        for (int i = 0; i < root.GetLength(); ++i)
        {
            QuizDataConfig config = new QuizDataConfig();
            config.Init(root.Get(i));
            dataConfigs_[config.Id] = config;
        }


        JsonValue combo = json.Get("combo");
        for (int i = 0; i < combo.GetLength(); ++i)
        {
            ComboConfig con = new ComboConfig();
            con.Load(combo.Get(i));
            comboData_.Add(con);
        }
    }

    /// <summary>
    /// Loads the config on first use. Whether it loads depends on the question table being empty,
    /// not on the combo list.
    /// </summary>
    public List<ComboConfig> GetComboList()
    {
        if (dataConfigs_.Count <= 0)
        {
            InitDataConfig();
        }
        return comboData_;
    }
}
