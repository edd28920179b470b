/*
 * Scene singleton that loads the mole configuration JSON on first demand and serves per-level
 * settings, the combo list and the range settings. Each getter calls InitMoleLevelConfig when its
 * own cache is empty. One load fills all three caches.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class MoleManager : MonoBehaviour
{

    const string MOLE_CONFIG_PATH = "GameConfigMoleConfig";

    private static MoleManager instance_ = null;

    Dictionary<int,MoleLevelConfig> moleLevelData_ = new Dictionary<int,MoleLevelConfig>();
    List<ComboConfig> moleComboData_ = new List<ComboConfig>();
    private MoleRangeConfig rangeConfig_;

    void Awake()
    {
        instance_ = this;
    }

    public static MoleManager GetInstance()
    {
        return instance_;
    }

    private void InitMoleLevelConfig()
    {
        // Expects the loaded JSON to hold a "root" array of level objects, a "combo" array and a
        // "range" object.
        JsonValue json = HTUtility.LoadJsonConfig(MOLE_CONFIG_PATH);
        JsonValue jsonArray = json.Get("root");

        for (int i = 0; i < jsonArray.GetLength(); i++)
        {
            MoleLevelConfig conf= new MoleLevelConfig();
            conf.Load(jsonArray.Get(i));
            // A repeated level id overwrites the earlier entry.
            moleLevelData_[conf.Level] = conf;    
        }

        JsonValue jsonComboArray = json.Get("combo");
        for (int i = 0; i < jsonComboArray.GetLength(); i++)
        {
            ComboConfig conf = new ComboConfig();
            conf.Load(jsonComboArray.Get(i));
            moleComboData_.Add(conf);
        }

        rangeConfig_ = new MoleRangeConfig();
        rangeConfig_.Load(json.Get("range"));
    }

    public List<ComboConfig> GetMoleComboList()
    {
        if (moleComboData_.Count <= 0)
        {
            InitMoleLevelConfig();
        }

        return moleComboData_;
    }


    public MoleRangeConfig GetMoleRangeConfig()
    {
        if (rangeConfig_ == null)
        {
            InitMoleLevelConfig();
        }

        return rangeConfig_;
    }

    public MoleLevelConfig GetMoleLevelConfig(int level)
    {
       if(moleLevelData_.Count <= 0)
       {
           InitMoleLevelConfig();
       }
       MoleLevelConfig conf  = null;
       if(moleLevelData_.TryGetValue(level,out conf))
       {
           return conf;
       }

       // An unknown level is logged and yields null, so callers must check the result.
       Debug.Log("GetMoleLevelConfig Error : " + level + "level Config not found!");
       
       return null;
    }
}
