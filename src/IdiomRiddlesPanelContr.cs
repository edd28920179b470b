/*
 * Runs an idiom riddle panel. On Awake it reads the story mode and loads one riddle config for the
 * current difficulty. It then clones template buttons into four answer slots and one candidate
 * button per configured candidate string. Clicking a candidate goes through
 * OnSelectBtnClickHandler: AddSelect fills the first empty slot, and IsVictory compares the joined
 * slot texts with the answer once all four are filled. Clicking a filled slot hands its candidate
 * back through RemoveSelect. selectBtnS_ records which candidate sits in each slot and
 * selectedBtnS_ holds the slot buttons, so the two arrays share one index; outside hard mode, a
 * paid hint fills the next empty slot with its correct character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IdiomRiddlesPanelContr : MonoBehaviour
{
    public const string STEDBTN_NANE = "sted_";      //已选择按钮的名字前缀
    public const string STBTN_NAME = "st_";          //选择按钮的名字前缀

    private const float RUN_TIME = 60;   //计时秒数
    private const float COMBO_SCORE_ADD = 0.1f;  //连击连续次数后增加的分数倍数
    private const int DIFFICULTY_UP_NUM = 2;     //增加难度的次数
    private const int MAX_DIFFICULTY = 4;//最大难度等级

    public Transform selectBtn;       //选择按钮
    public Transform selectTable;     //选择按钮列表
    public Transform selectedBtn;     //已选择按钮
    public Transform selectedTable;  //已选择按钮列表

    public UIButton helpBtn;       //帮助按钮
    public UIButton hintBtn;       //提示按钮
    public UIButton lastBtn;       //返回按钮

    public UILabel riddlesLabel;   //提示文字Label
    public UILabel wrongLabel;      //错误次数Label

    public UIButton coinBtn;        //钱！钱！钱！免费领钱！
    public UILabel coinNum;         //你有多少钱？免费领钱！

    public BalluteBar comboBar;       //连击条
    public UILabel timeLabel;         //时间显示文字
    public UILabel scoreLabel;        //分数显示文字

    private float curRunTime_;  //当前运行时间
    private bool challengeMode_;   //是否是挑战模式
    /// <summary>
    /// Starts at 1 and is replaced by the story config's difficulty only outside hard mode, so in
    /// hard mode Init requests difficulty 1.
    /// </summary>
    private int difficulty_ = 1;
    private RiddlesDataConfig config_;
    /// <summary>
    /// Hint price: 30 for the first hint, after which HintAnswer raises it to 90 for every later
    /// one; OnHintBtnClickHandler shows the current value in its prompt.
    /// </summary>
    private int spendCoin = 30;
    /// <summary>
    /// Indexed by slot 0-3. A null entry means that slot is empty; a non-null one is the hidden
    /// candidate button whose text the slot shows.
    /// </summary>
    private SelectBtn[] selectBtnS_;     //选择按钮的脚本数组
    private SelectBtn[] selectedBtnS_;   //已选择按钮的脚本数组
    /// <summary>
    /// Sized 24 and indexed like selStr_ after shuffling, so candidates_[i] shows selStr_[i]; a
    /// riddle may have at most 24 candidates.
    /// </summary>
    private SelectBtn[] candidates_;//待选择按钮脚本数组
    private string[] selStr_;            //配置的成语数组
    private string answer_;              //谜底
    private int wrongNum_;                //错误次数
    private int hintNumber;              //提示次数
    private UIComponent component_;
    /// <summary>
    /// Colliders of slot buttons filled by a hint; OffCollidersActive cycles them on resume and
    /// ResetInfo clears the list.
    /// </summary>
    private List<Collider> offColliders = new List<Collider>();

    private void Awake()
    {
        component_ = GetComponent<UIComponent>();
        selectBtnS_ = new SelectBtn[4];
        selectedBtnS_ = new SelectBtn[4];
        candidates_ = new SelectBtn[24];
        // Hard mode gets the combo bar, timer and score labels; other modes get the wrong-count
        // label, the help and hint buttons and an OnResume listener.
        challengeMode_ = LevelManager.GetInstance().CurStoryConfig.Mode == ModeType.HARD;
        if (challengeMode_)
        {
            // The combo bar is fed from QuizDataManager's combo list, not from the riddle combo
            // list that RiddlesDataManager loads.
            comboBar.Init(QuizDataManager.Instance().GetComboList());
        }
        else
        {
            // Registered only outside hard mode: only that mode wires the hint button, and
            // OnResume only touches colliders that hints filled.
            component_.AddEventListener("OnResume", OnResume, GetInstanceID().ToString());
            difficulty_ = LevelManager.GetInstance().CurStoryConfig.Difficulty;
        }

        // Must run after challengeMode_ and difficulty_ are set, since Init picks the riddle by
        // difficulty and toggles widgets by mode.
        Init();
    }

    private void Init()
    {
        // answer_ keeps this config's Answer for the comparison in IsVictory and the per-character
        // lookup in HintAnswer.
        config_ = (RiddlesDataConfig)RiddlesDataManager.Instance().GetDataConfig(difficulty_, false);
        answer_ = config_.Answer;
        Transform go;

        // Slots are created from index 3 down to 0, and each is named and stored by its own index,
        // so slot i of selectedBtnS_ lines up with slot i of selectBtnS_.
        for (int i = 3; i > -1; i--)     //生成已选择按钮
        {
            go = ((GameObject)GameObject.Instantiate(selectedBtn.gameObject)).transform;
            go.parent = selectedTable;
            // Setting Transform.parent keeps the world transform, so the local scale is reset to
            // one after reparenting.
            go.localScale = Vector3.one;
            go.name = STEDBTN_NANE + i;
            go.gameObject.SetActive(true);
            SelectBtn click = go.gameObject.GetComponent<SelectBtn>();
            click.SetLabelText(string.Empty);
            selectedBtnS_[i] = click;
        }

        selStr_ = config_.Candidates;
        // Reorders the candidates before their buttons are made, so selStr_[i] and candidates_[i]
        // refer to the same string; HintAnswer relies on this to find a character's button.
        BaseDataManager.Instance().UpsetArray(selStr_);

        for (int i = selStr_.Length - 1; i > -1; i--)    //生成对应成语数量的候选按钮
        {
            go = ((GameObject)GameObject.Instantiate(selectBtn.gameObject)).transform;
            go.parent = selectTable;
            go.localScale = Vector3.one;
            go.name = STBTN_NAME + i;
            go.gameObject.SetActive(true);
            SelectBtn click = go.gameObject.GetComponent<SelectBtn>();
            click.SetLabelText(selStr_[i]);
            candidates_[i] = click;
        }
        // The tables are enabled only after all clones are parented, so they lay out the full set
        // of buttons.
        selectTable.GetComponent<UITable>().enabled = true;
        selectedTable.GetComponent<UITable>().enabled = true;

        // The back button ends the panel through component_.End, the same call RunTime makes when
        // time runs out.
        EventDelegate.Add(lastBtn.onClick, component_.End);

        coinNum.text = "金币：" + PlayerInfo.GetInstance().Coin;
        EventDelegate.Add(coinBtn.onClick, OnCoinBtnClickHandler);
        if (challengeMode_)
        {
            comboBar.gameObject.SetActive(true);
            timeLabel.gameObject.SetActive(true);
            scoreLabel.gameObject.SetActive(true);
        }
        else
        {
            wrongLabel.gameObject.SetActive(true);
            SetWrongLabel();
            helpBtn.gameObject.SetActive(true);
            hintBtn.gameObject.SetActive(true);
            EventDelegate.Add(hintBtn.onClick, OnHintBtnClickHandler);
        }
        riddlesLabel.text = config_.Question;
    }

    /// <summary>
    /// 重置信息，可不用
    /// </summary>
    private void ResetInfo()
    {
        // Loads a new riddle into the existing buttons without cloning anything.
        config_ = (RiddlesDataConfig)RiddlesDataManager.Instance().GetDataConfig(difficulty_, false);
        // A fresh array empties every slot at once.
        selectBtnS_ = new SelectBtn[4];
        answer_ = config_.Answer;
        // Each slot gets its collider re-enabled and its text cleared, undoing what
        // OffCollidersActive disabled.
        foreach (SelectBtn btn in selectedBtnS_)
        {
            btn.SetColliderActive(true);
            btn.SetLabelText(string.Empty);
            btn.RefreshMe();
        }

        selStr_ = config_.Candidates;
        BaseDataManager.Instance().UpsetArray(selStr_);
        // Reuses the buttons Init created, so the new riddle must have no more candidates than the
        // first one had.
        for (int i = selStr_.Length - 1; i > -1; i--)    //重新赋值对应成语数量的候选按钮
        {
            SelectBtn click = candidates_[i];
            click.SetLabelText(selStr_[i]);
            click.SetGameObjectActive(true);
        }

        // Cleared after the slots are re-enabled, so a later resume does not disable slots of the
        // new round.
        offColliders.Clear();

    }

    /// <summary>
    /// 设置错误显示文字
    /// </summary>
    private void SetWrongLabel()
    {
        // Counts above 4 are shown capped: 5 prints the 4+ text, while 3 prints 3.
        if (wrongNum_ > 4)
        {
            wrongLabel.text = "错误次数：4+";
        }
        else
        {
            wrongLabel.text = "错误次数：" + wrongNum_;
        }
    }

    /// <summary>
    /// 设置时间文字
    /// </summary>
    private void SetTimeLabelText(int seconds)
    {
        timeLabel.text = "剩余时间：" + seconds + "s";
        timeLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 计时器
    /// </summary>
    IEnumerator RunTime()
    {
        // Counts down from RUN_TIME seconds and calls component_.End once curRunTime_ drops below
        // zero.
        curRunTime_ = RUN_TIME;
        while (curRunTime_ >= 0)
        {
            // Convert.ToInt32 rounds to nearest with ties to even, so 59.6 shows 60 and the label
            // reads 0 for about the last half second.
            int timerInt = System.Convert.ToInt32(curRunTime_);
            SetTimeLabelText(timerInt);
            // Yielding waits one frame, so the Time.deltaTime subtracted afterwards is that
            // frame's duration.
            yield return 0;
            curRunTime_ -= Time.deltaTime;
        }
        component_.End();
    }

    /// <summary>
    /// 添加点击的候选按钮至已选中按钮
    /// </summary>
    /// <returns>是否增加成功</returns>
    public bool AddSelect(SelectBtn stBtn)
    {
        // Scans slots from left to right and fills the first empty one: the slot shows the
        // candidate's text and the candidate is hidden. Returns false when all four slots are
        // taken, and the candidate then stays visible.
        for (int i = 0; i < 4; i++)
        {
            // Compared as UnityEngine.Object, whose == operator also reports a destroyed object as
            // null.
            Object placedBtn = selectBtnS_[i];
            if (placedBtn == null)
            {
                selectBtnS_[i] = stBtn;
                selectedBtnS_[i].SetLabelText(stBtn.GetLabelText());
                stBtn.SetGameObjectActive(false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 移除已选中按钮
    /// </summary>
    /// <returns>是否移除成功</returns>
    public bool RemoveSelect(SelectBtn sdBtn)
    {
        // Finds the clicked slot, shows that slot's candidate again if it has one, and marks the
        // slot empty. Returns true even for a slot that was already empty, and false only when the
        // button is none of the four slots; OnSelectedBtnClickHandler clears the text.
        for (int i = 0; i < 4; i++)
        {
            SelectBtn slotBtn = selectedBtnS_[i];
            if (slotBtn == sdBtn)
            {
                if (selectBtnS_[i] != null)
                {
                    selectBtnS_[i].SetGameObjectActive(true);
                }
                selectBtnS_[i] = null;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否胜利通关
    /// </summary>
    public bool IsVictory()
    {
        string guess = string.Empty;
        // Any empty slot returns false before the comparison, so a partly filled answer neither
        // wins nor counts as a wrong try.
        foreach (SelectBtn btn in selectBtnS_)
        {
            if (btn != null)
            {
                guess += btn.GetLabelText();
            }
            else
            {
                return false;
            }
        }

        // Exact match of the joined slot texts in slot order: slots A, B, C, D win only if Answer
        // is ABCD. A full but wrong fill raises wrongNum_ and leaves the slots filled.
        bool isVictory = (guess == answer_);
        if (isVictory)
        {

        }
        else
        {
            wrongNum_++;
            SetWrongLabel();
        }

        return isVictory;
    }

    public void HintAnswer(GameObject go)
    {
        // With fewer coins than the current price nothing happens. Otherwise the coins are
        // deducted and saved first, so the price is charged and raised even when no slot is empty.
        int coin = PlayerInfo.GetInstance().Coin;
        if (coin < spendCoin)
        {
            return;
        }
        PlayerInfo.GetInstance().DecCoin(spendCoin, false);
        SaveRefreshCoinText();

        SelectBtn btn = null;
        string str = null;
        // Takes the first empty slot i and uses the i-th character of answer_ as its correct text,
        // so the answer is expected to have one character per slot.
        for (int i = 0; i < selectBtnS_.Length; i++)  //找到一个空格
        {
            btn = selectBtnS_[i];
            if (btn == null)
            {
                // Turns the char into a one-character string so it can be compared with the
                // candidate strings.
                str = new string(answer_[i], 1);
                offColliders.Add(selectedBtnS_[i].GetComponent<Collider>());
                break;
            }
        }

        if (str != null)            //那空格对应正确的字
        {
            // Looks for a visible candidate with that text and sends it through the normal click
            // path, so AddSelect places it in the same first empty slot and IsVictory runs as it
            // would after a player click. Hidden duplicates are skipped, so a second copy of a
            // character can still be used.
            for (int i = 0; i < selStr_.Length; i++)
            {
                if (selStr_[i] == str)
                {
                    btn = candidates_[i];
                    if (btn.GameObjectIsActive)
                    {
                        OnSelectBtnClickHandler(btn);
                        break;
                    }
                }
            }
        }

        hintNumber++;
        // Every hint after the first costs 90.
        spendCoin = 90;
    }
    public void OnHintBtnClickHandler()
    {
        // HintAnswer runs only from the confirmation panel's callback, and it does not read the
        // GameObject argument.
        string msgWord = "是否花费" + spendCoin + "金币购买一个正确字？";
        SpendCoinPanelContr.Create(HintAnswer, msgWord);
    }

    /// <summary>
    /// 备选字按钮的点击事件
    /// </summary>
    /// <param name="value"></param>
    public void OnSelectBtnClickHandler(SelectBtn value)
    {
        // Victory is checked only when a slot was actually filled; the result is discarded here,
        // so the visible effect is the wrong-count update.
        if (AddSelect(value))
        {
            IsVictory();
        }
    }

    /// <summary>
    /// 已备选字按钮的点击事件
    /// </summary>
    /// <param name="value"></param>
    public void OnSelectedBtnClickHandler(SelectBtn value)
    {
        // The slot text is cleared only when RemoveSelect found the button among the four slots.
        if (RemoveSelect(value))
        {
            value.SetLabelText(string.Empty);
        }
    }

    /// <summary>
    /// 免费获得金币的按钮
    /// </summary>
    private void OnCoinBtnClickHandler()
    {
        // Grants 10 coins per click and saves at once.
        PlayerInfo.GetInstance().AddCoin(10, false);
        SaveRefreshCoinText();
    }

    /// <summary>
    /// 保存刷新资金显示
    /// </summary>
    private void SaveRefreshCoinText()
    {
        // Saves before redrawing, so the label shows the stored coin count after both spending and
        // earning.
        PlayerInfo.GetInstance().Save();
        coinNum.text = "金币：" + PlayerInfo.GetInstance().Coin;
    }

    private void OnResume(GameObject go)
    {
        // Raised through UIComponent's OnResume event, which Awake registers only outside hard
        // mode.
        OffCollidersActive();
    }

    //解决不知名的Bug
    private void OffCollidersActive()
    {
        // For each hint-filled slot: the GameObject is turned off, the collider disabled while it
        // is inactive, and the GameObject turned back on. The slot stays visible but takes no
        // clicks until ResetInfo re-enables the collider.
        foreach (Collider collider in offColliders)
        {
            collider.gameObject.SetActive(false);
            collider.enabled = false;
            collider.gameObject.SetActive(true);
        }
    }
}
