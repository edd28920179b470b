/*
 * Runs a timed word-guessing exam for the current chapter. Each question shows a hint, the player
 * taps shuffled candidate words into four answer slots, and a full set of slots is checked against
 * the answer. Awake loads the chapter's questions, and Start plays an intro talk followed by a
 * ready panel; the bStop_ flag holds back both the candidate setup and the 120-second countdown
 * until those finish. AddSelect and RemoveSelect move words between buttons through
 * PlayGuessDieClip, which calls IsVictory after an add. IsVictory scores the answer and hands off
 * to ShowFinally, which loads the next question or opens the result panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 测试主界面
/// </summary>
public class ExamPanel : MonoBehaviour
{
    /// <summary>
    /// ExamPanel 预设标示
    /// </summary>
    private static string GUI_PATH = "Exam/ExamPanel";

    /// <summary>
    /// SelectedBtn 预设名称
    /// </summary>
    public const string STEDBTN_NANE = "sted_";


    /// <summary>
    /// SelectBtn 预设名称
    /// </summary>
    public const string STBTN_NAME = "st_";

    // 表示符号
    private const string ICON_RIGHT = "icon_right";
    private const string ICON_WRONG = "icon_mistake";
    private const string ROW_ANIMATOR_NAME = "RightOrWrong";
    /// <summary>
    /// Exam length in seconds; RunTime counts curRunTime_ down from this value using frame time.
    /// </summary>
    private const float RUN_TIME =  120;

    /// <summary>
    /// 题目总数
    /// </summary>
    private int questionNum = 0;

    /// <summary>
    /// 通关所需正确回答数量
    /// </summary>
    private int passNum = 0;
    /// <summary>
    /// 未选择的选项
    /// </summary>
    public Transform selectBtn;

    /// <summary>
    /// 待选table
    /// </summary>
    public Transform selectTable;

    /// <summary>
    /// 已选项
    /// </summary>
    public Transform selectedBtn;

    /// <summary>
    /// 已选项Grid
    /// </summary>
    public Transform selectedGrid;

    /// <summary>
    /// 正确数量
    /// </summary>
    public UILabel labelRightNum;

    /// <summary>
    /// 计时
    /// </summary>
    public UILabel labelTime;

    /// <summary>
    /// 题目
    /// </summary>
    public UILabel questionLabel;

    /// <summary>
    /// 题目
    /// </summary>
    public UILabel title;

    /// <summary>
    /// 正确还是错误
    /// </summary>
    public UISprite rightOrWrong;

    /// <summary>
    /// 正确时，粒子系统
    /// </summary>
    public ParticleSystem parSystem;

    /// <summary>
    /// 生命控制
    /// </summary>
    public HeartsContr heartsContr;

    /// <summary>
    /// 当前时间
    /// </summary>
    private float curRunTime_ = 0;

    /// <summary>
    /// 组
    /// </summary>
    private GuessDataConfig[] configs_;

    /// <summary>
    /// 题库
    /// </summary>
    private GuessDataConfig config_;

    /// <summary>
    /// 游戏数据的指针
    /// </summary>
    private int datasIndex_ = 0;

    /// <summary>
    /// 已经选择的单词
    /// </summary>
    private SelectBtn[] selectBtnS_;

    /// <summary>
    /// 将要选择的单词
    /// </summary>
    private SelectBtn[] selectedBtnS_;

    /// <summary>
    /// 备选预制
    /// </summary>
    private SelectBtn[] candidates_;

    /// <summary>
    /// 备选单词
    /// </summary>
    private string[] selStr_;

    /// <summary>
    /// 问题
    /// </summary>
    private string question_;

    /// <summary>
    /// 答案
    /// </summary>
    private string answer_;

    /// <summary>
    /// 正确的回答数量
    /// </summary>
    private int rightNum_;

    private CoinBtnWidgetAdd coinBtnWidgetAdd_;

    /// <summary>
    /// The UIComponent on the same object delivers the OnResume event and turns touch off and on
    /// around animations and answer checks.
    /// </summary>
    private UIComponent component_;

    /// <summary>
    /// 血量
    /// </summary>
    private int heartsNum_ = 5;

    /// <summary>
    /// 设置Info指针
    /// </summary>
    private bool setNextInfo_ = true;

    /// <summary>
    /// 动画停止的开关
    /// </summary>
    private bool bStop_ = true;

    /// <summary>
    /// 新手引导需要未激活的碰撞体
    /// </summary>
    private List<Collider> offColliders = new List<Collider>();
   
    public ExamPanel()
    {
    }

    /// <summary>
    /// 创建ExamPanel
    /// </summary>
    /// <returns>The create.</returns>
    public static ExamPanel Create()
    {
        // The prefab at GUI_PATH is loaded from Resources and instantiated; it must carry an
        // ExamPanel, because GetComponent returns null otherwise.
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        return go.GetComponent<ExamPanel>();
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        component_ = GetComponent<UIComponent>();
        coinBtnWidgetAdd_ = GetComponent<CoinBtnWidgetAdd>();
        // OnResume is registered for the OnResume event under this instance's id.
        component_.AddEventListener("OnResume", OnResume, GetInstanceID().ToString());

        int chapterId = LevelManager.GetInstance().CurChapterConfig.Id;

        // The question total and the pass threshold are both looked up by the current chapter's
        // id.
        questionNum = PiecesManager.GetExamGross(chapterId);
        passNum = PiecesManager.GetExamPassNum(chapterId);

        // questionNum configs are requested, but the returned array length decides how many
        // questions are asked, because ShowFinally stops when datasIndex_ reaches configs_.Length.
        BaseConfig[] baseConfigs = GuessDataManager.Instance().GetTheChapterGuessDataConfigs(chapterId, questionNum);

        configs_ = new GuessDataConfig[baseConfigs.Length];
        for (int i = 0; i < baseConfigs.Length; i++)
        {
            // Every element must be a GuessDataConfig; any other BaseConfig subtype makes this
            // cast throw InvalidCastException.
            configs_[i] = (GuessDataConfig)baseConfigs[i];
        }

        // selectBtnS_[i] holds the candidate placed in slot i, or null when the slot is empty.
        // selectedBtnS_[i] is that slot's own button, built in Init.
        selectBtnS_ = new SelectBtn[4];
        selectedBtnS_ = new SelectBtn[4];
        // There is room for 24 candidate buttons; DelayBtnShow fills one index for each word of
        // the first question.
        candidates_ = new SelectBtn[24];
        // The first question is loaded here, so an empty config array throws at this index.
        config_ = configs_[datasIndex_];
        this.answer_ = config_.Answer;
        Debug.Log(answer_);
        this.question_ = config_.HintStr;

    }

    void Start()
    {
        // PlayTalk sets bStop_ before Init starts its coroutines, so they wait for the talk and
        // the ready panel.
        PlayTalk();
        Init();
    }

    /// <summary>
    /// 播放对话
    /// </summary>
    private void PlayTalk()
    {
        bStop_ = true;
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceExam, 1);//上传godeye任务数据
        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceExam,
        delegate(GameObject go)
        {
            // When the talk ends, the flag is cleared and ReadyGo sets it again at once, so
            // waiting coroutines keep waiting until the ready panel finishes.
            bStop_ = false;
            ReadyGo();
        });
    }

    /// <summary>
    /// Read开始动画
    /// </summary>
    private void ReadyGo()
    {
        bStop_ = true;
        GoPanel.Create(delegate(GameObject go)
        {
            bStop_ = false;
            
        });
    }

    
 

    /// <summary>
    /// Init this instance.
    /// </summary>
    private void Init()
    {
#region 初始化池
        Transform trans;
        // Builds the four answer slots from the selectedBtn template under selectedGrid, named
        // sted_0 to sted_3 with empty labels. They start active, and UnactiveSelectBtns hides them
        // one frame later.
        for (int i = 0; i < 4; i++)
        {
            trans = ((GameObject)GameObject.Instantiate(selectedBtn.gameObject)).transform;
            trans.parent = selectedGrid;
            trans.localScale = Vector3.one;
            trans.name = STEDBTN_NANE + i;
            trans.gameObject.SetActive(true);
            SelectBtn stdBtn = trans.gameObject.GetComponent<SelectBtn>();
            stdBtn.SetLabelText(string.Empty);
            selectedBtnS_[i] = stdBtn;
        }
#endregion
        title.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.exam_title.ToString());
        questionLabel.text = this.question_;

        // Until RunTime starts, the labels show zero correct out of questionNum and a time of
        // zero.
        SetRightLabel();
        SetTimeLabelText(0);

        StartCoroutine(DelayBtnShow());
        StartCoroutine(UnactiveSelectBtns());
    }

    private IEnumerator DelayBtnShow()
    {
        // Waits until both the talk and the ready panel have cleared bStop_.
        while (bStop_) {
            yield return 1;
        }

        yield return 0;

        //备选单词
        selStr_ = config_.Candidates;
        BaseDataManager.Instance().UpsetArray(selStr_);

        // One button is made per candidate word from the selectBtn template and stored at the same
        // index in candidates_; ResetInfo later reuses these buttons by index.
        for (int i = 0; i < selStr_.Length; i++)
        {
            Transform selectedBtnTrans = ((GameObject)GameObject.Instantiate(selectBtn.gameObject)).transform;
            selectedBtnTrans.name = STBTN_NAME + i;
            selectedBtnTrans.parent = selectTable;
            selectedBtnTrans.localScale = Vector3.one;
            selectedBtnTrans.gameObject.SetActive(true);
            SelectBtn stBtn = selectedBtnTrans.gameObject.GetComponent<SelectBtn>();
            stBtn.SetLabelText(selStr_[i]);
            candidates_[i] = stBtn;
        }

        // The table is repositioned after every new button is parented, so the layout includes all
        // of them.
        selectTable.GetComponent<UITable>().Reposition();

        // Touch stays off while the buttons play their entry animation; ShowSelectBtns turns it
        // back on after half a second and starts the countdown.
        component_.DisableTouch();

        StartCoroutine(ShowSelectBtns());

        foreach (SelectBtn selBtn in candidates_)
        {
            selBtn.SetGameObjectActive(true);
            selBtn.GetComponent<Animator>().Play("Donl");
        }
    }

    private IEnumerator ShowFinally()
    {
        // Clearing onceTranscript_ stops IsVictory from starting a second ShowFinally while this
        // one is waiting.
        onceTranscript_ = false;
        yield return new WaitForSeconds(0.5f);

        // IsVictory sets setNextInfo_, and this block clears it at the end, so each scored answer
        // is applied only once.
        if (setNextInfo_)
        {
            rightOrWrong.gameObject.SetActive(false);
            // The exam ends when hearts run out or the last question has just been scored; with 10
            // configs, datasIndex_ reaching 10 ends it. Setting bStop_ also freezes RunTime, so
            // the timer never reaches its own result panel.
            if (heartsNum_ <= 0 || datasIndex_ >= configs_.Length)
            {
                this.bStop_ = true;
                // The result panel receives whether rightNum_ reached passNum.
                ExamOverPanelContr.Create(rightNum_ >= passNum);
            }
            else
            {
                ResetInfo();
                // onceTranscript_ is re-armed only when another question follows.
                onceTranscript_ = true;
            }
            component_.EnableTouch();
            setNextInfo_ = false;
        }
    }

    private IEnumerator UnactiveSelectBtns()
    {
        // Waits one frame after Init created the slots active, then hides them until a word is
        // placed in them.
        yield return 1;
        foreach (SelectBtn selBtn in selectedBtnS_)
        {
            selBtn.SetGameObjectActive(false);
        }
    }

    private IEnumerator ShowSelectBtns()
    {
        yield return new WaitForSeconds(0.5f);
        component_.EnableTouch();
        // The countdown starts only after the candidates have appeared and touch is back on.
        StartCoroutine(RunTime());
    }

    /// <summary>
    /// Resets the info.
    /// </summary>
    private void ResetInfo()
    {
        // Assumes datasIndex_ is below configs_.Length, which ShowFinally checks before calling
        // this method.
        config_ = configs_[datasIndex_];

        // A fresh array empties all four slot mappings for the new question.
        selectBtnS_ = new SelectBtn[4];

        this.answer_ = config_.Answer;
        Debug.Log(answer_);
        SetRightLabel();

        this.question_ = config_.HintStr;
        questionLabel.text = this.question_;

        // Each answer slot gets its Idle animation, a white label and empty text, and is hidden.
        foreach (SelectBtn selBtn in selectedBtnS_)
        {
            selBtn.GetComponent<Animator>().Play("Idle");
            UILabel label = selBtn.GetComponentInChildren<UILabel>();
            label.color = Color.white;
            selBtn.SetGameObjectActive(false);
            selBtn.SetLabelText(string.Empty);
        }


        //备选单词
        selStr_ = config_.Candidates;
        BaseDataManager.Instance().UpsetArray(selStr_);
        SelectBtn stBtn;
        // The existing candidate buttons are relabeled and shown by index. This relies on
        // candidates_ holding a button for every index of the new word list, as DelayBtnShow
        // created for the first question.
        for (int i = selStr_.Length - 1; i > -1; i--)
        {
            stBtn = candidates_[i];
            stBtn.SetLabelText(selStr_[i]);
            stBtn.SetGameObjectActive(true);
        }
    }

    /// <summary>
    /// Sets the R label.
    /// </summary>
    private void SetRightLabel()
    {
        // The localized format receives the correct count and the total question count as its
        // arguments.
        labelRightNum.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.exam_label_rightnum.ToString()),
            rightNum_, questionNum);
    }

    /// <summary>
    /// Sets the time label text.
    /// </summary>
    /// <param name="tm">Tm.</param>
    private void SetTimeLabelText(int tm)
    {
        labelTime.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.exam_label_oddtime.ToString()), tm);
    }


    /// <summary>
    /// Runs the time.
    /// </summary>
    /// <returns>The time.</returns>
    private IEnumerator RunTime()
    {
        // Counting starts at RUN_TIME and continues while at least zero remains, so the loop ends
        // once the time drops below zero.
        curRunTime_ = RUN_TIME;

        while (curRunTime_ >= 0)
        {
            // The countdown pauses while bStop_ is set, so time spent in the intro, in the ready
            // panel, or after the exam has ended is not counted.
            while (bStop_)
            {
                yield return 0;
            }

			// Convert.ToInt32 rounds to the nearest second instead of truncating: 119.6 shows 120,
			// 119.4 shows 119, and 0.4 shows 0.
			int timerInt = Convert.ToInt32(curRunTime_);

            this.SetTimeLabelText(timerInt);

            yield return 0;
            // Each frame's elapsed time is subtracted after the yield.
            curRunTime_ -= Time.deltaTime;

        }
        
        // When time is up, the result panel opens with the same pass check that ShowFinally uses.
        ExamOverPanelContr.Create(rightNum_ >= passNum);

    }

    /// <summary>
    /// Adds to select.
    /// </summary>
    /// <param name="stBtn">St button.</param>
    public bool AddSelect(SelectBtn stBtn)
    {
        // The tapped candidate goes into the first empty slot from the left; if all four slots are
        // full, nothing changes and false is returned.
        for (int i = 0; i < selectBtnS_.Length; i++)
        {
            if (selectBtnS_[i] == null)
            {
                selectBtnS_[i] = stBtn;
                SelectBtn seledBtn = selectedBtnS_[i];
                seledBtn.SetLabelText(stBtn.GetLabelText());
                // The candidate's collider stays off until PlayGuessDieClip turns it back on, so
                // the button cannot be tapped again during the short clip.
                stBtn.SetColliderActive(false);
                
                // Setting testVictory makes PlayGuessDieClip check the answer once the animation
                // ends.
                testVictory = true;
                StartCoroutine(PlayGuessDieClip(stBtn, seledBtn));
                
                return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Plays the hide clip on selBtn, and after 0.1 s hides it, restores its scale and colliders,
    /// and shows seledBtn with its entry clip. The same method runs in both directions: candidate
    /// to slot on an add, and slot back to candidate on a remove.
    /// </summary>
    public IEnumerator PlayGuessDieClip(SelectBtn selBtn, SelectBtn seledBtn)
    {
        selBtn.GetComponent<Animator>().Play("GuessDieClip");
        yield return new WaitForSeconds(0.10F);
        selBtn.SetGameObjectActive(false);
        selBtn.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        selBtn.SetColliderActive(true);
        seledBtn.SetColliderActive(true);
        seledBtn.SetGameObjectActive(true);
        seledBtn.GetComponent<Animator>().Play("Donl");
        // Waits for the length of the current state on selBtn's animator before the answer check.
        float clipLength = selBtn.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(clipLength);

        // The answer is checked only if an add set testVictory and no earlier IsVictory call has
        // cleared it.
        if (testVictory)
        {
            IsVictory();
        }
    }

    /// <summary>
    /// Removes from select.
    /// </summary>
    /// <param name="sdBtn">Sd button.</param>
    public bool RemoveSelect(SelectBtn sdBtn)
    {
        // Finds the slot button that was tapped; if that slot held a candidate, the slot is hidden
        // and the candidate reappears.
        for (int i = 0; i < 4; i++)
        {
            SelectBtn stdBtn = selectedBtnS_[i];
            if (stdBtn == sdBtn)
            {
                if (selectBtnS_[i] != null)
                {
                    StartCoroutine(PlayGuessDieClip(sdBtn, selectBtnS_[i]));
                }
                // The slot is emptied even when it held nothing, and true is still returned.
                selectBtnS_[i] = null;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Plays the right or wrong.
    /// </summary>
    /// <param name="isRight">回答是否正确.</param>
    private void PlayRightOrWrong(bool isRight)
    {
        if (isRight)
        {
            rightOrWrong.spriteName = ICON_RIGHT;
            // Only a correct answer plays the particle effect.
            parSystem.Play();

            //回答正确，播放胜利音频
            AudioManager.GetInstance().PlayClipAtCamera("phrasesuccess", null);

        }
        else
        {
            rightOrWrong.spriteName = ICON_WRONG;

            //回答错误，播放错误音频
            AudioManager.GetInstance().PlayClipAtCamera("phraseerror", null);
        }

        // ShowFinally hides the indicator half a second later.
        rightOrWrong.gameObject.SetActive(true);

        rightOrWrong.GetComponent<Animator>().Play(ROW_ANIMATOR_NAME);
    }
    
    /// <summary>
    /// Plays the heart boom.
    /// </summary>
    private void PlayHeartBoom()
    {
        // The heart display is set to the remaining count after a wrong answer.
        this.heartsContr.SetHeartsNum(heartsNum_);
    }

    /// <summary>
    /// AddSelect sets this flag and IsVictory clears it, so each add leads to at most one check
    /// from PlayGuessDieClip.
    /// </summary>
    private bool testVictory = false;
    /// <summary>
    /// Is the victory.
    /// </summary>
    public void IsVictory()
    {
        testVictory = false;
        string str = string.Empty;
        // The four placed words are joined in slot order, and any empty slot returns without
        // scoring. Slots holding "ab", "cd", "ef" and "gh" give "abcdefgh", which must match
        // answer_ exactly.
        foreach (SelectBtn selBtn in selectBtnS_)
        {
            if (selBtn != null)
            {
                str += selBtn.GetLabelText();
            }
            else
            {
                return;
            }
        }

        if (str == answer_)
        {
            PlayRightOrWrong(true);
            this.rightNum_++;
            //上传godeye任务数据
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.NormalCount, 1);
        }
        else
        {
            PlayRightOrWrong(false);
            // A wrong answer costs one heart.
            this.heartsNum_--;
            PlayHeartBoom();
        }

        // The exam moves on to the next question whether the answer was right or wrong.
        this.datasIndex_++;

        this.setNextInfo_ = true;

        // Touch stays off until ShowFinally loads the next question or ends the exam.
        component_.DisableTouch();

        if (onceTranscript_)
        {
            StartCoroutine(ShowFinally());
        }
        
    }

    public void OnSelectBtnClickHandler(SelectBtn value)
    {
        // The bool result is ignored, so a tap while all slots are full does nothing.
        AddSelect(value);
    }

    public void OnSelectedBtnClickHandler(SelectBtn value)
    {
        // Tapping a filled answer slot sends its word back to the candidates.
        RemoveSelect(value);
    }

    void OnResume(GameObject go)
    {
        OffCollidersActive();
    }

    /// <summary>
    /// Offs the colliders active. 关闭碰撞体
    /// </summary>
    private void OffCollidersActive()
    {
        // Each collider's object is switched off, the collider is disabled, and the object is
        // switched back on.
        foreach (Collider col in offColliders)
        {
            col.gameObject.SetActive(false);
            col.enabled = false;
            col.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// While this flag is true, IsVictory may start ShowFinally; ShowFinally clears it at start and
    /// sets it again only when a next question follows.
    /// </summary>
    private bool onceTranscript_ = true;


}
