/*
 * Supplies BaseDataManager's config table by loading every entry under "root" in GuessLevelData
 * into GuessDataConfig objects keyed by Id.
 */
using UnityEngine;
using MiniJson;

public class GuessDataManager : BaseDataManager{

    private const string GUESS_PATH = "GuessLevelData";

    private GuessDataManager(){
    }

    private static GuessDataManager instance_ = null;

    /// <summary>
    /// Created lazily on first call; this instance field is separate from the base class's.
    /// </summary>
    public static GuessDataManager Instance(){
        if (instance_ == null){
            instance_ = new GuessDataManager();
        }

        return instance_;
    }

    protected override void InitDataConfig(){
        JsonValue json = HTUtility.LoadJsonConfig(GUESS_PATH);
        JsonValue root = json.Get("root");

        for (int i = 0; i < root.GetLength(); i++){
            GuessDataConfig config = new GuessDataConfig();
            config.Init(root.Get(i));
            // A repeated Id overwrites the earlier config.
            dataConfigs_[config.Id] = config;
        }
    }
}
