/*
 * Holds the settings for one balloon level, filled from a JSON object. The object carries an id, a
 * physics block for rising power and timing, an "other" block for phrase counts, time and scores,
 * and a buff block with Frozen and Crazy entries. Both buff configs are created with the level, so
 * their getters always return an object, blank until Load runs. Every level property has a setter,
 * so callers can change values after loading.
 */
using UnityEngine;

public class BalluteLevelConfig {
    int level_;
    int challenge_;
    int difficulty_;

    float uppower_;
    float uppowerMax_;
    float alterFactor_;
    float acceleration_;
    float amp_;
    int intervalTime_;

    int phraseCountInScene_;
    int phraseAppearCount_;
    int totalPhraseCountInLevel_;
    int gameTimeLength_;
    string cellScore_;
    int comboScore_;
    int needScore_;
    /// <summary>
    /// Both are created with the level, so GetBuffFrozen and GetBuffCrazy always return an object.
    /// </summary>
    BuffConfig frozenBuff_ = new BuffConfig();
    BuffConfig crazyBuff_ = new BuffConfig();

    #region 读取配置
    /// <summary>
    /// Load expects the object to hold id, physics, other and buff. The id becomes Level, which
    /// BalluteManager uses as the dictionary key.
    /// </summary>
    public void Load(MiniJson.JsonValue json)
    {
        level_ = json.Get("id").GetInt();
        MiniJson.JsonValue physics = json.Get("physics");
        // The physics block holds the launch and motion values: uppower, uppowerMax, alterFactor,
        // acceleration, amp and intervalTime.
        uppower_ = physics.Get("uppower").GetFloat();
        uppowerMax_ = physics.Get("uppowerMax").GetFloat();
        alterFactor_ = physics.Get("alterFactor").GetFloat();
        acceleration_ = physics.Get("acceleration").GetFloat();
        amp_ = physics.Get("amp").GetFloat();
        intervalTime_ = physics.Get("intervalTime").GetInt();

        MiniJson.JsonValue other = json.Get("other");
        // The "other" block holds challenge and difficulty, phrase counts, game length and score
        // values.
        challenge_ = other.Get("challenge").GetInt();
        difficulty_ = other.Get("difficulty").GetInt();
        phraseCountInScene_ = other.Get("phraseCountInScene").GetInt();
        phraseAppearCount_ = other.Get("phraseAppearCount").GetInt();
        totalPhraseCountInLevel_ = other.Get("totalPhraseCountInLevel").GetInt();
        gameTimeLength_ = other.Get("gameTimeLength").GetInt();
        // cellScore is read as a string and exposed unparsed through GetCellScore; comboScore and
        // needScore are read as integers.
        cellScore_ = other.Get("cellScore").GetString();
        comboScore_ = other.Get("comboScore").GetInt();
        needScore_ = other.Get("needScore").GetInt();

        MiniJson.JsonValue buff = json.Get("buff");
        // Each buff entry is loaded into the config object created with the level.
        frozenBuff_.Load(buff.Get("Frozen"));
        crazyBuff_.Load(buff.Get("Crazy"));
    }

    /// <summary>
    /// Holds one buff's name, duration, speed and emission factors and score coefficient. Its
    /// fields can be set only through Load and are exposed read-only.
    /// </summary>
    public class BuffConfig
    {
        string name_;
        float time_;
        float speedFactor_;
        float emissFactor_;
        float coefficientK_;

        public void Load(MiniJson.JsonValue json)
        {
            name_ = json.Get("name").GetString();
            time_ = json.Get("time").GetFloat();
            speedFactor_ = json.Get("speedFactor").GetFloat();
            emissFactor_ = json.Get("emissFactor").GetFloat();
            coefficientK_ = json.Get("coefficientK").GetFloat();
        }

        public string Name { get { return name_; } }
        public float Time { get { return time_; } }
        public float SpeedFactor { get { return speedFactor_; } }

        public float EmissFactor { get { return emissFactor_; } }
        public float CoefficientK { get { return coefficientK_; } }
    }//buff end

    public BuffConfig GetBuffFrozen()
    {
        return frozenBuff_;
    }

    public BuffConfig GetBuffCrazy()
    {
        return crazyBuff_;
    }

    #endregion
    
    public int Level
    {
        get { return level_; }
        set { level_ = value; }
    }

    public int Challenge
    {
        get { return challenge_; }
        set { challenge_ = value; }
    }

    public int Difficulty
    {
        get { return difficulty_; }
        set { difficulty_ = value; }
    }
    
    public float UpPower
    {
        get { return uppower_; }
        set { uppower_ = value; }
    }

    public float UpPowerMax
    {
        get { return uppowerMax_; }
        set { uppowerMax_ = value; }
    }

    public float AlterFactor
    {
        get { return alterFactor_; }
        set { alterFactor_ = value; }
    }

    public float Acceleration
    {
        get { return acceleration_; }
        set { acceleration_ = value; }
    }

    public float Amp
    {
        get { return amp_; }
        set { amp_ = value; }
    }

    public int IntervalTime
    {
        get { return intervalTime_; }
        set { intervalTime_ = value; }
    }

    public int PhraseCountInScene
    {
        get { return phraseCountInScene_; }
        set { phraseCountInScene_ = value; }
    }
    
    public int PhraseAppearCount
    {
        get { return phraseAppearCount_; }
        set { phraseAppearCount_ = value; }
    }

    public int TotalPhraseCountInLevel
    {
        get { return totalPhraseCountInLevel_; }
        set { totalPhraseCountInLevel_ = value; }
    }

    public int GameTimeLength
    {
        get { return gameTimeLength_; }
        set { gameTimeLength_ = value; }
    }

    /// <summary>
    /// The property is named GetCellScore, has only a getter and returns the raw string.
    /// </summary>
    public string GetCellScore
    {
        get { return cellScore_; }
    }

    public int ComboScore
    {
        get { return comboScore_; }
        set { comboScore_ = value; }
    }

    public int NeedScore
    {
        get { return needScore_; }
        set { needScore_ = value; }
    }
}
