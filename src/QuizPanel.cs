/*
 * Runs one quiz round in one of two modes chosen from the current story config. Ordinary mode has
 * a fixed question set, five hearts, a 40-second clock and hint props. Challenge (HARD) mode draws
 * endless batches of five questions and adds a 60-second clock, score, combos and rising
 * difficulty. Start loads the questions, shows the first one and launches the RunTime coroutine,
 * which counts down while suspend_ is false and opens a result panel when time runs out. Each
 * answer goes through IsVictory, which scores it, locks touch and starts ShowFinally; after half a
 * second that calls InitNextInfo to show the next question or end the round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIComponent))]
public class QuizPanel : MonoBehaviour
{
	// 常量
	private const string ICON_RIGHT = "icon_right";
	private const string ICON_WRONG = "icon_mistake";
	private const string FIRST_SPRITE_NAME = "btn_word_yellow2";
	private const string SELECTED_SPRITE_NAME = "btn_word_yellow3_on";
	private const string ROW_ANIMATOR_NAME = "RightOrWrong";
	
    /// <summary>
    /// Starting clock values in seconds; challenge mode also uses CHALLENGE_RUN_TIME to cap fever
    /// time bonuses.
    /// </summary>
    private const float CHALLENGE_RUN_TIME = 60;
    private const float ORDINARY_RUN_TIME = 40;
    /// <summary>
    /// The clock is set to this value, not increased by it, after buying time; Convert.ToInt32
    /// rounds 10.49 to 10, so the label shows 10 at once.
    /// </summary>
    private const float ADD_TIME = 10.49f;
    private const int QUESTION_NUM = 10;
    /// <summary>
    /// In challenge mode every 5 correct answers raise the difficulty by one, up to MAX_DIFFICULTY.
    /// </summary>
    private const int DIFFICULTY_UP_NUM = 5;
    private const int MAX_DIFFICULTY = 9;

	private static string GUI_PATH = "Quiz/QuizPanel";

	public UILabel title;
    public UILabel challengeScoreLabel;
    public UILabel challengeTimeLabel;
    public GameObject scoreBg;
    public ProgressBar comboBar;
    
	public UISprite rightOrWrong;
	public UILabel numLabel;
	public UILabel timeLabel;
	public UISprite questionType;
	public UILabel lbquestionType;

	public UILabel questionLabel;

	public SelectBtn[] answerBtns;

	public UIPanel clipPanel;
    public UIPanel clipHelpPanel;
    
	public UIButton hintBtn;
    public GameObject comboObj;
    public HeartsContr heartsContr;
    public GameObject tweenTimeHelper;

    #region private数据成员

    private float curRunTime_;   // 当前时间
	private QuizDataConfig[] configs_;
	private QuizDataConfig config_;
	private string type_;
	private string question_;
	private string answer_;
	private string[] candidates_;

	/// <summary>
	/// Challenge mode offers the time purchase only once per round.
	/// </summary>
	private bool canBuyTime_ = true;
	private int buyPrice_ = 50;

	private int difficulty_ = 1;
	private int datasIndex_;
	/// <summary>
	/// Ordinary mode ends the round when this reaches 0.
	/// </summary>
	private int heartsNum_ = 5;
	/// <summary>
	/// Ordinary mode counts all correct answers for the result panel; challenge mode counts correct
	/// answers since the last difficulty increase.
	/// </summary>
	private int rightNum_;
	private int hintNumber_ = 1;  // 道具使用次数
	
	private List<SelectBtn> wrongBtnList_;
    /// <summary>
    /// Colliders queued by hints; OffCollidersActive switches them off when the panel resumes, and
    /// the list is cleared for each new question.
    /// </summary>
    private List<Collider> offColliders_ = new List<Collider>();
    private bool challengeMode_;
    private int score_;
    /// <summary>
    /// setNextInfo_ and onceTranscript_ together make one answer lead to a single delayed
    /// ShowFinally; see IsVictory.
    /// </summary>
    private bool setNextInfo_ = true;
    private bool onceTranscript_ = true;
    /// <summary>
    /// While true, RunTime stops counting down; the component's SuspendFunc, the intro, prop and
    /// result flows all write it.
    /// </summary>
    private bool suspend_;
    private int comboCount_;
    private int maxComboCount_;
    /// <summary>
    /// Points for the current answer plus any combo level-up bonus, shown as floating text and then
    /// reset.
    /// </summary>
    private int comboTotalScore;
    private Animation queTypeAnimation;
    private Animation clipHelpAnimation;
    
    /// <summary>
    /// Seconds added by a combo fever and removed per wrong answer in challenge mode; both stay 0
    /// when no ComboToTime config exists for the quiz.
    /// </summary>
    private int addTime_;
    private int subTime_;
    private ComboToTimeConfig comboToTimeConfig_;

    private UIComponent component_;

    #endregion

    #region  功能函数
    // 创建Panel
    public static QuizPanel Create()
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        return go.GetComponent<QuizPanel>();
    }

    // 当UI加载完毕
    void Start()
    {
        component_ = GetComponent<UIComponent>();
        // Lets the UIComponent pause or resume the timer from outside.
        component_.SuspendFunc = (value) =>
        {
            suspend_ = value;
        };

        challengeMode_ = LevelManager.GetInstance().CurStoryConfig.Mode == ModeType.HARD;

        ComboBarInit();

        // 挑战模式
        if (challengeMode_)
        {
            title.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.quiz_title_dekaron.ToString());
            // Challenge mode starts at difficulty 1 with a batch of 5 questions.
            BaseConfig[] configArr = QuizDataManager.Instance().GetDataConfig(difficulty_, challengeMode_, 5, -5, -5, -5);
            configs_ = new QuizDataConfig[configArr.Length];
            for (int i = 0; i < configArr.Length; i++)
            {
                configs_[i] = (QuizDataConfig)configArr[i];
            }

            scoreBg.SetActive(true);
            ChallengeInit();
        }
        // 普通模式
        else
        {
            title.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.quiz_title.ToString());

            // Only ordinary mode listens for "OnResume", which is when hint-removed buttons
            // actually lose their colliders.
            component_.AddEventListener("OnResume", OnResume, GetInstanceID().ToString());

            // Ordinary difficulty comes from the story config and stays fixed for the round.
            difficulty_ = LevelManager.GetInstance().CurStoryConfig.Difficulty;
            BaseConfig[] configArr = QuizDataManager.Instance().GetDataConfig(difficulty_, challengeMode_, QUESTION_NUM, -5, -5, -5);
            configs_ = new QuizDataConfig[configArr.Length];
            for (int i = 0; i < configArr.Length; i++)
            {
                configs_[i] = (QuizDataConfig)configArr[i];
            }

            Init();
            EventDelegate.Add(hintBtn.onClick, OnHintBtnClickHandler);
        }

        // The timer starts at once but stays paused while PlayTalk or ReadyGo hold suspend_ until
        // their panels call back.
        StartCoroutine(RunTime());

        if (challengeMode_)
        {
            ReadyGo();
        }
        else
        {
            PlayTalk();
        }

        queTypeAnimation = questionType.GetComponent<Animation>();
        // Starts an endless random shake on the question-type mark; see PlayAtSomeTimeShake.
        StartCoroutine(PlayAtSomeTimeShake(queTypeAnimation, "MarkFadeAniForTitle","MarkShakeAni"));
    }
    
    void ComboBarInit()
    {
        if (challengeMode_)
        {
            comboBar.Init(QuizDataManager.Instance().GetComboList());

            comboBar.levelUpFunc = (go, value) =>
            {
                // A combo level-up adds its value both to the total score and to the points about
                // to be shown for the current answer.
                int added = (int)value;
                score_ += added;
                comboTotalScore += added;
            };

            {
                var comboDataInstance = ComboToTimeManager.Instance();
                comboToTimeConfig_ = comboDataInstance.GetConfigByModel(GameType.Quiz.ToString());
                if (comboToTimeConfig_ != null)
                {
                    addTime_ = comboToTimeConfig_.AddTime;
                    subTime_ = comboToTimeConfig_.SubTime;
                }
            }

            comboBar.ferverFunc = (go, value) =>
            {
                // Adds addTime_ trimmed by how far the whole-second target passes
                // CHALLENGE_RUN_TIME: with 55.7 s left and addTime_ 10, targetTime is 65, added
                // becomes 5, and the clock reads 60.7.
                int targetTime = (int)(curRunTime_ + addTime_);
                int added = addTime_;
                if (targetTime > CHALLENGE_RUN_TIME)
                {
                    added -= (int)(targetTime - CHALLENGE_RUN_TIME);
                }
                curRunTime_ += added;
                ComboShowTimePanel.Create(tweenTimeHelper, added);
            };
        }
    }
    
    void PlayTalk()
    {
        // The talk callback unpauses, but ReadyGo pauses again straight away until the GoPanel
        // calls back.
        suspend_ = true;
        // Counts each ordinary round started toward the OnceQuiz task.
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceQuiz, 1);
        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceQuiz, (go) =>
        {
            suspend_ = false;
            ReadyGo();
        });
    }
    
    void ReadyGo()
    {
        suspend_ = true;
        GoPanel.Create((go) =>
        {
            suspend_ = false;
        });
    }

    IEnumerator PlayAtSomeTimeShake(Animation ani, string aniFirst, string aniSecond)
    {
        // The integer Random.Range excludes its maximum, so the wait is 2, 3 or 4 seconds.
        int time = UnityEngine.Random.Range(2, 5);
        yield return new WaitForSeconds(time);
        // The shake is skipped while the fade animation plays, so the two never overlap.
        if (!ani.IsPlaying(aniFirst))
        {
            ani.Play(aniSecond);
        }
        // Restarts itself as a fresh coroutine, so the loop runs until the object is destroyed.
        StartCoroutine(PlayAtSomeTimeShake(ani, aniFirst, aniSecond));
    }

    IEnumerator ShowFinally()
    {
        // Cleared first, so further answers during the half-second wait start no second
        // ShowFinally.
        onceTranscript_ = false;

        yield return new WaitForSeconds(0.5f);
        // Checked after the wait and cleared here, so the next question is prepared only once.
        if (setNextInfo_)
        {
            rightOrWrong.gameObject.SetActive(false);
            InitNextInfo();
            component_.EnableTouch();
            setNextInfo_ = false;
        }
    }

    /// <summary>
	/// 初始化QuizPanel
	/// </summary>
	private void Init()
	{
		// Reads question datasIndex_; InitNextInfo only calls this while the index is inside
		// configs_.
		config_ = configs_[datasIndex_];
		type_ = config_.Type;
		question_ = config_.Question;
		answer_ = config_.Answer;
		candidates_ = config_.Candidates;
        
		SetNumLabelText();
		SetQuestionTypeText(type_);
		SetQuestionLabelText(question_);
		SetAnswerBtnsText(candidates_);

		clipPanel.gameObject.SetActive(true);
        clipHelpPanel.gameObject.SetActive(true);
		heartsContr.gameObject.SetActive(true);
		// Re-enables the hint button, which hints may have disabled on the previous question.
		hintBtn.GetComponent<Collider>().enabled = true;

		offColliders_.Clear();
        clipHelpAnimation = clipHelpPanel.GetComponentInChildren<Animation>();
        // Only the first question starts the help shake, since that loop keeps itself alive.
        if (datasIndex_ == 0)
            StartCoroutine(PlayAtSomeTimeShake(clipHelpAnimation, "MarkFadeAniForTitle","MarkShakeAni"));
	}

    /// <summary>
    /// 初始化QuizPanel
    /// </summary>
    private void ChallengeInit()
    {
        // When the batch of 5 is used up, a new one is fetched at the current difficulty, so a
        // difficulty increase only takes effect from the next batch.
        if (datasIndex_ >= configs_.Length)
        {
            BaseConfig[] configArr = QuizDataManager.Instance().GetDataConfig(difficulty_, challengeMode_, 5, -5, -5, -5);
            configs_ = new QuizDataConfig[configArr.Length];
            for (int i = 0; i < configArr.Length; i++)
            {
                configs_[i] = (QuizDataConfig)configArr[i];
            }
            datasIndex_ = 0;
        }
        
        config_ = configs_[datasIndex_];
        type_ = config_.Type;
        question_ = config_.Question;
        answer_ = config_.Answer;
        candidates_ = config_.Candidates;

        SetQuestionTypeText(type_);
        SetQuestionLabelText(question_);
        SetAnswerBtnsText(candidates_);
        
        SetScoreLabel();
        comboBar.gameObject.SetActive(true);
    }
    
	/// <summary>
	/// 设置题目总数
	/// </summary>
	private void SetNumLabelText()
	{
		// Shows correct answers so far against the total question count.
		numLabel.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.exam_label_rightnum.ToString()), rightNum_, configs_.Length);
		numLabel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设定时间
    /// </summary>
    /// <param name="seconds">时间</param>
    private void SetTimeLabelText(int seconds)
    {
        if (challengeMode_)
        {
            var prevText = challengeTimeLabel.text;
            challengeTimeLabel.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.exam_label_oddtime.ToString()), seconds);
            challengeTimeLabel.gameObject.SetActive(true);
            // Ticks only when the shown text changes, so once per whole second during the last 10
            // seconds; even seconds play "tick1", odd ones "tick2".
            if (challengeTimeLabel.text != prevText && seconds <= 10 && seconds > -1)
            {
                if (seconds % 2 == 0)
                {
                    AudioManager.GetInstance().PlayClipAtCamera("tick1");
                }
                else
                {
                    AudioManager.GetInstance().PlayClipAtCamera("tick2");
                }
            }
        }
        else
        {
            var prevText = timeLabel.text;
            timeLabel.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.exam_label_oddtime.ToString()), seconds);
            timeLabel.gameObject.SetActive(true);
            if (timeLabel.text != prevText && seconds <= 10 && seconds > -1)
            {
                if (seconds % 2 == 0)
                {
                    AudioManager.GetInstance().PlayClipAtCamera("tick1");
                }
                else
                {
                    AudioManager.GetInstance().PlayClipAtCamera("tick2");
                }
            }
        }
    }

    /// <summary>
    /// 挑战模式分数显示
    /// </summary>
    private void SetScoreLabel()
    {
        challengeScoreLabel.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.quiz_label_score.ToString()), score_);
        challengeScoreLabel.gameObject.SetActive(true);
    }

    /// <summary>
	/// 设定题目类型
	/// </summary>
	private void SetQuestionTypeText(string type)
	{
		lbquestionType.text = type;	
    }
	
	/// <summary>
	/// 设定构造的问题信息
	/// </summary>
	private void SetQuestionLabelText(string question)
	{
        questionLabel.text = question;
	}
	
	/// <summary>
	/// 设定候选按钮上的文字
	/// </summary>
	private void SetAnswerBtnsText(string[] strArr)
	{
        wrongBtnList_ = new List<SelectBtn>();
		// The candidates array goes through BaseDataManager.UpsetArray before the buttons read it
		// by index; it must hold at least as many entries as answerBtns.
		BaseDataManager.Instance().UpsetArray(strArr);
		for (int i = 0; i < answerBtns.Length; i++)
		{
			string text = strArr[i];
			SelectBtn btn = answerBtns[i];
            btn.GetComponent<UIButton>().normalSprite = FIRST_SPRITE_NAME;
			btn.SetLabelText(text);
			btn.SetColliderActive(true);
			btn.RefreshMe();

			// Every button not showing the answer text joins wrongBtnList_, the pool HintAnswer
			// removes options from.
			if (text != answer_)
            {
                wrongBtnList_.Add(btn);
            }
		}
	}

	/// <summary>
	/// 播放正确或者错误的视觉特效
	/// </summary>
	private void PlayRightOrWrong(bool isRight)
	{
		if (isRight)
		{
			rightOrWrong.spriteName = ICON_RIGHT;
			AudioManager.GetInstance().PlayClipAtCamera("phrasesuccess");
		}
		else
		{
			rightOrWrong.spriteName = ICON_WRONG;
			AudioManager.GetInstance().PlayClipAtCamera("phraseerror");
		}
		
		rightOrWrong.gameObject.SetActive(true);
		rightOrWrong.GetComponent<Animator>().Play(ROW_ANIMATOR_NAME);
		questionLabel.GetComponent<Animation>().Play("MarkFadeAni");
	}
	
    /// <summary>
    /// 判断下一个内容要刷新成什么样
    /// </summary>
	private void IsVictory(SelectBtn stBtn)
	{
		string text = stBtn.GetLabelText();

        // 挑战模式
        if (challengeMode_)
        {
            if (text == answer_)
            {
                PlayRightOrWrong(true);
                ++rightNum_;
                ++comboCount_;
                if (comboCount_ > maxComboCount_)
                {
                    maxComboCount_ = comboCount_;
                }
                ComboCount.Create(comboObj.gameObject, string.Format("{0}", comboCount_));

                // The integer Random.Range gives 10 to 19 points.
                var addScore = Random.Range(10, 20);
                score_ += addScore;
                comboTotalScore += addScore;
                // Updating the bar may fire levelUpFunc, which adds to comboTotalScore; that is
                // why the floating text below shows comboTotalScore rather than addScore.
                comboBar.UpdateBar(true);

                ScoreTextShow.Create(stBtn.gameObject, comboTotalScore, true);
                comboTotalScore = 0;

                // E.g. the fifth correct answer at difficulty 3 sets difficulty 4 and restarts the
                // count; at difficulty 9 the count just keeps growing.
                if (rightNum_ == DIFFICULTY_UP_NUM && difficulty_ < MAX_DIFFICULTY)
                {
                    ++difficulty_;
                    rightNum_ = 0;
                }
            }
            else
            {
                PlayRightOrWrong(false);
                comboCount_ = 0;
                // Wrong answers cost 5 points, floored at 0; the floating "-5" appears only when
                // the score did not drop below 0.
                score_ -= 5;
                if (score_ < 0)
                {
                    score_ = 0;
                }
                else
                {
                    ScoreTextShow.Create(stBtn.gameObject, 5, false);
                }
                // The time penalty is floored at 0, after which RunTime offers the one-time
                // purchase or ends the round.
                var remaining = curRunTime_ - subTime_;
                curRunTime_ = remaining > 0 ? remaining : 0;
                ComboShowTimePanel.Create(tweenTimeHelper, -subTime_);
                comboBar.UpdateBar(false);
            }
            ++datasIndex_;
        }
        // 闯关模式
        else
        {
            if (text == answer_)
            {
                PlayRightOrWrong(true);
                ++rightNum_;
            }
            else
            {
                PlayRightOrWrong(false);
                --heartsNum_;
                heartsContr.SetHeartsNum(heartsNum_);
            }
            ++datasIndex_;
        }
        // Touch stays disabled until ShowFinally prepares the next question.
        setNextInfo_ = true;
        component_.DisableTouch();
        // False while a ShowFinally is already pending, or after an ordinary round has ended.
        if (onceTranscript_)
        {
            StartCoroutine(ShowFinally());
        }
	}

	/// <summary>
	/// 初始化下一个问题信息
	/// </summary>
	private void InitNextInfo()
	{
        // 挑战模式
        if (challengeMode_)
        {
            ChallengeInit();
            onceTranscript_ = true;
        }
        // 闯关模式
        else
        {
            // The round ends after the last question or the last heart; suspend_ freezes RunTime
            // so it never creates a second result panel, and onceTranscript_ stays false so later
            // answers start no ShowFinally.
            if (heartsNum_ <= 0 || datasIndex_ >= configs_.Length)
            {
                // 打开成绩面板
                TranscriptPanel.Create(rightNum_, GameType.Quiz);
                suspend_ = true;
            }
            else
            {
                Init();
                onceTranscript_ = true;
            }
        }
	}

	/// <summary>
	/// 提示答案方法
	/// </summary>
    public void HintAnswer(GameObject go)
	{		
		// Resumes the timer that OnHintBtnClickHandler paused.
		suspend_ = false;

        TaskManager.GetInstance().UpdateTaskAdd(TaskType.PromptCount, 1);
		// Each hint removes one wrong option by queuing its collider, which is switched off on
		// resume; once no wrong options remain, the hint button's own collider is queued too.
		if (wrongBtnList_.Count > 0)
		{
			SelectBtn btn = wrongBtnList_[0];
			offColliders_.Add(btn.GetComponent<Collider>());
			wrongBtnList_.RemoveAt(0);
		}
		if (wrongBtnList_.Count <= 0)
		{
			offColliders_.Add(hintBtn.GetComponent<Collider>());
		}
	}

    /// <summary>
    /// 购买时间
    /// </summary>
    public void BuyTime(GameObject go)
    {
        // Sets the clock rather than adding to it.
        curRunTime_ = ADD_TIME;
        suspend_ = false;
    }

    /// <summary>
    /// 计时方法
    /// </summary>
    IEnumerator RunTime()
    {
        if (challengeMode_)
        {
            curRunTime_ = CHALLENGE_RUN_TIME;
        }
        else
        {
            curRunTime_ = ORDINARY_RUN_TIME;
        }

        // Runs until the clock drops below 0; the label already shows 0 once the clock is below
        // 0.5.
        while (curRunTime_ >= 0)
        {
            int timerInt = System.Convert.ToInt32(curRunTime_);
            SetTimeLabelText(timerInt);
            // The first time the display reaches 0 in challenge mode, the clock pauses and an
            // AddTime prop panel opens; confirming resets the clock to ADD_TIME, declining just
            // resumes.
            if(timerInt == 0 && challengeMode_)
            {
                SetTimeLabelText(0);
                if (canBuyTime_)
                {
                    suspend_ = true;
					
					BagType bagType = BagType.AddTime;
	                BagCell cell = BagManager.GetInstance().GetBagCellByID(bagType);
					
					PropPanel.Create(1, bagType, (gog)=>{
						BuyTime(null);
						
					},
                                         (go) =>
                                         {
						suspend_ = false;
					}, 1, 0);

                    canBuyTime_ = false;
                }
            }
            // Waits one frame, then idles while paused; only the frame after resuming counts
            // toward the clock.
            yield return 0;
            while (suspend_)
            {
                yield return 0;
            }
            curRunTime_ -= Time.deltaTime;
        }

        if (challengeMode_)
        {
            // The challenge bonus depends on the best combo and the final score, and is 0 without
            // a config.
            var scoreAdded = comboToTimeConfig_ != null ? comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_,score_) : 0;
            DekaronTranscriptPanel.Create(score_, scoreAdded, GameType.Quiz);
            
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.QuizCount, 1);
        }
        else
        {
            int chapterId = LevelManager.GetInstance().CurChapterConfig.Id;
            // When ordinary time runs out, the result reports the correct answers so far.
            TranscriptPanel.Create(rightNum_, GameType.Quiz);
        }
		
    }
	
	/// <summary>
	/// 候选按钮的单击方法
	/// 标记现实 然后执行互动
	/// </summary>
	public void OnAnswerBtnClickHandler(SelectBtn stBtn)
	{
        // Marks the chosen button before it is scored.
        stBtn.GetComponent<UIButton>().normalSprite = SELECTED_SPRITE_NAME;
		IsVictory(stBtn);
	}

    void OnResume(GameObject go)
    {
        OffCollidersActive();
    }
	
	/// <summary>
	/// 提示按钮响应方法
	/// </summary>
	private void OnHintBtnClickHandler()
	{
        // Pauses the timer while the prop panel is open; confirming unpauses through HintAnswer
        // and raises hintNumber_ for the next PropPanel, while cancelling unpauses directly.
        suspend_ = true;
		BagType bagType = BagType.DelError;
	    BagCell cell = BagManager.GetInstance().GetBagCellByID(bagType);
		PropPanel.Create(hintNumber_, bagType, 
                         (go) => {
			HintAnswer(null);
			hintNumber_++;
		}, 
                         (go) =>
                         {
			suspend_ = false;
		},0,0);
	}

    /// <summary>
    /// 关闭被禁用的碰撞器
    /// </summary>
    private void OffCollidersActive()
    {
        foreach (Collider collider in offColliders_)
        {
            // The collider is disabled while its object is inactive and the object is then
            // reactivated, so the button stays visible but no longer reacts to clicks.
            collider.gameObject.SetActive(false);
            collider.enabled = false;
            collider.gameObject.SetActive(true);
        }
    }
    #endregion

}
