/*
 * Runs one image-guessing puzzle: it shows a picture from an asset bundle, spawns candidate
 * character buttons and lets the player fill four answer slots. selectBtnS_ records which
 * candidate sits in each slot, and selectedBtnS_ holds the four slot buttons. AddSelect,
 * RemoveSelect and ChangeSelect keep these two arrays in step and animate each move through
 * PlayGuessDieClip, which calls IsVictory after a player placement. Hints fill the first empty
 * slot and lock it by listing its collider in offColliders_. Locked slots are saved to PlayerInfo
 * per level and restored on re-entry, with setup spread over timed coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FunDelegate;

[RequireComponent(typeof(UIComponent))]
public class GuessPanel : MonoBehaviour
{
    /// <summary>
    /// Joins chapter, story and index into the level key that InitHintCache compares and
    /// SaveHintCache stores, for example "2_5_3".
    /// </summary>
    public const char SPLIT_NAME = '_';
    public const string STEDBTN_NANE = "sted_";
    public const string STBTN_NAME = "st_";
    public const int INFO_PRICE = 100;
    public const string JSON_KEY = "guess";

    public ParticleSystem parSystem;
    public UITexture hintPhoto;
    public Transform selectBtn;
    public Transform selectTable;
    public Transform selectedBtn;
    public Transform selectedGrid;
    public UIPanel clipHelpPanel;
    public UIButton hintBtn;
    public UIButton infoBtn;
    public UIButton helpBtn;
    public UITweener helpTargetTweener;
    public UILabel title;
    public GameObject clipPanel;

    private int difficulty_ = 1;
    private GuessDataConfig config_;
    /// <summary>
    /// Starts at 1 and rises by one for each restored or confirmed hint; it is passed to PropPanel
    /// as the number of the next hint.
    /// </summary>
    private int hintNumber_ = 1;
    /// <summary>
    /// Stays true until the explanation is opened through HintInfo in this level; it is saved with
    /// the hint cache, so re-entering the level skips the PropPanel step.
    /// </summary>
    private bool unBuyInfo_ = true;
    private List<SelectBtn> answerList_ = new List<SelectBtn>();
    private List<SelectBtn> wrongList_ = new List<SelectBtn>();
    /// <summary>
    /// Which candidate occupies each of the four answer slots, null for an empty slot; index i
    /// pairs with the slot button selectedBtnS_[i].
    /// </summary>
    private SelectBtn[] selectBtnS_;
    private SelectBtn[] selectedBtnS_;
    /// <summary>
    /// Sized for 24 candidate buttons; DelayBtnShow and the later loops read every entry, so the
    /// config is expected to supply exactly 24 candidates.
    /// </summary>
    private SelectBtn[] candidates_;
    private string[] selStr_;
    private string answer_;
    /// <summary>
    /// Set when all four slots hold a wrong answer; the next placement, hint or slot click first
    /// clears or resets the slots.
    /// </summary>
    private bool wrongAndFull_ = false;
    /// <summary>
    /// True once hints for this level were restored or saved, so a win knows to erase the saved
    /// cache.
    /// </summary>
    private bool infoCache_ = false;
    /// <summary>
    /// Colliders of hint-filled slots; slots listed here stay locked, are skipped when clearing and
    /// are the only ones saved as hints.
    /// </summary>
    private List<Collider> offColliders_ = new List<Collider>();
    private bool helpOnOff_ = true;
    private BagType curBagType_ = BagType.PromptInfo;
    private bool onceTranscript_ = true; // 第一次过关
    private Animation clipHelpAnimation;
    private Texture2D texture_;
    private static string GUI_PATH = "Guess/GuessPanel";
    private static GuessPanel instance_;
    public static GuessPanel Create()
    {
        // Loads the prefab from Resources on each call, so every Create makes a new panel, and its
        // Awake then becomes the static instance.
        GameObject newObj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        return newObj.GetComponent<GuessPanel>();
    }
    private UIComponent component_;

    private void Awake()
    {
        // Runs first so the help tweener's enabled state comes from the saved settings before
        // Start builds the panel.
        SetHelpOnOff();
        instance_ = this;
        component_ = gameObject.GetComponent<UIComponent>();
        component_.AddEventListener("OnResume", OnResume, GetInstanceID().ToString());
    }

    void Start()
    {
        difficulty_ = LevelManager.GetInstance().CurStoryConfig.Difficulty;
        config_ = GuessDataManager.Instance().GetDataConfig(difficulty_,false) as GuessDataConfig;
        Debug.Log(difficulty_ + "~~~~~~~~~~~~~~~~~~~~~~~~~~~~取到的数据ID：" + config_.Id);
        #region 初始化界面上的信息
        // 初始化容器
        selectBtnS_ = new SelectBtn[4];
        selectedBtnS_ = new SelectBtn[4];
        candidates_ = new SelectBtn[24];
        // IsVictory and the hint code both index answer_ by slot, one character per slot.
        answer_ = config_.Answer;
        clipHelpAnimation = clipHelpPanel.GetComponentInChildren<Animation>();
        Init();
        #endregion
    }

    public static GuessPanel GetInstance()
    {
        return instance_;
    }

    private void Init()
    {
        #region 初始化时候就开启的线程
        // 1 生成已选择的按钮
        for (int i = 0; i < 4; i++)
        {
            // Each slot is a clone of the selectedBtn template, named sted_0 to sted_3, starting
            // with an empty label.
            Transform newObj = ((GameObject)Instantiate(selectedBtn.gameObject)).transform;
            newObj.parent = selectedGrid;
            newObj.localScale = Vector3.one;
            newObj.name = STEDBTN_NANE + i;
            newObj.gameObject.SetActive(true);
            SelectBtn stBtn = newObj.gameObject.GetComponent<SelectBtn>();
            stBtn.SetLabelText(string.Empty);
            selectedBtnS_[i] = stBtn;
        }
        #endregion
        #region 这获取图片
        string imageSetId = config_.ImageSetId;
        // 改解析为二进制文件
        AssetBundle setBundle = GameManager.GetInstance().GetAssetBundle(imageSetId);
        // The 4x4 size is only a starting size, because LoadImage resizes the texture to the PNG
        // stored as a TextAsset in the image-set bundle; texture_ keeps it so OnDestroy can free
        // it.
        Texture2D texture = texture_ = new Texture2D(4, 4, TextureFormat.RGBA32, false);
        TextAsset img = setBundle.Load(config_.Id + ".png") as TextAsset;
        texture.LoadImage(img.bytes);
        hintPhoto.mainTexture = texture;
        #endregion
		//是否显示分享按钮
		SetShareBtn();
        #region 通知任务：完成一副看图猜成语
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceImageGuess, 1);
        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceImageGuess, null);
        #endregion
        // The three coroutines run side by side: the slots are hidden after one frame, the
        // candidates appear after 0.5 s, and the help shake loops for the panel's lifetime.
        StartCoroutine(DelayBtnShow());
        StartCoroutine(UnactiveSelectBtns());
        StartCoroutine(PlayAtSomeTimeShake(clipHelpAnimation, "MarkFadeAniForTitle", "MarkShakeAni"));
    }

    IEnumerator DelayBtnShow()
    {
        title.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.guess_title.ToString());
        yield return new WaitForSeconds(0.5f);
        // 2 生成随机的选项
        selStr_ = config_.Candidates;
        // The on-screen order follows selStr_ after this call, and candidates_[i] always carries
        // selStr_[i], which the hint code relies on when it maps a character back to a button by
        // index.
        BaseDataManager.Instance().UpsetArray(selStr_);
        for (int i = 0; i < selStr_.Length; i++)
        {
            Transform selectBtnTrans = ((GameObject)Instantiate(selectBtn.gameObject)).transform;
            selectBtnTrans.name = STBTN_NAME + i;
            selectBtnTrans.parent = selectTable;
            selectBtnTrans.localScale = Vector3.one;
            selectBtnTrans.gameObject.SetActive(true);
            SelectBtn stBtn = selectBtnTrans.gameObject.GetComponent<SelectBtn>();
            stBtn.SetLabelText(selStr_[i]);
            candidates_[i] = stBtn;

        }
        // Reposition lays the buttons out only after all of them are parented to the table.
        selectTable.GetComponent<UITable>().Reposition();

        #region  注册提示按钮的时间
        EventDelegate.Add(hintBtn.onClick, OnHintBtnClickHandler);
        EventDelegate.Add(infoBtn.onClick, OnInfoBtnClickHandler);
        EventDelegate.Add(helpBtn.onClick, OnHelpBtnClickHandler);
        #endregion
        // Touch stays disabled until ShowSelectBtns has restored the saved hints half a second
        // later.
        component_.DisableTouch();
        StartCoroutine(ShowSelectBtns());
        //选项按钮加载完毕，播放掉落动画
        foreach (SelectBtn selBtn in candidates_)
        {
            selBtn.SetGameObjectActive(true);
            selBtn.GetComponent<Animator>().Play("Donl");
        }
    }

    IEnumerator UnactiveSelectBtns()
    {
        // Waits one frame, so the slots are hidden after the frame in which they were created.
        yield return 1;
        foreach (SelectBtn selBtn in selectedBtnS_)
        {
            selBtn.SetGameObjectActive(false);
        }
    }

    IEnumerator ShowSelectBtns()
    {
        yield return new WaitForSeconds(0.5f);
        // Runs only after candidates_ and selStr_ exist, since restoring hints places candidate
        // buttons; OffCollidersActive must follow so the restored slots end up with their
        // colliders disabled.
        InitHintCache();
        component_.EnableTouch();
        // 激活相应碰撞器
        OffCollidersActive();
    }

    /// <summary>
    /// 在一段时间内播放
    /// </summary>
    /// <returns>The at some time shake.</returns>
    /// <param name="ani">Ani.</param>
    /// <param name="aniFirst">Ani first.</param>
    /// <param name="aniSecond">Ani second.</param>
    IEnumerator PlayAtSomeTimeShake(Animation ani, string aniFirst, string aniSecond)
    {
        // Integer Random.Range excludes the upper bound, so the wait is 2, 3 or 4 seconds.
        int time = Random.Range(2, 5);
        yield return new WaitForSeconds(time);
        if (!ani.IsPlaying(aniFirst))
        {
            ani.Play(aniSecond);
        }
        // Each run starts the next one and then ends, so the shake repeats until the panel is
        // destroyed.
        StartCoroutine(PlayAtSomeTimeShake(ani, aniFirst, aniSecond));
    }

    /// <summary>
    /// For each answer character, picks the first candidate with that label not already picked, so
    /// a repeated character maps to distinct buttons; for answer "ABAC" with candidates A, A, B, C,
    /// both A buttons are used.
    /// </summary>
    private void SetAnswerList()
    {
        for (int i = 0; i < answer_.Length; i++)
        {
            string s = new string(new char[] { answer_[i] });
            for (int j = 0; j < candidates_.Length; j++)
            {
                SelectBtn btn = candidates_[j];
                if (btn.GetLabelText() == s && !answerList_.Contains(btn))
                {
                    answerList_.Add(btn);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Collects every candidate whose label matches no character of answer_.
    /// </summary>
    private void SetWrongList()
    {
        SelectBtn btn = null;
        for (int i = 0; i < candidates_.Length; i++)
        {
            bool inAnswer = false;
            btn = candidates_[i];
            for (int j = 0; j < answer_.Length; j++)
            {
                string s = new string(new char[] { answer_[j] });
                if (btn.GetLabelText() == s)
                {
                    inAnswer = true;
                    break;
                }

            }
            if (!inAnswer)
            {
                wrongList_.Add(btn);
                continue;
            }
        }

    }

    /// <summary>
    /// 初始化缓存提示信息
    /// </summary>
    private void InitHintCache()
    {

        int chapter = LevelManager.GetInstance().CurChapterConfig.Id;
        int story = LevelManager.GetInstance().CurStoryConfig.Id;
        int index = LevelManager.GetInstance().CurStoryConfig.Index;
        string levelId = PlayerInfo.GetInstance().LevelId;
        string[] hints;
        string strId = string.Empty + chapter + SPLIT_NAME + story + SPLIT_NAME + index;
        string str = null;
        int mIndex = 0;
        // Saved hints are restored only when PlayerInfo's level key equals this level's key; any
        // other saved key is left untouched.
        if (levelId == strId)
        {
            infoCache_ = true;
            hints = PlayerInfo.GetInstance().HintAnswers;
            foreach (string item in hints)
            {
                if (item == "0")
                {
                    continue;
                }
                // mIndex makes matches move forward through answer_: for answer "ABCD" and saved
                // {"0","B","0","D"}, "B" fills slot 1, the search resumes at 2, and "D" fills slot
                // 3, leaving hintNumber_ at 3.
                for (int i = mIndex; i < answer_.Length; i++)
                {
                    str = answer_[i].ToString();
                    if (str == item)
                    {
                        SetHintCaheAnswer(str, i);
                        // The slot's collider joins offColliders_ even if no free candidate was
                        // found, so the slot is still treated as hint-locked.
                        offColliders_.Add(selectedBtnS_[i].GetComponent<Collider>());
                        hintNumber_++;
                        mIndex = i + 1;
                        break;
                    }
                }
            }
            unBuyInfo_ = PlayerInfo.GetInstance().UnBuyInfo;
        }
    }

    /// <summary>
    /// 设置缓存提示答案
    /// </summary>
    /// <param name="hintStr">Hint string.</param>
    /// <param name="index">Index.</param>
    private void SetHintCaheAnswer(string hintStr, int index)
    {
        SelectBtn btn = null;
        if (hintStr != null)
        {
            // Searches selStr_ because candidates_[i] carries selStr_[i], and takes the first
            // active candidate with that text that is not already in a slot.
            for (int i = 0; i < selStr_.Length; i++)
            {
                if (selStr_[i] == hintStr)
                {
                    btn = candidates_[i];
                    if (btn.GameObjectIsActive && System.Array.IndexOf(selectBtnS_, btn) < 0)
                    {
                        selectBtnS_[index] = btn;
                        SelectBtn sdBtn = selectedBtnS_[index];
                        sdBtn.SetLabelText(btn.GetLabelText());
                        // 关闭碰撞器
                        btn.SetColliderActive(false);
                        // testVictory is not set here, so restoring hints never triggers a win
                        // check.
                        StartCoroutine(PlayGuessDieClip(btn, sdBtn));
                        break;
                    }

                }
            }
        }
        return;

    }

    /// <summary>
    /// 删除点击提示拿到的缓存信息
    /// </summary>
    private void DeleteHintCache()
    {
        // Resets to the same "0" markers that InitHintCache skips, so no level key matches and no
        // slot is restored.
        PlayerInfo.GetInstance().LevelId = "0";
        PlayerInfo.GetInstance().HintAnswers = new string[] { "0", "0", "0", "0" };
        PlayerInfo.GetInstance().UnBuyInfo = false;
        PlayerInfo.GetInstance().Save();
    }
    /// <summary>
    /// 保存点击提示拿到的信息
    /// </summary>
    private void SaveHintCache()
    {
        int chapter = LevelManager.GetInstance().CurChapterConfig.Id;
        int stage = LevelManager.GetInstance().CurStoryConfig.Id;
        int level = LevelManager.GetInstance().CurStoryConfig.Index;
        // 1 保存当前的關卡Id
        string id = string.Empty + chapter + SPLIT_NAME + stage + SPLIT_NAME + level;
        // 2 保存提示结果
        string[] values = new string[selectedBtnS_.Length];
        for (int i = 0; i < selectedBtnS_.Length; i++)
        {
            SelectBtn btn = selectedBtnS_[i];
            // Only hint-locked slots are stored, and player-placed letters become "0"; with a hint
            // in slot 1 of answer "ABCD", the saved array is {"0","B","0","0"}.
            if (offColliders_.Contains(btn.GetComponent<Collider>()))
            {
                values[i] = btn.GetLabelText();
            }
            else
            {
                values[i] = "0";
            }
        }
        PlayerInfo.GetInstance().LevelId = id;
        PlayerInfo.GetInstance().HintAnswers = values;
        PlayerInfo.GetInstance().UnBuyInfo = unBuyInfo_;
        PlayerInfo.GetInstance().Save();
    }

    /// <summary>
    /// 添加到选择按钮里
    /// </summary>
    /// <param name="stBtn">St button.</param>
    public bool AddSelect(SelectBtn stBtn)
    {
        // A full wrong answer is cleared first, so the new letter goes into a freed slot.
        if (wrongAndFull_)
        {
            ClearSelectBtns();
        }
        for (int i = 0; i < 4; i++)
        {
            // Fills the leftmost empty slot, and returns false without changes when all four slots
            // are occupied.
            Object placedBtn = selectBtnS_[i];
            if (placedBtn == null)
            {
                selectBtnS_[i] = stBtn;
                SelectBtn sdBtn = selectedBtnS_[i];
                sdBtn.SetLabelText(stBtn.GetLabelText());
                stBtn.SetColliderActive(false);
                // Tells PlayGuessDieClip to check the answer once the move animation ends.
                testVictory = true;
                StartCoroutine(PlayGuessDieClip(stBtn, sdBtn));
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Animates a letter moving from one button to another. The source plays GuessDieClip and is
    /// hidden after 0.1 s, with its collider re-enabled for when it reappears; the destination is
    /// then shown and drops in. AddSelect passes candidate then slot, and RemoveSelect passes slot
    /// then candidate.
    /// </summary>
    public IEnumerator PlayGuessDieClip(SelectBtn selBtn, SelectBtn seledBtn)
    {
        selBtn.GetComponent<Animator>().Play("GuessDieClip");

        yield return new WaitForSeconds(0.1f);
        selBtn.SetGameObjectActive(false);
        selBtn.SetColliderActive(true);

        // Hint-locked slots keep their collider off after reappearing.
        int indexCol = offColliders_.IndexOf(seledBtn.GetComponent<Collider>());
        if (indexCol != -1)
        {
            seledBtn.SetColliderActive(false);
        }
        seledBtn.SetGameObjectActive(true);
        seledBtn.GetComponent<Animator>().Play("Donl");
		float clipLength = seledBtn.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
		// IsVictory runs half a second after the drop animation starts, and only if a player
		// placement set testVictory.
		yield return new WaitForSeconds(0.5f);
		if(testVictory)
		{
			IsVictory();
		}
    }

    /// <summary>
    /// 移除按钮到选择区
    /// </summary>
    /// <param name="sdBtn">Sd button.</param>
    public bool RemoveSelect(SelectBtn sdBtn)
    {
        // Matches by reference, so only the four slot buttons are accepted and any other button
        // returns false.
        for (int i = 0; i < 4; i++)
        {
            SelectBtn slotBtn = selectedBtnS_[i];
            if (slotBtn == sdBtn)
            {
                // An empty slot is cleared without animation, while an occupied one sends its
                // candidate back into view.
                if (selectBtnS_[i] != null)
                {
                    sdBtn.SetColliderActive(false);
                    StartCoroutine(PlayGuessDieClip(sdBtn, selectBtnS_[i]));
                }
                selectBtnS_[i] = null;
                wrongAndFull_ = false;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 转移选择按钮：只能在选择区域里进行转移操作，并且进行第二次选择操作时无效。
    /// </summary>
    /// <param name="fmIndex">From index.</param>
    /// <param name="toIndex">To index.</param>
    private void ChangeSelect(int fmIndex, int toIndex)
    {

        // Callers pass an occupied fmIndex; FindNullHint calls this only for a slot whose
        // selectBtnS_ entry is non-null.
        SelectBtn stBtn = selectBtnS_[fmIndex];
        Debug.Log(stBtn + "fmIndex: " + fmIndex + "toIndex: " + toIndex);
        if (stBtn != null)
        {
            selectedBtnS_[fmIndex].SetColliderActive(false);

        }
        else
        {
            Debug.Log("查找到位置的按钮是空的！");
        }
        selectBtnS_[toIndex] = stBtn;
        selectedBtnS_[toIndex].SetLabelText(stBtn.GetLabelText());
        selectBtnS_[fmIndex] = null;
        // Animates slot to slot: the source slot is hidden and its collider re-enabled.
        StartCoroutine(PlayGuessDieClip(selectedBtnS_[fmIndex], selectedBtnS_[toIndex]));
    }


    public IEnumerator DelayShowTransprite()
    {
        // Cleared before the wait, so a second win on this panel does not create another win
        // panel.
        onceTranscript_ = false;
        yield return new WaitForSeconds(1.0f);
        ExperOrdinaryWinPanelController.Create(answer_, config_.Coin, config_.Prestige);
    }

    private bool testVictory;
    /// <summary>
    /// 测试是否过关
    /// </summary>
    /// <returns><c>true</c>, if victory was ised, <c>false</c> otherwise.</returns>
    public bool IsVictory()
    {
        testVictory = false;
        // 获取当前答案
        string ans = string.Empty;
        // Labels are joined in slot order, and any empty slot returns false without sound or
        // animation.
        foreach (SelectBtn item in selectBtnS_)
        {
            if (item != null)
            {
                ans += item.GetLabelText();
            }
            else
            {
                return false;
            }
        }
        // After a wrong full answer, wrongAndFull_ stays set until a slot is removed or the slots
        // are cleared.
        bool win = (ans == answer_);
        if (win)
        {
            // 删除保存的提示信息
            if (infoCache_)
            {
                // The hint cache is erased only if it was restored or saved in this level.
                DeleteHintCache();
            }
            parSystem.Play();
            //第一次过关时播放过场动画
            if (onceTranscript_)
            {
                StartCoroutine(DelayShowTransprite());
            }
            AudioManager.GetInstance().PlayClipAtCamera("phrasesuccess", null);
        }
        else
        {
            wrongAndFull_ = true;
            foreach (SelectBtn item in selectedBtnS_)
            {
                item.GetComponent<Animator>().Play("LinkMatrixErrorAni");
            }
            AudioManager.GetInstance().PlayClipAtCamera("phraseerror", null);
        }
        return win;
    }

    /// <summary>
    /// 清理选择按钮区域
    /// </summary>
    private void ClearSelectBtns()
    {
        for (int i = 0; i < selectBtnS_.Length; i++)
        {
            if (selectBtnS_[i] != null)
            {
                // Hint-locked slots are kept, and the others are sent back through
                // OnSelectedBtnClickHandler. The first such call resets the error animation on all
                // four slots; RemoveSelect then clears wrongAndFull_, so later calls skip that
                // reset.
                SelectBtn seldBtn = selectedBtnS_[i];
                // 如果碰撞体启动则重置按钮
                if (!offColliders_.Contains(seldBtn.GetComponent<Collider>()))
                {
                    OnSelectedBtnClickHandler(seldBtn);
                }
            }
        }
        wrongAndFull_ = false;

    }

    /// <summary>
    /// 找第一个空位置的提示。
    /// </summary>
    private void FindNullHint()
    {
        SelectBtn btn = null, sedBtn;
        string btnStr = null;
        int index = 0;
        // The first empty slot decides the hint: its answer character becomes btnStr, and the slot
        // is locked before any letter arrives, so AddSelect's leftmost-empty rule places the next
        // letter there.
        for (int i = 0; i < selectBtnS_.Length; i++)
        {
            btn = selectBtnS_[i];
            if (btn == null)
            {
                btnStr = new string(new char[] { answer_[i] });
                index = i;
                sedBtn = selectedBtnS_[i];
                sedBtn.SetColliderActive(false);
                offColliders_.Add(sedBtn.GetComponent<Collider>());
                // 找到提示即停止搜索
                break;

            }
        }
        if (btnStr != null)
        {
            bool find = false;
            // Looks for a candidate with btnStr that is not already in a slot; one still visible
            // is clicked and fills the locked slot, while one already in a slot or hidden leaves
            // find true.
            for (int i = 0; i < selStr_.Length; i++)
            {
                if (selStr_[i] == btnStr)
                {
                    btn = candidates_[i];
                    #region 不启用这段代码，会使提示系统提示生成的答案重复。
                    bool isInside = false;
                    for (int j = 0; j < selectBtnS_.Length; j++)
                    {
                        if (btn == selectBtnS_[j])
                        {
                            isInside = true;
                            break;
                        }
                    }
                    if (isInside)
                    {
                        find = true;
                        continue;
                    }

                    #endregion
                    if (btn.GameObjectIsActive)
                    {
                        OnSelectBtnClickHandler(btn);
                        find = false;
                    }
                    else
                    {
                        find = true;
                    }
                    break;
                }
            }
            // Worked case: answer "ABCD" with slots {A, C, empty, empty} locks slot 2 for "C". The
            // only "C" candidate sits in slot 1, so the loop below moves it with ChangeSelect(1,
            // 2). A letter already locked by a hint is never moved.
            if (find)
            {// 在已选框中寻找目标答案
                for (int i = 0; i < selectBtnS_.Length; i++)
                {
                    if (selectBtnS_[i] != null)
                    {
                        sedBtn = selectedBtnS_[i];
                        if (sedBtn.GetLabelText() == btnStr)
                        {
                            // 查找已选与待选框名字相同的按钮，看已选这个元素是否是需要激活碰撞器的
                            if (!offColliders_.Contains(sedBtn.GetComponent<Collider>()))
                            {
                                ChangeSelect(i, index);
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Saved even when no slot was empty, which keeps the current locked slots on record.
        SaveHintCache();
        infoCache_ = true;
    }


    public void HintAnswer(GameObject go)
    {
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.PromptCount, 1);
        if (wrongAndFull_)
        {
            ClearSelectBtns();
        }
        // FindNullHint runs 0.3 s later; ClearSelectBtns above has already emptied the unlocked
        // slots synchronously.
        StartCoroutine(HoldCoroutine(0.3f, FindNullHint));
    }

    IEnumerator HoldCoroutine(float time, VoidDelegate func = null)
    {
        yield return new WaitForSeconds(time);
        if (func != null)
        {
            func();
        }
    }

    public void HintInfo(GameObject go)
    {
        // 是否激活提示信息的收费项
        if (unBuyInfo_)
        {
            unBuyInfo_ = false;
            // 把没买过解释的信息保存到本地
            SaveHintCache();
            // 发送一个提示信息任务
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.PromptCount, 1);
        }
        // The explanation panel opens on every call, but only the first call while unBuyInfo_ is
        // true saves the cache and counts a task.
        HintIdiomInfoPanelContr.Create(config_.HintStr);
    }

    public void OnHelpBtnClickHandler()
    {
        HelpPanel.Create(config_.Id);
    }
    public void OnInfoBtnClickHandler()
    {
        curBagType_ = BagType.PromptInfo;
        BagCell curCell = BagManager.GetInstance().GetBagCellByID(curBagType_);
        // Once bought in this level, the explanation opens without going through PropPanel.
        if (unBuyInfo_)
        {
            PropPanel.Create(hintNumber_, curBagType_,
                             delegate (GameObject go)
            {
                HintInfo(null);
            }, delegate (GameObject go)
            {
                return;
            });
        }
        else
        {
            HintInfo(null);
        }
    }
    public void OnHintBtnClickHandler()
    {
        curBagType_ = BagType.PromptSure;
        BagCell curCell = BagManager.GetInstance().GetBagCellByID(curBagType_);
        // hintNumber_ rises only when the player confirms in PropPanel; the cancel delegate does
        // nothing.
        PropPanel.Create(hintNumber_, curBagType_,
                         delegate (GameObject go)
        {
            HintAnswer(null);
            hintNumber_++;
        }, delegate (GameObject go)
        {
            return;
        });
    }
    public void OnSelectBtnClickHandler(SelectBtn value)
    {
        AddSelect(value);
    }
    public void OnSelectedBtnClickHandler(SelectBtn value)
    {
        // 判断出如果出现错误并且填满则播放动画
        if (wrongAndFull_)
        {
            // Resets the error animation and label colour on all four slots before the clicked
            // slot is removed.
            for (int i = 0; i < 4; i++)
            {
                selectedBtnS_[i].GetComponent<Animator>().Play("Idle");
                UILabel label = selectedBtnS_[i].GetComponentInChildren<UILabel>();
                if (null == label)
                {
                    continue;
                }
                Debug.Log(i);
                label.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        RemoveSelect(value);
    }

    private void OnResume(GameObject go)
    {

    }
    /// <summary>
    /// Offs the colliders active.
    /// </summary>
    void OffCollidersActive()
    {
        // Each collider is disabled while its object is briefly inactive, and the object is then
        // returned to its prior active state so hidden slots stay hidden.
        bool wasActive = false;
        foreach (Collider item in offColliders_)
        {
            wasActive = item.gameObject.activeSelf;
            item.gameObject.SetActive(false);
            item.enabled = false;
            item.gameObject.SetActive(wasActive);
        }
    }

    public void OnSetHelpClick()
    {
        // Only flips the flag: it is saved in OnDestroy and applied to the tweener by SetHelpOnOff
        // when the next panel wakes.
        helpOnOff_ = !helpOnOff_;
    }

    private void SetHelpOnOff()
    {
        // Settings live under the "guess" key; without a stored value, helpOnOff_ keeps its
        // default of true.
        MiniJson.JsonValue setting = GameSettingManager.GetInstance().GetJson().Get(JSON_KEY);
        if (null != setting && !setting.IsNull())
        {
            helpOnOff_ = setting.Get("helpOnOff").GetBoolean();
        }
        helpTargetTweener.enabled = helpOnOff_;
    }

	private void SetShareBtn(){
		// When sharing is off, the sprite on helpTargetTweener's object is given a fixed height of
		// 210.
		bool isShareOff = PlatformSpecificContr.Instance().ShareOff;
		if(isShareOff)
		{
			UISprite spr = helpTargetTweener.GetComponent<UISprite>();
			spr.height = 210;
		
		}
	}
    private void SaveHelpOnOffSetting()
    {
        // Writes a fresh object holding only helpOnOff under "guess" and saves the whole settings
        // JSON.
        MiniJson.JsonValue json = GameSettingManager.GetInstance().GetJson();
        MiniJson.JsonValue value = MiniJson.JsonValue.Object();
        value.Add("helpOnOff", helpOnOff_);
        json.Add(JSON_KEY, value);
        GameSettingManager.GetInstance().Save();
    }
    private void OnDestroy()
    {
        SaveHelpOnOffSetting();
        // Textures created with new are not freed along with the GameObject, so the loaded image
        // is destroyed here.
        if (texture_ != null)
            Destroy(texture_);
    }
}
