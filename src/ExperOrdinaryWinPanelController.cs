/*
 * The win panel for an ordinary level. Create stores the idiom name, the coin reward and the
 * prestige reward, then Init does everything in one pass. That pass shows a banner ad that closes
 * when the panel's End event fires, and starts the transcript animation, which builds the scroll
 * view once it finishes. It also counts the task, logs the score, sets up the reward display
 * (crediting coins only for a first pass), fills in the idiom text, advances to the next story,
 * plays the win sounds and shows a cover ad. The next button then opens either the chapter panel
 * or the next game.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ExperOrdinaryWinPanelController : UIComponent
{
    private const string GUI_PATH = "GUI/ExperOrdinaryWinPanel";    

    public UIButton nextBtn;
    public UISprite head;
    public UILabel idiomName;
    public UILabel idiomMean;
    public UILabel idiomFrom;
    public UISprite moneySprite;
    public UILabel addMoney;
    public UISprite prestigeSprite;
    public UILabel addPrestige;
        
    public GameObject scrollPanelObj;
    public UIDragScrollView scrollHelper;
    public Animation transcriptAni;
    
    private string idiomStr_ = null;
    private int addMoneyInt_ = 0;                       // 金钱加成
    private int addPrestigeInt_ = 0;                    // 名望加成
    
    private int maxLevelNum_ = 0;                       // 章节最大关卡数
    private int nextChapterId_ = 0;
    private int nextLevelIndex_ = 0;
    private StoryConfig nextStory_ = null;
    private UIComponent component_;

    public static ExperOrdinaryWinPanelController Create(string idiomNameStr, int money, int prestige)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        ExperOrdinaryWinPanelController contrl = go.GetComponent<ExperOrdinaryWinPanelController>();
        contrl.idiomStr_ = idiomNameStr;
        contrl.addMoneyInt_ = money;
        contrl.addPrestigeInt_ = prestige;
        contrl.Init();
        return contrl;
    }

    private void Init()
    {
		AdSDK.Instance ().ShowBannerAD (1, null, null);
        component_ = GetComponent<UIComponent>();

        // The listener is keyed by this instance's id, and it closes the banner when the panel
        // ends.
        component_.AddEventListener("End", (go) => { 
			AdSDK.Instance().CloseBannerAd();
		}, GetInstanceID().ToString());
        
        //窗口动画弹出后，进行其他细节设置
        StartCoroutine(SetTranscriptAni());
        maxLevelNum_ = LevelManager.GetInstance().CurChapterConfig.GetSecondStoryCount();
        EventDelegate.Add(nextBtn.onClick, OnNextBtnClickHandler);
    
        // DifferentUISet runs before PassStory, so the IsPassedStory reward check happens before
        // PassStoryAndGetNext is called for this win.
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.NormalCount, 1);
        SubmitScore();    
        DifferentUISet();
        PassStory();
        PlayPanelAudio();
        AdSDK.Instance().ShowCoverAD(1, null, null);
    }

    private IEnumerator SetTranscriptAni()
    {                
        transcriptAni.Play("ExperTranscript");

        // Waits exactly the length of the first clip before switching to the follow-up clip and
        // building the scroll area.
        yield return new WaitForSeconds(transcriptAni["ExperTranscript"].length);

        transcriptAni.Play("ExperTranscriptOver");
        SetScrollPanel();
    }

    private void SetScrollPanel()
    {
        // Restores unit scale on the animated object before the scroll view measures its content.
        transcriptAni.transform.localScale = new Vector3(1, 1, 1);

        // The scroll view is added at runtime, scrolls vertically only, and cannot be dragged
        // while the content fits inside the clip.
        UIScrollView scrollView = scrollPanelObj.AddComponent<UIScrollView>();
        scrollView.movement = UIScrollView.Movement.Vertical;
        scrollView.disableDragIfFits = true;

        UIPanel panel = scrollPanelObj.GetComponent<UIPanel>();
        // The scroll panel is drawn one depth above the panel that GetPanel returns, so it renders
        // on top of it.
        panel.depth = GetPanel().depth + 1;
        panel.clipping = UIDrawCall.Clipping.SoftClip;                     // 不裁剪有问题         
        // The clip region, in NGUI terms, is centred at (0, -20) and is 420 by 220 wide.
        panel.baseClipRegion = new Vector4(0, -20, 420, 220);

        // Deactivating and reactivating runs the objects' OnDisable and OnEnable again, so they
        // pick up the newly added scroll view and clipping settings.
        scrollPanelObj.SetActive(false);
        scrollPanelObj.SetActive(true);
        scrollHelper.gameObject.SetActive(false);       // 解决滑动的问题  --2015.2.2
        scrollHelper.gameObject.SetActive(true);
        scrollHelper.scrollView = scrollView;
    }

    public void SubmitScore()
    {
        int chapterId = LevelManager.GetInstance().CurChapterConfig.Id;
        int levelId = LevelManager.GetInstance().CurStoryConfig.Id;
        int diff = LevelManager.GetInstance().CurStoryConfig.Difficulty;
        // The log is recorded under GameType.ImageGuess with an empty string, the current chapter
        // id, the level id and the difficulty.
        TranscriptLogManager.GetInstance().LoadLog(GameType.ImageGuess, string.Empty, chapterId, levelId, diff);
    }
    /// <summary>
    /// 打开面板播放特效音
    /// </summary>
    private void PlayPanelAudio()
    {
        AudioManager.GetInstance().PlayClipAtCamera("gamewin", null);
        AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1", null);      
    }

    private void SameUISet()
    {        
        PhraseConfig tempConfig = PhraseConfigDataManager.Instance().GetPhraseConfig(idiomStr_);
        if (tempConfig != null)
        {
            idiomMean.text = string.Format(LanguageManager.GetInstance().GetText(
                                LanguageBasicKey.dialog_idiom_mean.ToString()), tempConfig.Mean);
            idiomFrom.text = string.Format(LanguageManager.GetInstance().GetText(
                                LanguageBasicKey.dialog_idiom_from.ToString()), tempConfig.From);
        }
        idiomName.text = idiomStr_;

        int curChapterId = PlayerInfo.GetInstance().CurChapterId;
        ExperienceTitleConfig config = ExperienceTitleManager.Instance().GetConfigForId(curChapterId);
    }
    
    /// <summary>
    /// 不同UI界面不同的设置
    /// </summary>
    private void DifferentUISet()
    {
        bool isPassed = LevelManager.GetInstance().CurStoryConfig.IsPassedStory();
        // A replayed level hides both reward icons and adds no coins.
        if (isPassed)
        {
            moneySprite.gameObject.SetActive(false);
            prestigeSprite.gameObject.SetActive(false);
        }
        else
        {    
            int addCoin = addMoneyInt_;
            //新增buff
            if (PlayerInfo.GetInstance().IsCoinBuff)
            {
                // The coin buff doubles only coins, so 50 becomes 100, while prestige is only
                // displayed and is not added here.
                addCoin *= 2;
            }
            addMoney.text = "+" + addCoin;
            addPrestige.text = "+" + addPrestigeInt_;
            // 加钱数据同步
            PlayerInfo.GetInstance().AddCoin(addCoin, false);

            // 钱币动画
            ShowGoldPanel.Create();
        }
        // The idiom text is filled in for both passed and first-time wins.
        SameUISet();
    }

    /// <summary>
    /// 这一关过了
    /// </summary>
    private void PassStory()
    {
        // The returned next story feeds both OnNextBtnClickHandler and nextChapterId_.
        nextStory_ = LevelManager.GetInstance().PassStoryAndGetNext(null);
        nextChapterId_ = nextStory_.CharpterId;
    }
    private void OnNextBtnClickHandler()
    {
        // If the current story reports IsEndSecondStory for the argument -5, the chapter panel
        // opens with animation for nextStory_; otherwise nextStory_ starts directly.
        if (LevelManager.GetInstance().CurStoryConfig.IsEndSecondStory(-5))
        {
            LevelManager.GetInstance().CreateChapterPanelWithAni(nextStory_);
        }
        else
        {
            LevelManager.GetInstance().PlayGame(nextStory_);
        }
    }    
}
