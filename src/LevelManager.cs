/*
 * Loads chapter configs from the "normalLevels" JSON at start-up, sets platform flags, replaces
 * the default background with the main panel, and afterwards acts as the scene-wide access point
 * for story progress and game launching. GetInstance exposes the one component registered in
 * Awake. Story lookups resolve the player's saved chapter, level and second index from PlayerInfo
 * through the chapter dictionary. PlayGame records the current story and builds the mini-game
 * panel for its mode and type. PassStoryAndGetNext moves saved progress forward and raises a
 * one-shot new-record flag, which CreateChapterPanelWithAni hands to the chapter panel and then
 * resets.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and returned as is by GetInstance, so it stays null until this component has
    /// woken.
    /// </summary>
    private static LevelManager instance_ = null;

    //limit
    private PlatformSpecificContr psContr_ = null;

    //normal
    private Dictionary<int, ChapterConfig> normalModeConfigs_ = new Dictionary<int, ChapterConfig>();

    private static string NORMAL_LEVEL_PATH = "normalLevels";
    public static LevelManager GetInstance()
    {
        return instance_;
    }

    void Awake()
    {
        // A second component still replaces the stored instance after the error is logged, so the
        // most recently woken one wins.
        if (instance_)
        {
            Debug.LogError("Constructor twice!!!");
        }

        instance_ = this;
    }

    // Use this for initialization
    void Start()
    {
        // Chapter configs are filled before base data is initialised and before the SetShareState
        // chain that ends in MainPanel.Create.
        Load();

        BaseDataManager.Instance().InitData();
        SetShareState();
    }

    private void SetShareState()
    {
        // The OS and version code are fixed values here, and the method then continues straight
        // into SetShareOff and Init.
        psContr_ = PlatformSpecificContr.Instance();

        Debug.Log("~~~~~~~~~~~~~~~~~~LevelManager~~~~~~~~~~~~~~~~~[is android]");
        psContr_.OS = "android";
        psContr_.AdShowOff = true;
        psContr_.VersionCode = 20000;

        SetShareOff();
    }
    private void SetIOSVersionCode()
    {
        Debug.Log("!UNITY_EDITOR");

        SetShareOff();
    }

    private void SetShareOff()
    {
        Debug.Log("[LevelManager] SetShareOff");
        //在这里可以设置审核开关了
        bool isShXsjt = true;

        // With the local flag at true this assigns false, replacing the true written in
        // SetShareState.
        psContr_.AdShowOff = !isShXsjt;

        Init();
    }

    private void Init()
    {
        Debug.Log("[LevelManager] Init");

        // The object tagged DefaultBG is destroyed before the main panel is created, so the two
        // are not shown at once.
        GameObject background = GameObject.FindWithTag("DefaultBG");
        GameObject.Destroy(background);

        MainPanel.Create();
    }

    private bool HasNetworkConnectivity()
    {
        return false;
    }

    private void Load()
    {
        Debug.Log("[LevelManager] Load ------------------------------------");

        // Clearing first means a repeated Load drops chapters that are no longer in the JSON.
        normalModeConfigs_.Clear();
        JsonValue root = HTUtility.LoadJsonConfig(NORMAL_LEVEL_PATH).Get("root");
        for (int i = 0; i < root.GetLength(); ++i)
        {
            ChapterConfig config = new ChapterConfig();
            config.Init(root.Get(i));

            // Entries are keyed by their own Id, so a later entry with a repeated Id replaces the
            // earlier one.
            normalModeConfigs_[config.Id] = config;
        }
    }

    public Dictionary<int, ChapterConfig> NormalModeConfigs
    {
        get
        {
            return normalModeConfigs_;
        }
    }

    /// <summary>
    /// Returns null for an id that was not loaded, rather than throwing as the dictionary indexer
    /// would.
    /// </summary>
    public ChapterConfig GetCharpterConfig(int id)
    {
        if (normalModeConfigs_.ContainsKey(id))
        {
            return normalModeConfigs_[id];
        }

        return null;
    }

    public StoryConfig GetNextStoryConfig(StoryConfig curConfig = null)
    {
        // With no argument this falls back to the story set by PlayGame, so PlayGame must have run
        // before that form is used.
        StoryConfig config = curConfig == null ? curStoryConfig_ : curConfig;

        return config.GetNextStory();
    }

    public StoryConfig GetHotStoryConfig()
    {
        StoryConfig playerLevelConfig = GetPlayerStoryConfig();

        StoryConfig nextConfig = playerLevelConfig.GetNextStory();

        // When the player's story has no successor, the player's own story is returned, so the
        // result is never the null from GetNextStory.
        nextConfig = nextConfig == null ? playerLevelConfig : nextConfig;

        return nextConfig;
    }

    public StoryConfig GetPlayerStoryConfig()
    {
        StoryConfig config = GetEasyStory(PlayerInfo.GetInstance().CurChapterId,
                                          PlayerInfo.GetInstance().CurLevelIndex,
                                          PlayerInfo.GetInstance().CurLevelSecondIndex);

        // If the saved indices match no story, a new config built with arguments 1, -1, -1 is
        // returned instead, so callers never get null here.
        config = config != null ? config : new StoryConfig(1,-1,-1);

        return config;
    }


    public StoryConfig GetEasyStory(int chapterId, int storyId, int index)
    {
        // chapterId must be a key loaded by Load, because the returned chapter config is used
        // without a null check.
        ChapterConfig chapterConfig = GetCharpterConfig(chapterId);

        return chapterConfig.GetStoryByLevelNSecondLevel(storyId, index);
    }


    public StoryConfig PassStoryAndGetNext(StoryConfig curConfig = null)
    {
        StoryConfig passedConfig = curConfig == null ? curStoryConfig_ : curConfig;

        StoryConfig curLevelConfig = GetPlayerStoryConfig();

        // Stays -1 only if no player config exists, which sends control into the progress-saving
        // branch.
        int cmpResult = -1;
        if (curLevelConfig != null)
        {
            cmpResult = curLevelConfig.SecondCompare(passedConfig);
        }

        // A negative SecondCompare result moves saved progress to the passed story and returns its
        // successor, while any other result returns the successor without touching saved progress.
        if (cmpResult < 0)
        {
            // The new-record flag is only ever set here and is cleared by
            // CreateChapterPanelWithAni or through the IsNewRecord setter.
            if(passedConfig.IsEndSecondStory(-5) &&
               !passedConfig.IsOverEnd(passedConfig.Id + 1))
            {
                bNewRecord_ = true;
            }

            // The next story is looked up first, then the player's chapter, level and second index
            // are copied from the passed story and saved.
            StoryConfig nextConfig = GetNextStoryConfig(passedConfig);
            PlayerInfo.GetInstance().CurChapterId = passedConfig.CharpterId;
            PlayerInfo.GetInstance().CurLevelIndex = passedConfig.Id;
            PlayerInfo.GetInstance().CurLevelSecondIndex = passedConfig.Index;
            PlayerInfo.GetInstance().Save();

            return nextConfig;
        }

        return passedConfig.GetNextStory();

    }

    private bool bNewRecord_ = false;
    public bool IsNewRecord
    {
        get
        {
            return bNewRecord_;
        }
        set
        {
            bNewRecord_ = value;
        }
    }
    

    private StoryConfig focusStory_ = null;
    public StoryConfig FocusStory
    {
        get
        {
            return focusStory_;
        }
        set
        {
            focusStory_ = value;
        }
    }

    /// <summary>
    /// FocusStory holds the given story only while ChapterPanel.Create runs and is null again
    /// afterwards. The new-record flag is copied onto the panel and reset, so the pass animation
    /// plays for one panel only.
    /// </summary>
    public void CreateChapterPanelWithAni(StoryConfig focusStory)
    {
        FocusStory = focusStory;

        ChapterPanel panel = ChapterPanel.Create(false);
        panel.IsPlayPassAni = IsNewRecord;
        IsNewRecord = false;

        FocusStory = null;
    }

    private UIComponent curGamePanel_ = null;
    public UIComponent CurGamePanel
    {
        get
        {
            return curGamePanel_;
        }
    }

    public ChapterConfig CurChapterConfig
    {
        get
        {
            // Reads through curStoryConfig_, which is null until PlayGame or a Play*Mode method
            // has stored a story.
            return curStoryConfig_.ChapterConfig;
        }
    }

    private StoryConfig curStoryConfig_ = null;
    public StoryConfig CurStoryConfig
    {
        get
        {
            return curStoryConfig_;
        }
    }

    public UIComponent PlayGame(StoryConfig storyConfig)
    {
        UIComponent panel = null;
        // The story is stored before dispatch, so the panel being created can already read it
        // through CurStoryConfig.
        curStoryConfig_ = storyConfig;

        // NET mode and any unmatched mode leave panel null, which is then stored as the current
        // panel, while the "game" music still starts.
        switch (storyConfig.Mode)
        {
            case ModeType.EASY:
                panel = PlayNormalModeGame(storyConfig);
                break;
            case ModeType.HARD:
                panel = PlayChallengeMode(storyConfig);
                break;
            case ModeType.NET:
                panel = PlayPKMode(storyConfig);
                break;
            default:
                break;
        }

        curGamePanel_ = panel;

        AudioManager.GetInstance().PlayMusic("game");

        return panel;
    }

    public UIComponent PlayPKMode(StoryConfig storyConfig)
    {
        UIComponent panel = null;

        return panel;
    }

    public UIComponent PlayChallengeMode(StoryConfig storyConfig)
    {
        UIComponent panel = null;

        curStoryConfig_ = storyConfig;

        // Challenge mode always builds its panels with difficulty 100 in HARD mode, and its types
        // are Quiz, Link, FlyBird, Mole and Ballute. Exam and ImageGuess fall to the default case
        // and give null.
        switch (curStoryConfig_.Type)
        {
            case GameType.Quiz:
                QuizPanel quizPanel = QuizPanel.Create();
                panel = quizPanel.GetComponent<UIComponent>();
                break;
            case GameType.Link:
                LinkPanel linkPanel = LinkPanel.Create(100,ModeType.HARD);
                panel = linkPanel.GetComponent<UIComponent>();
                break;
            case GameType.FlyBird:
                FlyBirdPanel flyBirdPanel = FlyBirdPanel.Create(100, ModeType.HARD);
                panel = flyBirdPanel.GetComponent<UIComponent>();
                break;
        	case GameType.Mole:
				MolePanel molePanel = MolePanel.Create(100, ModeType.HARD);
				panel = molePanel.GetComponent<UIComponent>();
				break;
        	case GameType.Ballute:
				BallutePanel balPanel = BallutePanel.Create(100, ModeType.HARD);
				panel = balPanel.GetComponent<UIComponent>();
				break;
            default:
                panel = null;
                break;
        }

        curGamePanel_ = panel;

        return panel;
    }

    public UIComponent PlayNormalModeGame(StoryConfig storyConfig)
    {
        UIComponent panel = null;

        curStoryConfig_ = storyConfig;

        // Normal mode passes the story's own Difficulty with EASY mode, and it also handles Exam
        // and ImageGuess.
        switch (storyConfig.Type)
        {
            case GameType.Exam:
                ExamPanel examPanel = ExamPanel.Create();
                panel = examPanel.GetComponent<UIComponent>();
                break;
            case GameType.ImageGuess:
                GuessPanel guessFlashPanel = GuessPanel.Create();
                panel = guessFlashPanel.GetComponent<UIComponent>();
                break;
            case GameType.Quiz:
                QuizPanel quizPanel = QuizPanel.Create();
                panel = quizPanel.GetComponent<UIComponent>();
                break;
            case GameType.Link:
                LinkPanel linkPanel = LinkPanel.Create(storyConfig.Difficulty,ModeType.EASY);
                panel = linkPanel.GetComponent<UIComponent>();
                break;
            case GameType.FlyBird:
                FlyBirdPanel flyBirdPanel = FlyBirdPanel.Create(storyConfig.Difficulty, ModeType.EASY);
                panel = flyBirdPanel.GetComponent<UIComponent>();
                break;
            case GameType.Mole:
                MolePanel molePanel = MolePanel.Create(storyConfig.Difficulty, ModeType.EASY);
                panel = molePanel.GetComponent<UIComponent>();
                break;
            case GameType.Ballute:
                BallutePanel balPanel = BallutePanel.Create(storyConfig.Difficulty, ModeType.EASY);
                panel = balPanel.GetComponent<UIComponent>();
                break;
            default:
                panel = null;
                break;
        }

        curGamePanel_ = panel;

        return panel;
    }


}
