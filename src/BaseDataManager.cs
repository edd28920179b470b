/*
 * Keeps a record of which question configs have been handed out for each level and chapter. It
 * saves that record to a per-player JSON file and uses it to serve questions: a level that has
 * been played before gets back the same configs, and a new pick avoids configs already used.
 * Subclasses fill the per-instance config table through InitDataConfig, which runs lazily whenever
 * the table is empty. The level, chapter and used-id collections are static, so every subclass
 * instance reads and writes the same record. AddLevelDataMap updates all three and saves the whole
 * file on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseDataManager : MonoBehaviour {

    /// <summary>
    /// File name prefix; the player's GpId is appended to it, so each player has a separate record
    /// file.
    /// </summary>
    private const string LEVEL_DATA_PATH = "leveldataLog_";

    /// <summary>
    /// Joins ids into keys: a level key is "chapter_story_index" and a chapter key is "chapter_"
    /// with a trailing separator, e.g. chapter 3, story 7, index 2 gives "3_7_2" and "3_".
    /// </summary>
    private const char LEVEL_ID_DIVISION = '_';

    /// <summary>
    /// Config table keyed by config Id; it starts empty and is filled by the subclass's
    /// InitDataConfig on first use.
    /// </summary>
    protected Dictionary<string,BaseConfig> dataConfigs_ = new Dictionary<string,BaseConfig>();

    /// <summary>
    /// Chapter key to every config id recorded in that chapter, in the order added; duplicates are
    /// kept.
    /// </summary>
    private static Dictionary<string,List<string> > chapterDataMap_ = new Dictionary<string,List<string> >();

    private static Dictionary<string,List<string> > levelDataMap_ = new Dictionary<string,List<string> >();

    /// <summary>
    /// Flat list of every config id recorded for a level; GetExcludeRandomConfig skips these ids.
    /// </summary>
    private static List<string> pastlevelIdList_=new List<string>();

    private static BaseDataManager instance_ = null;

    /// <summary>
    /// Instance() returns null until Awake has run.
    /// </summary>
    void Awake(){
        instance_ = this;
    }

    public static BaseDataManager Instance() {
        return instance_;
    }

    public void InitData(){
        LoadLevelData();
    }

    /// <summary>
    /// Writes the level and chapter maps into one JSON object; their keys cannot clash because only
    /// chapter keys end with the separator.
    /// </summary>
    public void SaveLevelData(){
        MiniJson.JsonValue json=MiniJson.JsonValue.Object();

        // When no level entries exist, nothing is written, even if the chapter map has entries.
        if (0 >= levelDataMap_.Count) {
            return;
        }

        foreach(KeyValuePair<string,List<string> > pair in levelDataMap_){
            MiniJson.JsonValue jsonGroup = MiniJson.JsonValue.Array();

            foreach(string item in pair.Value){
                jsonGroup.Add(item);
            }

            json.Add(pair.Key,jsonGroup);
        }

        foreach(KeyValuePair<string,List<string> > pair in chapterDataMap_){
            MiniJson.JsonValue jsonGroup = MiniJson.JsonValue.Array();

            foreach(string item in pair.Value){
                jsonGroup.Add(item);
            }

            json.Add(pair.Key,jsonGroup);
        }

        HTUtility.WriteJsonToFile(json,LEVEL_DATA_PATH+PlayerInfo.GetInstance().GpId);
    }

    public void LoadLevelData(){
       MiniJson.JsonValue json=HTUtility.ReadJsonFromFile(LEVEL_DATA_PATH+PlayerInfo.GetInstance().GpId);

        // Clearing first makes a reload replace the in-memory record rather than merge into it.
        levelDataMap_.Clear();
        chapterDataMap_.Clear();
        pastlevelIdList_.Clear();

        // With no saved file, an empty object is handed to LevelDataLogManager and the maps stay
        // empty.
        if(json==null){
            LevelDataLogManager.Instance().WriteJsonToFile(MiniJson.JsonValue.Object());
            return;
        }

        foreach(string key in json.GetKeys()) {
            // "3_" splits into ["3", ""], so an empty second part marks a chapter key; "3_7_2"
            // splits into ["3", "7", "2"] and goes to the level map.
            string[] levelId=key.Split(LEVEL_ID_DIVISION);

            if(levelId[1]==string.Empty){
                MiniJson.JsonValue jsobj=json.Get(key);
                List<string> list=new List<string>();

                for(int i=0;i<jsobj.GetLength();i++){
                    list.Add(jsobj.Get(i).GetString());
                }

                chapterDataMap_.Add(key,list);
            }else{
                MiniJson.JsonValue jsobj=json.Get(key);
                List<string> list=new List<string>();

                for(int i=0;i<jsobj.GetLength();i++){
                    list.Add(jsobj.Get(i).GetString());
                    // Only level entries feed the used-id list, because each chapter entry repeats
                    // an id that was also added under a level.
                    pastlevelIdList_.Add(jsobj.Get(i).GetString());
                }

                levelDataMap_.Add(key,list);
            }
        }
    }

    public void AddLevelDataMap(string dataStr,int chapterId,int storyId,int secondStoryId){
        // A chapterId of -5 makes all three ids come from LevelManager's current chapter and
        // story; otherwise the passed ids are used.
        int curChapterId = chapterId == -5 ? LevelManager.GetInstance().CurChapterConfig.Id : chapterId;
        int curStoryId= chapterId == -5 ? LevelManager.GetInstance().CurStoryConfig.Id : storyId;
        int curSecondStoryId= chapterId == -5 ? LevelManager.GetInstance().CurStoryConfig.Index : secondStoryId;

        string chapterIdStr=curChapterId.ToString()+LEVEL_ID_DIVISION;
        string levelIdStr=chapterIdStr+curStoryId.ToString()+LEVEL_ID_DIVISION+curSecondStoryId.ToString();
        List<string> list;

        if (false == levelDataMap_.ContainsKey(levelIdStr)) {
            list = new List<string>();
            list.Add(dataStr);
            levelDataMap_.Add(levelIdStr, list);
        } else {
            list = levelDataMap_[levelIdStr];
            list.Add(dataStr);
        }

        // Marking the id as used keeps later non-challenge picks from choosing it again.
        pastlevelIdList_.Add(dataStr);

        LevelDataLogManager.Instance().AddDataToFile(levelIdStr,list);

        if (false == chapterDataMap_.ContainsKey(chapterIdStr)) {
            list = new List<string>();
            list.Add(dataStr);
            chapterDataMap_.Add(chapterIdStr, list);
        } else {
            list=chapterDataMap_[chapterIdStr];
            list.Add(dataStr);
        }

        LevelDataLogManager.Instance().AddDataToFile(chapterIdStr,list);

        // The whole file is rewritten on every call.
        SaveLevelData();
    }

    /// <summary>
    /// Picks uniformly among configs of exactly this difficulty; returns null when none match.
    /// </summary>
    public BaseConfig GetRandomConfig(int difficulty){
        BaseConfig config = null;
        List<BaseConfig> difficultyList = new List<BaseConfig>();
        int index;
        foreach (BaseConfig item in dataConfigs_.Values){
            if (item.Difficulty == difficulty){
                difficultyList.Add(item);
            }
        }

        if (0 < difficultyList.Count){
            index = Random.Range(0, difficultyList.Count);
            config = difficultyList[index];
        }
        return config;
    }

    public BaseConfig GetExcludeRandomConfig(int difficulty){
        BaseConfig config = null;
        List<BaseConfig> difficultyList = new List<BaseConfig>();
        int index;
        foreach (BaseConfig item in dataConfigs_.Values){
            // Also skips ids already recorded; when every match is used, the list is empty, the
            // message is logged, and null is returned.
            if (item.Difficulty == difficulty && !pastlevelIdList_.Contains(item.Id)){
                difficultyList.Add(item);
            }
        }
        
        if (0 < difficultyList.Count){
            index = Random.Range(0, difficultyList.Count);
            config = difficultyList[index];
        }else{
            Debug.Log(difficulty+"~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~题库资源不足，请更新题库！");
        }
        return config;
    }

    public BaseConfig GetBaseConfig(int difficulty,bool challengeMode){
        BaseConfig config = null;

        // Loads the table on first use; challenge mode allows repeats, while other modes exclude
        // used ids.
        if (0 >= dataConfigs_.Count){
            InitDataConfig();
        }

        if (challengeMode){
            config = GetRandomConfig(difficulty);
        }else{
            config = GetExcludeRandomConfig(difficulty);
        }

        return config;
    }

    public BaseConfig GetDataConfig(int difficulty,bool challengeMode){
        // Returns the first element; for a replayed level, this is the first recorded config.
        return GetDataConfig(difficulty, challengeMode, 1)[0];
    }

    public BaseConfig[] GetDataConfig(int difficulty, bool challengeMode, int num,int chapterId=-5,int storyId=-5,int secondStoryId=-5,string type=null){
        BaseConfig[] configs = null;
        string levelId= null;

        if(challengeMode==false){
            // A level key is built only outside challenge mode, from the current level when
            // chapterId is -5.
            levelId= chapterId == -5 ? LevelManager.GetInstance().CurChapterConfig.Id+LEVEL_ID_DIVISION.ToString() + LevelManager.GetInstance().CurStoryConfig.Id + LEVEL_ID_DIVISION + LevelManager.GetInstance().CurStoryConfig.Index : chapterId+LEVEL_ID_DIVISION.ToString() + storyId + LEVEL_ID_DIVISION + secondStoryId;
        }

        if (0 >= dataConfigs_.Count){
            InitDataConfig();
        }

        // Because the && checks challengeMode first, the null levelId in challenge mode is never
        // looked up. A replayed level returns its recorded configs, so the array length is the
        // recorded count, not num.
        if (false==challengeMode&&levelDataMap_.ContainsKey(levelId)){
            List<string> list=levelDataMap_[levelId];
            configs = new BaseConfig[list.Count];

            for (int i = 0; i < list.Count; i++){
                configs[i] = dataConfigs_[list[i]];
            }
        }else{
            configs = new BaseConfig[num];

            for (int i = 0; i < num; i++){
                BaseConfig config;
                int indexOf;

                do{
                    // If no unused config is left, this falls back to any config of the
                    // difficulty, so a repeat is possible.
                    config=GetBaseConfig(difficulty,challengeMode) ?? GetRandomConfig(difficulty);
                    indexOf=System.Array.IndexOf(configs,config);
                }while(indexOf!=-1&&i<System.Linq.Enumerable.Count(dataConfigs_.Values,c=>c.Difficulty==difficulty));

                configs[i] = config;
                string guessType = type == null ? LevelManager.GetInstance().CurStoryConfig.Type.ToString() : type;

                // Only picks for ImageGuess levels are recorded and saved.
                if(guessType==GameType.ImageGuess.ToString()){
                    AddLevelDataMap(config.Id, chapterId, storyId, secondStoryId);
                }
            }
        }

        return configs;
    }

    /// <summary>
    /// 出题模式
    /// </summary>
    public BaseConfig[] GetTheChapterGuessDataConfigs(int chapterInt,int num){
        string chapterIdStr=chapterInt+LEVEL_ID_DIVISION.ToString();
        List<string> list;
        BaseConfig[] configs = new BaseConfig[num];

        // Copies the chapter's list so the removals below leave the stored record untouched. The
        // chapter key must exist, and the list needs at least num entries.
        list=new List<string>(chapterDataMap_[chapterIdStr].ToArray());

        for (int i = 0; i < num; i++){
            int idDataIndex = Random.Range(0,list.Count);
            string idData=list[idDataIndex];
            // Removing each drawn entry means the same list position is never drawn twice,
            // although a duplicated id can still repeat.
            list.RemoveAt(idDataIndex);

            if (0 >= dataConfigs_.Count){
                InitDataConfig();
            }

            // An id missing from the table leaves a null slot in the result.
            if (dataConfigs_.ContainsKey(idData)){
                configs[i] = dataConfigs_[idData];
            }
        }

        return configs;
    }

    /// <summary>
    /// 往levelDataMap添加关卡全部数据
    /// </summary>
    protected void TextFullExamData(){
        // Records one config for each ImageGuess story in the current chapter that has no recorded
        // level yet.
        List<StoryConfig> storyConfigList=LevelManager.GetInstance().CurChapterConfig.GetStorys();
        foreach (StoryConfig item in storyConfigList){
            GameType gameType= item.Type;
            if(gameType==GameType.ImageGuess){
                string levelIdStr= item.CharpterId + LEVEL_ID_DIVISION.ToString() + item.Id + LEVEL_ID_DIVISION + item.Index;

                if (false==levelDataMap_.ContainsKey(levelIdStr)){
                    // Passing explicit ids and the type makes GetDataConfig record the pick under
                    // this story rather than the current one.
                    GetDataConfig(item.Difficulty,false, 1, item.CharpterId,item.Id, item.Index,gameType.ToString());
                }
            }
        }
    }

    /// <summary>
    /// 打乱数组顺序
    /// </summary>
    public void UpsetArray(string[] arr){
        int len=arr.Length;

        // Shuffles in place by swapping the first element with a random position 200 times.
        for (int i = 0; i < 200; i++){
            int random=Random.Range(0,len);
            string str=arr[0];
            arr[0]=arr[random];
            arr[random]=str;
        }
    }

    /// <summary>
    /// Base hook; without an override, the table stays empty and every pick returns null.
    /// </summary>
    protected virtual void InitDataConfig(){
    }
}
