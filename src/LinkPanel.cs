/*
 * Runs one round of the phrase-grid puzzle. A LinkMatrix of cells and a LinkWords grid of
 * candidate characters are wired together, so a tapped character moves into the matrix and a
 * cleared cell sends it back. Create sets the level and mode, and Start then loads a phrase,
 * builds the GUI, sets the layout for the mode and plays an intro that keeps the clock paused
 * until the Go panel finishes. Each placement checks the cell's row and column for a finished
 * phrase, which updates errors, combo, score and time. In HARD mode, Update drives timed tasks
 * that end in a time-purchase offer or a score transcript.
 */
using UnityEngine;
using System;
using System.Collections
;using System.Collections.Generic;

[RequireComponent(typeof(UIComponent))]
public class LinkPanel : MonoBehaviour
{
    /// <summary>
    /// Signature of the callbacks kept in taskDict_ and run from Update.
    /// </summary>
    public delegate void SecondTaskFuncDelegate();

    /// <summary>
    /// PlayNextDifficulty increments this. In HARD mode, Init copies it from the level config only
    /// while it is still 0, so later rounds keep the raised value.
    /// </summary>
    int difficulty_ = 0;
    /// <summary>
    /// Set once a HARD round is cleared. After that, InitGUI skips bar and combo setup, and
    /// InitTime keeps the current time limit instead of reloading it.
    /// </summary>
    bool bReset_ = false;
    ModeType curModule_;

    private int curLevel_ = 1;
    private static string GUI_PATH = "Link/LinkPanel";

    /// <summary>
    /// Pauses the clock in Update while true. It starts true so no time passes before the Go
    /// panel's callback clears it; SuspendFunc also writes it.
    /// </summary>
    private bool bStop_ = true;

    public UILabel lbScoreTitle;
    public UILabel lbScore;
    public UILabel lbErrorCount;
    public UILabel lbTime;
    public UILabel lbLevel;

    public GameObject comboObj;
    public ProgressBar bar;
    public GameObject normal_Error;
    public GameObject dekaron_Score;
    public LinkMatrix matrix_;
    public LinkWords words_;
    public GameObject btnGrid;
    public GameObject tweenTimeHelper;
    // 记录总分数
    private int totalScore_ = 0;
    // 记录总时间
    private float totalTime_ = 0;
    /// <summary>
    /// Time limit in seconds. Remaining time is gameTimeLength_ minus totalTime_, and combos,
    /// errors and bought time move this limit rather than the elapsed time.
    /// </summary>
    private float gameTimeLength_ = 0;
    private int errorCount_ = 0;

    /// <summary>
    /// Keyed by an elapsed-time threshold; the bool marks a one-shot task that Update removes after
    /// its first run. InitTime assigns through the indexer, so running it again replaces entries
    /// instead of adding more.
    /// </summary>
    private Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>> taskDict_ = new Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>>();

    /// <summary>
    /// Set from outside through IsReady; the prompt and remove handlers return early while it is
    /// false.
    /// </summary>
    private bool isReady_ = false;
    private int comboCount_ = 0;
    private int maxComboCount_ = 0;
    /// <summary>
    /// HARD-mode pool for challenge 1. It is reloaded only when null or empty, so it persists
    /// across rounds started by PlayNextDifficulty.
    /// </summary>
    private List<LinkPhraseConfig> phraseList_;
    private LinkPhraseConfig phraseConfig_;
    private LinkLevelConfig levelConfig_;
    private List<ComboConfig> comboData_;
    private UIComponent rootComponent_;
    //购买时间opne了吗
    private bool bHasBuyTime_ = false;
    private int addTime_ = 0;
    private int subTime_=0;
    /// <summary>
    /// Null when no combo-to-time setting exists for this game. In that case addTime_ and subTime_
    /// stay 0 and the transcript bonus is 0.
    /// </summary>
    private ComboToTimeConfig comboToTimeConfig_;

    /// <summary>
    /// Awake has already run during Instantiate but Start has not, so Init, called from Start, sees
    /// the level and mode set here.
    /// </summary>
    public static LinkPanel Create(int level, ModeType mode)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load(GUI_PATH)) as GameObject;
        LinkPanel comp = go.GetComponent<LinkPanel>();
        comp.curLevel_ = level;
        comp.curModule_ = mode;
        return comp;
    }

    void Awake()
    {
        rootComponent_ = this.gameObject.GetComponent<UIComponent>();
        rootComponent_.AddEventListener("End", End, this.GetInstanceID().ToString());
        // Pauses this panel's clock and the bar's own timer together.
        rootComponent_.SuspendFunc = (value) =>
        {
            this.bStop_ = value;
            bar.IsStopTime = value;
        };
    }
	// Use this for initialization
	void Start () {
        Init();
        InitGUI();
        InitModule();
        ReadyTalk();
	}

    /// <summary>
    /// Shows the full time limit, pauses the clock and counts one play toward the OnceLink task
    /// before the intro talk. The talk's callback moves on to ReadyGo.
    /// </summary>
    private void ReadyTalk()
    {
        TimeSpan time = TimeSpan.FromSeconds((int)gameTimeLength_);
        string strTime = Mathf.Max(0, (int)time.TotalSeconds) + "s";
        lbTime.text = string.Format(LanguageManager.GetInstance().GetText(LanguageLinkKey.link_time_title.ToString()), strTime); bStop_ = true;
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceLink, 1);
        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceLink, (go) => { ReadyGo(); });
    }

    private void ReadyGo() 
    {
        bStop_ = true;
        // The clock resumes only when the Go panel's callback runs.
        GoPanel.Create((go) => { bStop_ = false; });
    }

    void End(GameObject go)
    {

    }

    /// <summary>
    /// 检查游戏是否通关
    /// </summary>
    bool IsGameSuccess()
    {
        
        // Pairs the i-th open matrix item with the i-th entry of GetResults, so the two lists must
        // be in the same order. Once any pair differs, allRight stays false; an empty open list
        // counts as solved.
        bool allRight = true;
        List<LinkMatrixItem> list = matrix_.GetOpenItemList();
        for (int i = 0; i < list.Count; i++)
        {
            allRight = list[i].Text == phraseConfig_.GetResults()[i] && allRight == true ? true : false;
        }
        if (allRight)
        {
            // A cleared HARD round starts the next phrase at once and keeps the score, combo and
            // time. EASY ends with a transcript built from the error count.
            if (curModule_ == ModeType.HARD)
            {
                 PlayNextDifficulty();
            }
            else if (curModule_ == ModeType.EASY)
            {
                TranscriptPanel.Create(errorCount_, GameType.Link);
            }
        }
        return allRight;
    }

    /// <summary>
    /// The timer task calls this when the limit is reached. The first time, elapsed time is snapped
    /// to the limit so the label reads 0s, and a purchase offer opens. Example: with a limit of 60
    /// and elapsed time 60.3, elapsed becomes 60, and buying 30 leaves exactly 30 seconds.
    /// Declining, or running out a second time, shows the transcript with the combo bonus.
    /// </summary>
    void FuncGameTimeZero()
    {
        // Pausing first keeps the time-out task in Update from calling this again every frame
        // while the offer is open.
        bStop_ = true;
        int cost = BuyTimeManager.GetInstance().GetFirstCostCoin(GameType.Link);
        int time = BuyTimeManager.GetInstance().GetFirstTime(GameType.Link);
        if (bHasBuyTime_ == false)
        {
            bHasBuyTime_ = true;
            BagType bagType = BagType.AddTime;
            BagCell cell = BagManager.GetInstance().GetBagCellByID(bagType);
            totalTime_ = gameTimeLength_;
            lbTime.text = string.Format(LanguageManager.GetInstance().GetText(LanguageLinkKey.link_time_title.ToString()), "0s");
            PropPanel.Create(1, bagType, (gog) => 
            {
                gameTimeLength_ += time;
                bStop_ = false;
            }, (gog) => {
                int proportion = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0;
                DekaronTranscriptPanel.Create(totalScore_, proportion, GameType.Link);
            }, 1, 0);
        }
        else
        {
            int proportion = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_) : 0;
            DekaronTranscriptPanel.Create(totalScore_, proportion, GameType.Link);
        }
    }

    /// <summary>
    /// Loads the level and combo data, then picks a phrase. HARD draws from the persistent
    /// challenge pool; EASY reloads the pool for the level's difficulty on every call.
    /// </summary>
    void Init()
    {
        lbScoreTitle.text = LanguageManager.GetInstance().GetText(LanguageLinkKey.link_score_title.ToString());
        levelConfig_ = LinkManager.GetInstance().GetLevelConfig(curLevel_);
        comboData_ = LinkManager.GetInstance().GetComboList();
        lbLevel.text = LanguageManager.GetInstance().GetText(LanguageLinkKey.link_title.ToString());
        if (curModule_ == ModeType.HARD)
        {
            if (difficulty_ == 0)
            {
                difficulty_ = levelConfig_.Difficulty;
            }
            if (phraseList_ == null || phraseList_.Count == 0) 
                phraseList_ = new List<LinkPhraseConfig>(LinkManager.GetInstance().GetLinkPhraseByChallenge(1));
            phraseConfig_ = MyMathf.GetRandomRemoveInList<LinkPhraseConfig>(phraseList_);
            
        }
        else if (curModule_ == ModeType.EASY)
        {
            phraseList_ = LinkManager.GetInstance().GetLinkPhraseByDifficulty(levelConfig_.Difficulty);
           phraseConfig_ = MyMathf.GetRandomInList<LinkPhraseConfig>(phraseList_);
        }
    }

    /// <summary>
    /// Moves to another phrase in the same panel. bReset_ must be set before the Init calls so the
    /// bar, the combo delegates and the time limit are not rebuilt or reset.
    /// </summary>
    void PlayNextDifficulty()
    {
        bReset_ = true;
        difficulty_++;
        Init();
        InitGUI();
        InitModule();
    }

    void InitModule()
    {
        if (curModule_ == ModeType.HARD)
        {
            bar.SetEnabled(true);
            btnGrid.SetActive(false);
            dekaron_Score.SetActive(true);
            InitTime();
        }
        else
        {
            bar.SetEnabled(false);
            normal_Error.SetActive(true);
            btnGrid.SetActive(true);

        }
    }

    /// <summary>
    /// Registers two repeating tasks: the 0s one refreshes the remaining-time label and the 0.1s
    /// one checks for time-out. Neither is one-shot, so both run on every unpaused frame once
    /// elapsed time passes their key.
    /// </summary>
    void InitTime()
    {
        if (!bReset_)
        {
            gameTimeLength_ = levelConfig_.GameTimeLength;
        }
        taskDict_[0f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(false, () =>
            {
                TimeSpan time = TimeSpan.FromSeconds((int)(gameTimeLength_ - totalTime_));
                string strTime = Mathf.Max(0, (int)time.TotalSeconds) + "s";
                lbTime.text = string.Format(LanguageManager.GetInstance().GetText(LanguageLinkKey.link_time_title.ToString()), strTime);
            });

        taskDict_[0.1f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(false, () =>
        {
            if (totalTime_ >= gameTimeLength_)
            {
                Debug.Log("totalTime_" + totalTime_);
                Debug.Log("gameTimeLength_" + gameTimeLength_);
                FuncGameTimeZero();
            }
            return;
        });
    }

    /// <summary>
    /// Only non-EASY modes get combo rewards. A bar level-up adds the cell score plus the bar's
    /// value to the score. A fever adds addTime_ seconds, trimmed so remaining time stays within
    /// the level's full length.
    /// </summary>
    void ComboBarInit()
    {

        if (!(curModule_ == ModeType.EASY))
        {
            bar.levelUpFunc = (go, value) => 
            {
                ChgScore(levelConfig_.CellScore + (int)value);
            };
           
            ComboToTimeManager comboManager = ComboToTimeManager.Instance();
            comboToTimeConfig_ = comboManager.GetConfigByModel(GameType.Link.ToString());
            if (comboToTimeConfig_ != null)
            {
                addTime_ = comboToTimeConfig_.AddTime;
                subTime_ = comboToTimeConfig_.SubTime;
            }
            
            bar.ferverFunc = (go, value) => 
            {
                // Example: full length 60, remaining 50, addTime_ 20. The total of 70 is 10 over
                // 60, so only 10 seconds are added and remaining time becomes 60.
                int addTime = (int)(gameTimeLength_ - totalTime_) + addTime_;
                int levelTimeLength = levelConfig_.GameTimeLength;
                int addValue = addTime_;
                if (addTime > levelTimeLength)
                {
                    addValue -= (addTime - levelTimeLength);
                }
                gameTimeLength_ += addValue;
                ComboShowTimePanel.Create(tweenTimeHelper, addValue);

                Debug.Log("~~~~~~~~~~~totalTime_" + totalTime_);
                Debug.Log("~~~~~~~~~~~gameTimeLength_" + gameTimeLength_);
            };
        }
    }

    /// <summary>
    /// Bar setup runs only on the first round. Every call rebuilds the matrix for the current
    /// phrase and shows the word grid half a second later.
    /// </summary>
    void InitGUI()
    {
        if (!bReset_)
        {
            bar.Init(comboData_);
            ComboBarInit();
        }

        Debug.Log("level是指困难配置 "+ phraseConfig_.ID);
        matrix_.Init(phraseConfig_);
        StartCoroutine(DelayShowWordItem());

        // Each placement first locks the cell if its row or column is complete, then checks
        // whether the whole board is solved.
        matrix_.setItemFunc = (item) =>
            {
                CheckSuccess(item);
                IsGameSuccess();
            };
        // Assigned with = before += so that repeated calls from PlayNextDifficulty do not stack
        // handlers. Clearing a cell plays the cancel animation and returns its character to the
        // word grid.
        matrix_.unsetItemFunc = CheckCancel;

        matrix_.unsetItemFunc += words_.SetItem;
        words_.unsetItemFunc = matrix_.SetItem;


    }

    IEnumerator DelayShowWordItem()
    {
        yield return new WaitForSeconds(0.5f);
        words_.Init(phraseConfig_);
    }

    /// <summary>
    /// PropPanel receives promptCount_, which rises by one after each confirmed prompt. The confirm
    /// callback also counts toward the PromptCount task.
    /// </summary>
    void OnBtnPromptClicked()
    {
        if (!isReady_)
        {
            return;
        }
        BagType bagType = BagType.PromptSure;
        BagCell cell = BagManager.GetInstance().GetBagCellByID(bagType);
        PropPanel.Create(promptCount_, bagType, (go) =>
        {
            promptCount_ ++;
            Prompt();
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.PromptCount, 1);
        }, (go) => 
        {
        });
    }

    /// <summary>
    /// Marks one random unsolved cell as prompted, which exempts it from wrong coloring in Check.
    /// It clicks any wrong cell holding that cell's answer character and calls ResetItemPoint with
    /// its result index. It then clicks the matching word tile, whose unsetItemFunc hands the tile
    /// to the matrix. If no cell is unsolved, nothing happens.
    /// </summary>
    void Prompt()
    {
        List<LinkMatrixItem> items = matrix_.GetNoSolveds();
        if (items.Count == 0)
        {
            return;
        }
        LinkMatrixItem item = MyMathf.GetRandomInList<LinkMatrixItem>(items);

        if (item.IsSolved)
        {
            matrix_.OnItemClicked(item.gameObject);
        }
        item.IsPrompt = true;
        string text = phraseConfig_.GetResults()[item.ResultIndex];
        foreach (LinkMatrixItem wrongItem in matrix_.GetWrongs())
        {
            if (wrongItem.Text == text)
            {
                matrix_.OnItemClicked(wrongItem.gameObject);
            }
        }
        LinkMatrixItem wordItem = words_.FindWord(text);
        matrix_.ResetItemPoint(item.ResultIndex);
        words_.OnItemClicked(wordItem.gameObject);
    }
    /// <summary>
    /// Both start at 1 and are passed to PropPanel; only promptCount_ is ever raised.
    /// </summary>
    private int promptCount_ = 1;
    private int removeCount_ = 1;

    /// <summary>
    /// If GetWrongs returns null, a tip is shown and no purchase panel opens. Confirming deletes
    /// one random tile from the list captured at click time.
    /// </summary>
    void OnBtnRemoveClicked()
    {
        if (!isReady_)
        {
            return;
        }

        BagType bagType = BagType.DelError;
        List<LinkMatrixItem> wrongs = words_.GetWrongs(phraseConfig_.GetResults());
        if (wrongs == null)
        {
            WeakTipController.Create(LanguageManager.GetInstance().GetText(LanguagePromptKey.dialog_prompt_link_btnremove_fail.ToString()));
            return;
        }
        BagCell cell = BagManager.GetInstance().GetBagCellByID(bagType);
        PropPanel.Create(removeCount_, bagType, (go) =>
        {
            foreach (LinkMatrixItem i in wrongs)
            {
                Debug.Log(i.Text);
            }
            // The integer overload of Range excludes its upper bound, so index is always a valid
            // position in wrongs.
            int index = UnityEngine.Random.Range(0, wrongs.Count);
            words_.DeleteWrongItem(wrongs[index].gameObject);
        }, (go) =>
        {
        }); 
    }

    /// <summary>
    /// 检查是否成功
    /// </summary>
    void CheckSuccess(LinkMatrixItem curItem)
    {
        List<LinkMatrixItem> rowList = matrix_.GetRow(curItem);
        List<LinkMatrixItem> colList = matrix_.GetCol(curItem);

        // Both lines are evaluated before the OR, so a crossing cell can complete two phrases at
        // once.
        bool rowResult = Check(rowList, curItem);
        bool colResult = Check(colList, curItem);

        curItem.IsLock = rowResult || colResult;
    }

    /// <summary>
    /// 检查删除
    /// </summary>
    void CheckCancel(LinkMatrixItem curItem)
    {
        List<LinkMatrixItem> rowList = matrix_.GetRow(curItem);
        List<LinkMatrixItem> colList = matrix_.GetCol(curItem);

        // Both lines through the cleared cell replay the cancel animation after a short delay.
        StartCoroutine(PlayItemDonl("LinkMatrixCancel", rowList));
        StartCoroutine(PlayItemDonl("LinkMatrixCancel", colList));
    }

    /// <summary>
    /// 检查行列上是否含有成语
    /// </summary>
    bool Check(List<LinkMatrixItem> list, LinkMatrixItem curItem)
    {
        if (list.Count < LinkMatrix.PHRASE_LENGTH_MIN)
        {
            return false;
        }

        bool isRightResult = true;
        // isNull records whether another cell in the line is still empty, because a wrong line is
        // penalised only once it is full.
        bool isNull = false;
        foreach (LinkMatrixItem item in list)
        {
            if (item == curItem)
            {
                continue;
            }
            isRightResult = item.IsLock && isRightResult == true ? true : false;  //全词句已经设置为正确的
            isNull = (string.IsNullOrEmpty(item.Text) || isNull);                //句子中是否还有空位置
        }

        // The line is right when every Open cell shows the answer character at its ResultIndex.
        // Cells of other types are not compared.
        bool isAllRight = true;
        foreach (LinkMatrixItem item in list)
        {
            if (item.Type == MatrixType.Open)
            {
                isAllRight = item.Text != phraseConfig_.GetResults()[item.ResultIndex] || isAllRight == false ? false : true;
            }
        }
        if (isAllRight)
        {
            foreach (LinkMatrixItem item in list)
            {
                UILabel label = item.transform.Find("Label").GetComponent<UILabel>();
                label.color = rightColor;
                item.sptBG.spriteName = "btn_immovable";
                item.IsLock = true;
            }

            StartCoroutine(PlayItemDonl("LinkMatrixRightAni", list));
            AudioManager.GetInstance().PlayClipAtCamera("phrasesuccess", null);
            // Combos exist only outside EASY. The bar moves up, and the best combo is kept for the
            // transcript bonus.
            if (!(curModule_ == ModeType.EASY))
            {
                comboCount_ ++;
                if (comboCount_ > maxComboCount_)
                {
                    maxComboCount_ = comboCount_;
                }
                bar.UpdateBar(true);
                ComboCount.Create(comboObj.gameObject,string.Format("{0}",comboCount_));
            }
            return true;
        }
        else
        {
            // An incomplete line is neither right nor wrong. A full wrong line adds an error,
            // resets the combo and, outside EASY, cuts subTime_ seconds from the limit. Only open,
            // unlocked, unprompted cells are colored wrong.
            if (!isNull)
            {
                errorCount_ ++;
                comboCount_ = 0;
                lbErrorCount.text = errorCount_.ToString();
                if (!(curModule_ == ModeType.EASY))
                {
                    gameTimeLength_ -= subTime_;
                    ComboShowTimePanel.Create(tweenTimeHelper, -subTime_);
                    bar.UpdateBar(false);
                }
                StartCoroutine(PlayItemDonl("LinkMatrixErrorAni", list));
                foreach (LinkMatrixItem item in list)
                {
                    if (item.Type == MatrixType.Open && !item.IsLock && !item.IsPrompt)
                    {
                        item.lbWord.color = wrongColor;
                        item.sptBG.spriteName = "btn_immovable";
                    }
                }
                AudioManager.GetInstance().PlayClipAtCamera("phraseerror", null);
            }
        }

        return false;
    }
    private Color rightColor = new Color(150f / 255f, 244f / 255f, 120f / 255f, 1); 
    private Color wrongColor = new Color(1, 80f / 255f, 105f / 255f, 1);

    //延迟执行动画
     IEnumerator PlayItemDonl(string aniName, List<LinkMatrixItem> list)
    {
        // After 0.1s, each item is reactivated, its rotation is cleared and the named Animator
        // state is played; null entries are skipped.
        yield return new WaitForSeconds(0.1f);
        foreach (LinkMatrixItem item in list)
        {
            if (item != null)
            {
                item.gameObject.active = true;
                item.gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                item.GetComponent<Animator>().Play(aniName);
            }
        }
    }

    public bool IsReady
    {
        get { return isReady_; }
        set { isReady_ = value; }
    }

    /// <summary>
    /// Floors the total at zero. A score of 5 with value -10 becomes 0, though the floating text
    /// still shows -10.
    /// </summary>
    public void ChgScore(int value)
    {
        totalScore_ += value;
        totalScore_ = Mathf.Max(0, totalScore_);
        lbScore.text = totalScore_.ToString();
        ScoreTextShow.Create(this.gameObject, value, true);
    }

    /// <summary>
    /// Elapsed time grows only while not paused. A task fires on each frame once elapsed time
    /// passes its key. Removing a one-shot task breaks the loop, because a dictionary cannot be
    /// changed while it is enumerated.
    /// </summary>
    void Update()
    {
        if (bStop_)
        {
            return;
        }
        totalTime_ += Time.deltaTime;
        foreach (var item in taskDict_)
        {
            float key = item.Key;
            bool once = item.Value.Key;
            SecondTaskFuncDelegate func = item.Value.Value;
            if (totalTime_ > key && func != null)
            {
                func();
                if (once)
                {
                    taskDict_.Remove(key);
                    break;
                }
            }
        }
    }
}
