/*
 * Holds one level's integer settings, read from a single JSON object by Load. MoleManager builds
 * one of these for each entry of the config's level array and keys it by Level.
 */
using UnityEngine;
using MiniJson;

public class MoleLevelConfig
{
    private int level_;
    private int challenge_;
    private int difficulty_;
    private int intervalTime_;
    private int totalPhraseCountInLevel_;
    private int gameTimeLength_;
    private int cellScore_;
    private int comboScore_;

    public MoleLevelConfig()
    {
    
    }

    /// <summary>
    /// Copies eight integer fields from the object. The "id" key becomes Level, the key MoleManager
    /// stores this level under, so two entries with the same id leave only the later one.
    /// </summary>
    public void Load(JsonValue json)
    {
        level_ = json.Get("id").GetInt();
        challenge_ = json.Get("challenge").GetInt();
        difficulty_ = json.Get("difficulty").GetInt();
        intervalTime_ = json.Get("intervalTime").GetInt();
        totalPhraseCountInLevel_ = json.Get("totalPhraseCountInLevel").GetInt();
        gameTimeLength_ = json.Get("gameTimeLength").GetInt();
        cellScore_ = json.Get("cellScore").GetInt();
        comboScore_ = json.Get("comboScore").GetInt();
    }

    /// <summary>
    /// This is the only read-only setting, because its one source is the "id" key in Load.
    /// </summary>
    public int Level
    {
        get { return level_; }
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

    public int IntervalTime
    {
        get { return intervalTime_; }
        set { intervalTime_ = value; }
    }

    public int TotalPhraseCountInLevel
    {
        get { return totalPhraseCountInLevel_; }
        set { totalPhraseCountInLevel_ = value; }
    }

    public int GameTimeLength
    {
        get{ return gameTimeLength_;}
        set{ gameTimeLength_ = value;}
    }

    public int CellScore
    {
        get{return cellScore_;}
        set{cellScore_ = value;}
    }

    public int ComboScore
    {
        get{ return comboScore_;}
        set{ comboScore_ = value;}
    }


}
