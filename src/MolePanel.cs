/*
 * Runs one whack-a-mole round: moles rise carrying characters, and the player must hit the one
 * that fills the blank in the current phrase. Start loads the level and phrase queue and wires
 * callbacks into the item controller and combo bar. After an optional talk and the go panel, it
 * loads the first phrase and unpauses. From then on the item controller calls Dispose to fill
 * holes, and reports rises, falls and hits through ItemReadyUp, ItemReadyDown and OnItemClicked,
 * which update score, combo and the word row. IsStop is the shared pause switch, and the result
 * panel shown at the end depends on the mode.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// 打地鼠
/// </summary>
[RequireComponent(typeof(UIComponent))]
public class MolePanel : MonoBehaviour
{
    #region 变量
    public delegate void SecondTaskFuncDelegate();
    /// <summary>
    /// Keyed by seconds of unpaused play (totalTime_); the bool tells Update to drop the entry
    /// after it first fires, otherwise the action runs again on every frame past its time.
    /// </summary>
    Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>> taskDict_ = new Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>>();
    /// <summary>
    /// Create overwrites this before Start reads it in Init.
    /// </summary>
    private int curLevel_ = 1;
    private ModeType curModule_;//当前模式
    public UILabel lbScore;
    public GameObject tweenTimeHelper;
    public MoleWordCtrler wordsCtrler;
    public MoleItemCtrler itemCtrler;
    public ProgressBar bar;
    public GameObject comboObj;
    public UISprite wordBG;
    public MoleHammer hammer;
    public GameObject scoreObj;//加分动画特效
    public GameObject scoreBGObj;
    public GameObject pkUIPanel;
    public UILabel lName;
    public UILabel lScore;
    public UISprite lHeadSpr;
    public UITexture lHeadPic;
    public GameObject lHeadBG;
    public UILabel rName;
    public UILabel rScore;
    public UISprite rHeadSpr;
    public UITexture rHeadPic;
    public GameObject rHeadBG;
    private float countTime_;//记时
    private float totalTime_;
    private float gameTimeLength_;//游戏剩余时间限制
    /// <summary>
    /// Starts true so Update does nothing until ReadyGo's callback clears it; write through IsStop
    /// so the item controller and bar stay in step.
    /// </summary>
    private bool bStop_ = true;//游戏总控开关
    /// <summary>
    /// Set when a mole rises and cleared on any regular hit; while true, Update adds frame time to
    /// countTime_, which CountScore turns into a speed bonus.
    /// </summary>
    private bool isStartCount_ = false;
    private int specialMoleScore_ = 100;
    private int totalScore_;
    private int basicScore_;
    private int passSuccessCount_;//完成题目数
    /// <summary>
    /// Counts regular hits starting from 1; Dispose passes it to rangeConfig_ to choose how many
    /// holes to fill, so that number can change as the round goes on.
    /// </summary>
    private int passPhraseCount_ = 1;//pass的短语数
    private int intervalTime_ = 500;
    private int curScoreWithCombo = 0;
    /// <summary>
    /// Reset to 0 on a wrong hit; maxComboCount_ keeps the peak for the combo bonus in the result
    /// panels.
    /// </summary>
    private int comboCount;//连击数
    private int maxComboCount_;//最大连击数
    private  MoleLevelConfig lvConfig_;
    private  List<ComboConfig> comboConfig_;
    private MoleRangeConfig rangeConfig_;
    /// <summary>
    /// Keyed by phrase Name, so phrases sharing a Name collapse into one entry.
    /// </summary>
    private Dictionary<string, MoleInfo> results_ = new Dictionary<string, MoleInfo>();
    /// <summary>
    /// Phrases still to play; AddPhrase takes from it and IsGameEnd ends the round once it is
    /// empty.
    /// </summary>
    private List<MoleInfo> curList_;
    private MoleInfo curInfo_;
    List<MoleItemInfo> curItemInfoList_ = new List<MoleItemInfo>();
    /// <summary>
    /// Lets the first Dispose use the phrase ReadyGo already loaded instead of loading another.
    /// </summary>
    bool bFirst = true;
    private OpponentInfo opponentInfo_;
    private MatchOpponentInfo matchOpponentInfo_;
    private bool bBell_;
    private MatchHeartbeatManager heartbeat_;
    /// <summary>
    /// Limits the match-mode time purchase in FuncGameTimeZero to one offer per round.
    /// </summary>
    private bool isBuyTime_ = false;
    private int addTime_ = 0;
    private int subTime_ = 0;
    private bool isFeverStatus_ = false;
    /// <summary>
    /// Assigned only in ComboBarInit, so it stays null in EASY mode, where the combo bonus is 0.
    /// </summary>
    private ComboToTimeConfig comboToTimeConfig_;
    #endregion

    private static string GUI_PATH = "Mole/MolePanel";
    private static int UNDEFINE_INT = -1;
    /// <summary>
    /// Hole slots; Dispose draws distinct slot indices from 0 to 8.
    /// </summary>
    private static int MAX_ITEM_NUMS = 9;
    /// <summary>
    /// Fields are written before Start, which Unity runs after Instantiate returns. A null
    /// opponentInfo makes a NET round end on the create panel instead of the challenge panel.
    /// </summary>
    public static MolePanel Create(int level, ModeType mode, OpponentInfo opponentInfo = null)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        MolePanel panel = go.GetComponent<MolePanel>();
        panel.curLevel_ = level;
        panel.curModule_ = mode;
        panel.opponentInfo_ = opponentInfo;
        return panel;
    }
    /// <summary>
    /// Mode is fixed to MATCH; a call with only a level resolves here, because the other overload
    /// needs a mode.
    /// </summary>
    public static MolePanel Create(int level, MatchOpponentInfo matchOpponentInfo = null, bool bBell = false)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        MolePanel panel = go.GetComponent<MolePanel>();
        panel.curLevel_ = level;
        panel.curModule_ = ModeType.MATCH;
        panel.matchOpponentInfo_ = matchOpponentInfo;
        panel.bBell_ = bBell;
        return panel;
    }

    void CreatePKOverPanel()
    {
        // The bonus is computed from the peak combo and final score.
        int comboAdditionalScore = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0;
        if (opponentInfo_ == null)
        {
            PKCreateOverPanel.Create(totalScore_, GameType.Mole, comboAdditionalScore);
        }
        else
        {
            PKChallengeOverPanel.Create(totalScore_, GameType.Mole, opponentInfo_, comboAdditionalScore, maxComboCount_);
        }
    }

    void CreateMatchOverPanel()
    {
        // Every match ending in this class goes through here, so this is the one place the
        // heartbeat is stopped.
        StopHeartbeatComponent();
        // Match results get no combo bonus, unlike the PK and HARD panels.
        int  comboAdditionalScore = 0;
        MatchOverPanel.Create(totalScore_, MatchType.Mole, matchOpponentInfo_, comboAdditionalScore, maxComboCount_, bBell_);
    }

    void StartHeartbeatComponent()
    {
        // Runs only against a known opponent whose rank number is lower than the player's: player
        // rank 12 against rank 5 starts it, but rank 3 against 5 does not. Its callback pauses or
        // resumes the round through IsStop.
        if (curModule_ == ModeType.MATCH && matchOpponentInfo_ != null && PlayerInfo.GetInstance().MatchRank > matchOpponentInfo_.rank)
        {
            heartbeat_ = this.gameObject.AddComponent<MatchHeartbeatManager>();
            heartbeat_.StartHeartbeat(PlayerInfo.GetInstance().GpId,
                PlayerInfo.GetInstance().MatchRank, 
                matchOpponentInfo_.gpId, 
                matchOpponentInfo_.rank, 
                (bool bl)=>{ IsStop = bl; });
        }
    }

    void StopHeartbeatComponent()
    {
        if (heartbeat_ != null)
        {
            heartbeat_.StopHeartbeat();
        }
    }

    void InitPKUI()
    {
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            pkUIPanel.SetActive(true);
            scoreBGObj.SetActive(false);
            // ChgScore now writes to the left PK label in NET and MATCH modes.
            lbScore = lScore;
            InitPKInfo();
        }
    }

    void InitPKInfo()
    {
        lName.text = PlayerInfo.GetInstance().Name;
        lHeadPic.gameObject.SetActive(false);
        lHeadSpr.gameObject.SetActive(true);
        int chapter = PlayerInfo.GetInstance().CurChapterId;
        ExperienceTitleConfig ETConfig = ExperienceTitleManager.Instance().GetConfigForId(chapter);
        lHeadSpr.spriteName = ETConfig.Head;

        if (matchOpponentInfo_ != null)
        {
            rHeadPic.gameObject.SetActive(false);
            rHeadSpr.gameObject.SetActive(true);
            ETConfig = ExperienceTitleManager.Instance().GetConfigForId(matchOpponentInfo_.chapter);
            rHeadSpr.spriteName = ETConfig.Head;
            rName.text = matchOpponentInfo_.nickName;
            rScore.text = "" + matchOpponentInfo_.score;
        }
        else
        {
            // Without match opponent data, the right side shows placeholder text.
            rName.text = "待挑战";
            rScore.text = "???";
        }
    }

    void SetWidgetEnabled()
    {
        if (curModule_ == ModeType.MATCH)
        {
            GameObject gold = GameObject.FindWithTag("CoinBtnWidget");
            GameObject btnBack = GameObject.FindWithTag("BtnGoBackWidget");
            if (gold != null)
            {
                gold.SetActive(false);
            }
            if (btnBack != null)
            {
                btnBack.SetActive(false);
            }
        }
    }

    void Awake()
    {
        // Routes the shared UIComponent's suspend flag into IsStop.
        this.GetComponent<UIComponent>().SuspendFunc = (bool value) =>
        {
            IsStop = value;
        };
    }
    void Start()
    {
        // Init must run before InitEvent, which reads the lvConfig_ that Init loads.
        InitPKUI();
        ComboBarInit();
        Init();
        InitEvent();
        InitModule();
        if (curModule_ == ModeType.MATCH)
        {
            ReadyGo();
        }
        else
        {
            ReadyTalk();
        }
        SetWidgetEnabled();
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            GameObject gold = GameObject.FindWithTag("CoinBtnWidget");
            if (gold != null)
            {
                gold.SetActive(false);
            }
            GameObject btnBack = GameObject.FindWithTag("BtnGoBackWidget");
            if (btnBack != null)
            {
                btnBack.SetActive(false);
            }
        }
        StartHeartbeatComponent();
    }

    /// <summary>
    /// 进入本地副本之前的说话
    /// </summary>
    private void ReadyTalk()
    {
        // Keeps the round paused while the talk plays, records one OnceMole task step, and calls
        // ReadyGo from the talk's callback.
        IsStop = true;
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceMole, 1);
        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceMole,(GameObject go) => {
            ReadyGo();
        });
    }

    void ReadyGo()
    {
        // Play resumes only after the first phrase is loaded in the go panel's callback.
        IsStop = true;
        GoPanel.Create((GameObject go) =>
        {
            AddPhrase();
            IsStop = false;
        });
    }
    bool IsStop
    {
        get
        {
            return bStop_;
        }
        set
        {
            // Pushes the flag into the item controller and the bar timer.
            bStop_ = value;
            itemCtrler.IsStop = value;
            bar.IsStopTime = value;
        }
    }
    bool IsGameEnd()
    {
        // An empty queue stops play and opens the mode's result panel.
        if (curList_.Count == 0)
        {
            IsStop = true;
            if (curModule_ == ModeType.HARD)
            {
                DekaronTranscriptPanel.Create(totalScore_, comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0, GameType.Mole);
            }
            else if (curModule_ == ModeType.MATCH)
            {
                CreateMatchOverPanel();
            }
            else if (curModule_ == ModeType.NET)
            {
                CreatePKOverPanel();
            }
            else
            {
                TranscriptPanel.Create(totalScore_, GameType.Mole);
            }
            return true;
        }
        return false;
    }

    void FuncGameTimeZero()
    {
        // On time-out in match mode, the first time offers a prop panel; accepting resumes play
        // and adds the configured seconds to gameTimeLength_, and declining or a second time-out
        // ends the match. HARD takes the last branch here.
        IsStop = true;
        if (curModule_ == ModeType.MATCH)
        {
            int coin = BuyTimeManager.GetInstance().GetFirstCostCoin(GameType.Mole);

            int time = BuyTimeManager.GetInstance().GetFirstTime(GameType.Mole);
            int modelType = 3;
            int remainTime = 15;
            if (!isBuyTime_)
            {
                isBuyTime_ = true;
                BagType bg = BagType.AddTime;
                BagCell bc = BagManager.GetInstance().GetBagCellByID(bg);
                totalTime_ = gameTimeLength_;
                PropPanel.Create(1, bg, (GameObject gog) =>
                {
                    IsStop = false;
                    gameTimeLength_ += time;
                }, (GameObject gog) =>
                {
                    CreateMatchOverPanel();
                }, modelType, remainTime);
            }
            else
            {
                CreateMatchOverPanel();
            }
        }
        else if (curModule_ == ModeType.NET)
        {
            CreatePKOverPanel();
        }
        else
        {
            TranscriptPanel.Create(totalScore_, GameType.Mole);
        }
    }

    void GameEnd()
    {
        // Ends the round at once, however many phrases are left.
        IsStop = true;
        if (curModule_ == ModeType.HARD)
        {
            DekaronTranscriptPanel.Create(totalScore_, comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0, GameType.Mole);
        }
        else if (curModule_ == ModeType.MATCH)
        {
            CreateMatchOverPanel();
        }
        else if (curModule_ == ModeType.NET)
        {
            CreatePKOverPanel();
        }
        else
        {
            TranscriptPanel.Create(totalScore_, GameType.Mole);
        }
    }

    void InitModule()
    {
        // Only match mode shows the bar and swaps the word background; MakePixelPerfect resizes
        // the widget to the new sprite.
        if (curModule_ == ModeType.MATCH)
        {
            bar.SetEnabled(true);
            wordBG.spriteName = "pp";
            wordBG.MakePixelPerfect();
        }
        else
        {
            bar.SetEnabled(false);
        }
    }

    void InitEvent()
    {
        gameTimeLength_ = lvConfig_.GameTimeLength;
        // After 0.6 seconds of unpaused play, Update calls itemCtrler.Progress(true) once and then
        // drops the entry.
        taskDict_[0.6f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(true,
            () => 
            {
                itemCtrler.Progress(true); 
            }
        );
    }

    void Init()
    {
        lvConfig_ = MoleManager.GetInstance().GetMoleLevelConfig(curLevel_);
        intervalTime_ = lvConfig_.IntervalTime;
        basicScore_ = lvConfig_.CellScore;
        comboConfig_ = MoleManager.GetInstance().GetMoleComboList();
        rangeConfig_ = MoleManager.GetInstance().GetMoleRangeConfig();
        Dictionary<string, FourShortConfig> dict = null;
        if (curModule_ == ModeType.MATCH)
        {
            dict = MatchDataManager.Instance().GetMatchDict();
        }
        else
        {
            dict = DataManager.Instance().GetFourShortDict();
        }
        
        List<MoleInfo> list = new List<MoleInfo>();
        foreach (var item in dict)
        {
            MoleInfo info = new MoleInfo(item.Value);
            // A phrase qualifies if either its Difficulty or its Challenge matches the level.
            if (info.Difficulty == lvConfig_.Difficulty || info.Challenge == lvConfig_.Challenge)
            {
                list.Add(info);
            }
        }
        list.confuseList<MoleInfo>();
        // With a limit of 10 and 30 matches, the first 10 after confuseList are kept, or fewer if
        // some share a Name.
        for (int i = 0; i < Mathf.Min(lvConfig_.TotalPhraseCountInLevel, list.Count); i++)
        {
            results_[list[i].Name] = list[i];
        }
        curList_ = new List<MoleInfo>(results_.Values);
        curList_.confuseList<MoleInfo>();

        itemCtrler.time = intervalTime_;

        // Each task request from the item controller is answered by Dispose.
        itemCtrler.addTaskfunc = (GameObject obj) =>
        {
            return Dispose();
        };

        itemCtrler.clickedFunc = OnItemClicked;
        itemCtrler.readyUpFunc = ItemReadyUp;
        itemCtrler.readyDownFunc = ItemReadyDown;
    }

    void ComboBarInit()
    {
        // In EASY mode there is no combo bar, so basicScore_ keeps the level's CellScore.
        if (curModule_ != ModeType.EASY)
        {
            bar.Init(MoleManager.GetInstance().GetMoleComboList());
            comboToTimeConfig_ = ComboToTimeManager.Instance().GetConfigByModel(GameType.Mole.ToString());
            // Each bar callback replaces basicScore_ with its value cast to int, so 37.9 becomes
            // 37.
            bar.levelUpFunc = (GameObject go, float value) =>
            {
                basicScore_ = (int)value;
            };

            bar.ferverFunc = (GameObject go, float value) =>
            {
                basicScore_ = (int)value;
            };
            bar.downFunc = (GameObject go, float value) =>
            {
                basicScore_ = (int)value;
            };
        }
    }

    public void ItemReadyUp(GameObject go, MoleInfo curInfo)
    {
        AudioManager.GetInstance().PlayClipAtCamera("MoleClip/moleup", null);
        // Reads curInfo_, not the passed info, so the row shows the phrase AddPhrase loaded last.
        wordsCtrler.Init(curInfo_.GetSureWords());
        isStartCount_ = true;
    }
    public void ItemReadyDown(GameObject go, MoleInfo curInfo)
    {
        AudioManager.GetInstance().PlayClipAtCamera("MoleClip/moledown", null);
        // Special moles leave with no effect. An object without a MoleItem closes the word row and
        // ends the round if the blank is still empty; a regular MoleItem takes neither branch.
        if (go.GetComponent<MoleItem>() != null)
        {
            if (go.GetComponent<MoleItem>().IsSpeicalMole)
            {
                return;
            }
        }
        else 
        {
            wordsCtrler.PlayDoorAni();
            if (!wordsCtrler.ItWasAnswer())
            {
                Debug.Log("漏题 游戏结束");
                GameEnd();
            }
        }
    }
    public void OnItemClicked(GameObject obj, MoleInfo curInfo)
    {
        // The score popup appears 50 right and 100 up from the mole.
        MoleItem moleItem = obj.GetComponent<MoleItem>();
        MoleItemInfo info = moleItem.GetItemInfo();
        Vector3 posLocal = obj.transform.localPosition;    
        posLocal.y = posLocal.y + 100;
        posLocal.x = posLocal.x + 50;
        AudioManager.GetInstance().PlayClipAtCamera("MoleClip/hitmole", null);
        AudioManager.GetInstance().PlayClipAtCamera("MoleClip/squeakin", () => {
            AudioManager.GetInstance().PlayClipAtCamera("MoleClip/squeakout", null);
        });
        
        // Special moles give a flat bonus and neither count as an answer nor touch the combo.
        if (moleItem.IsSpeicalMole)
        {
            ChgScore(specialMoleScore_);
            ScoreTextShow.Create(scoreObj.gameObject,specialMoleScore_, true).SetLocalPosition(posLocal);

        }
        else
        {
            // Every regular hit, right or wrong, advances passPhraseCount_ and stops the answer
            // timer.
            passPhraseCount_++;
            isStartCount_ = false;
            if (curInfo.Answer == info.Char)
            {
                #region 游戏状态 
                wordsCtrler.SetWord(curInfo.Answer, true);
                passSuccessCount_++;
                // The combo only grows outside EASY and while not paused.
                if (!IsStop && curModule_ != ModeType.EASY)
                {
                    comboCount++;
                    if (comboCount > maxComboCount_)
                    {
                        maxComboCount_ = comboCount;
                    }
                    bar.UpdateBar(true);
                    string strCombo = string.Format("{0}", comboCount);
                }

                //计算分数
                int score = CountScore(basicScore_);
                ChgScore(score);
                ScoreTextShow.Create(scoreObj.gameObject, score, true).SetLocalPosition(posLocal);
                curScoreWithCombo = 0;
                #endregion
            }
            else
            {
                Debug.Log(info.Char);
                #region  错误状态
                // Outside EASY, a wrong hit takes subTime_ off the limit and moves the bar down;
                // in every mode the combo resets and the round ends.
                if (curModule_ != ModeType.EASY)
                {
                    gameTimeLength_ -= subTime_;
                    bar.UpdateBar(false);
                }
                AudioManager.GetInstance().PlayClipAtCamera("MoleClip/moleerror", null);
                wordsCtrler.SetWord(info.Char, false);
                comboCount = 0;
                Debug.Log("打错一次就游戏结束");
                GameEnd();
                #endregion
            }
        }
    }

    public int GetCurQueScore(int value)
    {
        // Running per-question total, reset to 0 after each correct hit.
        curScoreWithCombo += value;
        return curScoreWithCombo;
    }
    int CountScore(int basicScore = 20)
    {
        int score = 0;
        // Splits the base 20/80 into a fixed part and a speed part that shrinks over 5 seconds.
        // With 20 and 2 seconds taken, 4 + 16 × 3/5 = 13.6, truncated to 13. At 10 seconds, 4 − 16
        // = −12.
        int baseScore = Convert.ToInt32(basicScore * 0.2f);
        int timeScore = Convert.ToInt32(basicScore * 0.8f);
        int timeCost = 5;
        score = (int)(Math.Truncate(baseScore + timeScore * ((timeCost - countTime_) / timeCost)));
        countTime_ = 0;
        return score;
    }

    public void ChgScore(int value)
    {
        totalScore_ += value;

        // Keeps the total from dropping below 0 when CountScore goes negative.
        totalScore_ = Mathf.Max(0, totalScore_);

        lbScore.text = totalScore_.ToString();
    }

    /// <summary>
    /// 随机抽取固定数量的数目
    /// </summary>
    /// <param name="list"></param>
    /// <param name="outCount"></param>
    /// <returns></returns>
    public List<MoleItemInfo> GetRandomsInList(List<MoleItemInfo> list, int outCount)
    {
        // Draws at random and skips repeated Char values; outCount is capped at the list size, and
        // the loop ends only once that many distinct characters are found.
        List<MoleItemInfo> results = new List<MoleItemInfo>();
        outCount = Mathf.Min(list.Count, outCount);
        while (true)
        {
            MoleItemInfo value = list[UnityEngine.Random.Range(0, list.Count)];
            bool isExists = false;
            foreach (var item in results)
            {
                isExists = item.Char == value.Char || isExists;
            }
            if (!isExists)
            {
                results.Add(value);
            }

            if (results.Count == outCount)
            {
                break;
            }

        }
        return results;
    }

    public void AddPhrase()
    {
        if (IsGameEnd())
        {
            return;
        }
        // The new phrase's candidate words are wrapped as MoleItemInfo for Dispose to sample.
        curInfo_ = MyMathf.DequeueList<MoleInfo>(curList_);
        Debug.Log("Test" + curInfo_.Name + curInfo_.ID);
        curItemInfoList_.Clear();
        foreach (var item in curInfo_.GetCandidatesWords())
        {
            MoleItemInfo info = new MoleItemInfo();
            info.Init(item, curInfo_);
            curItemInfoList_.Add(info);
        }
    }


    List<int> GetRandom(int max, int outCount)
    {
        List<int> results = new List<int>();
        // Returns an empty list when more distinct values are asked for than 0..max-1 holds.
        if (outCount > max)
        {
            Debug.Log("Error GetRandom");
            return results;
        }
        while (true)
        {
            // Int Random.Range excludes max, so values run from 0 to max − 1.
            int value = UnityEngine.Random.Range(0, max);
            bool isExists = false;
            foreach (var item in results)
            {
                isExists = item == value || isExists;
            }
            if (!isExists)
            {
                results.Add(value);
            }
            if (results.Count == outCount)
            {
                break;
            }

        }
        return results;
    }

    /// <summary>
    /// 向地鼠中添加字符
    /// </summary>
    bool Dispose()
    {
        // After the first call, the next phrase is loaded first. Then outCount − 1 candidates plus
        // the answer are placed into outCount distinct holes; for example, outCount 3 gives two
        // candidates and the answer in slots such as 7, 1 and 4.
        Debug.Log("passPhraseCount_" + passPhraseCount_);
        int outCount = rangeConfig_.GetRangeValue(passPhraseCount_);
        if (!bFirst)
        {
            AddPhrase();
        }
        // Calls an extension method on the list, not the member method above.
        List<MoleItemInfo> infoList = curItemInfoList_.GetRandomsInList(outCount - 1);
        MoleItemInfo moleAnswerInfo = new MoleItemInfo();
        moleAnswerInfo.Init(curInfo_.Answer, curInfo_);
        infoList.Add(moleAnswerInfo);
        bFirst = false;
        Dictionary<int, MoleItemInfo> results = new Dictionary<int, MoleItemInfo>();
        foreach (var item in GetRandom(MAX_ITEM_NUMS, outCount))
        {
            MoleItemInfo
                info = infoList.GetRandomRemoveInList<MoleItemInfo>();
            results[item] = info;
        }

        itemCtrler.AddTask(curInfo_, results);
        return true;
    }

    /// <summary>
    /// While paused, neither timers nor scheduled tasks advance.
    /// </summary>
    void Update()
    {
        if (IsStop)
        {
            return;
        }
        totalTime_ += Time.deltaTime;
        if (isStartCount_)
        {
            countTime_ += Time.deltaTime;
        }
        foreach (var item in taskDict_)
        {
            float playTime = item.Key;
            bool bRemove = item.Value.Key;
            SecondTaskFuncDelegate func = item.Value.Value;
            if (totalTime_ > playTime && func != null)
            {
                func();
                if (bRemove)
                {
                    taskDict_.Remove(playTime);
                    // Removing from a Dictionary inside foreach would make the next enumerator
                    // step throw, so the loop stops, and tasks after this one wait until the next
                    // frame.
                    break ;
                }
            }
        }
    }
}
