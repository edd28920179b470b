/*
 * Shows the end-of-game result screen. It grades the score, settles the coin reward, updates task
 * counters, decides whether the stage was passed and what comes next, then fills the labels and
 * plays win or lose audio. Create instantiates the prefab, sets the score and game type, and runs
 * Init. Init calls IsPassed before InitGUI and PlayPanelAudio, because both read the pass flag.
 * The button handlers later use the story chosen in IsPassed. A banner ad shown on open is closed
 * through the panel's End event.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class TranscriptPanel : MonoBehaviour
{
	//passed
	public GameObject passedBtnsObj;
	public GameObject unpassedBtnsObj;
	public GameObject moneyObj;
	public GameObject headObj;
	public UILabel username;
	public UISprite sptGrade;
	public UILabel rightNum;
	public UILabel addMoney;
	public UISprite qizi;
	public Animator ani;

    //相关UI信息
    private const string PANEL_PATH = "Transcript/TranscriptPanel";

	private UIComponent component_;
	private GameType				type_;			  //记录游戏类型
	private int						curValue_;		  //本次游戏在该类型游戏中的得分
	private string					content_;		  //本次游戏对应类型的文字描述
	private int 					addMoneyInt_ = 0; //奖励的金币
	private string 					levelGrade_;
	private int curChapter_;
	private int curStory_;
	private int curDifficulty_;
	private StoryConfig nextStoryConfig_;
	private bool isCurPast_; 	//是否通过当前关卡
	private TranscriptContrast config_;

	private static GUIEvent.FrameDelegate rg;
	
	public static TranscriptPanel Create( int value, GameType type )
	{
		GameObject    go = (GameObject)Instantiate( UnityEngine.Resources.Load(PANEL_PATH) );
		TranscriptPanel comp = go.GetComponent<TranscriptPanel>();

		comp.curValue_ = value;
		comp.type_ = type;
		comp.Init();

		return comp;
	}
	
	private void Init()
	{
		AdSDK.Instance().ShowBannerAD(1);

		component_ = this.GetComponent<UIComponent>();
		// The listener is keyed by this instance's ID, so a second registration from the same
		// panel would be ignored.
		component_.AddEventListener("End", delegate {
			AdSDK.Instance().CloseBannerAd();
		}, this.GetInstanceID().ToString());

		// Picks the grade entry whose score range holds curValue_. Its Evaluate string serves both
		// as the grade sprite name and as the pass test.
		config_ = TranscriptManager.GetInstance().GetConfig( type_ ).GetRangeValue( curValue_ );

		levelGrade_ = config_.Evaluate;
        addMoneyInt_ = config_.RewardCoin;
        if (PlayerInfo.GetInstance().IsCoinBuff)
        {
            addMoneyInt_ *= 2;
        }
		curChapter_ = LevelManager.GetInstance().CurChapterConfig.Id;
		curStory_ = LevelManager.GetInstance().CurStoryConfig.Id;
		curDifficulty_ = LevelManager.GetInstance().CurStoryConfig.Difficulty;
		// The zeroing runs after the buff doubling, so when the compare returns 0 or 1 the reward
		// ends at 0 even with the buff.
		int rst = (LevelManager.GetInstance().GetPlayerStoryConfig().SecondCompare(LevelManager.GetInstance().CurStoryConfig));
		if (rst == 0 || rst == 1)
		{
			addMoneyInt_ = 0;
		}

        // The game-specific task counters advance only on an S grade, except Link, which counts
        // every game; NormalCount advances for every result.
        if (type_ == GameType.Mole && config_.EvaluateLevel == (int)EvaluateLevel.S)
        {
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.MoleCount, 1);
        }

		if (type_ == GameType.Ballute && config_.EvaluateLevel == (int)EvaluateLevel.S)
        {
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.BalluteCount, 1);
        }

		if (type_ == GameType.FlyBird && config_.EvaluateLevel == (int)EvaluateLevel.S)
        {
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.FlyBirdCount, 1);
        }

        if (type_ == GameType.Link)
        {
            TaskManager.GetInstance().UpdateTaskAdd(TaskType.LinkCount, 1);
        }

        TaskManager.GetInstance().UpdateTaskAdd(TaskType.NormalCount, 1);

		if ( addMoneyInt_ > 0 )
			ShowGoldPanel.Create();
		
		// Must follow the reward and grade setup, since it pays addMoneyInt_ and tests
		// levelGrade_.
		IsPassed();
		
		// Score-based games show the value as a score, Link shows it as wrong answers, and every
		// other type shows it as right answers.
		if ( type_ == GameType.Ballute || type_ == GameType.Mole || type_ == GameType.FlyBird)
		{	
			content_ = string.Format(
				LanguageManager.GetInstance().GetText( LanguageTranscriptKey.transcript_text_getscore.ToString() ) , 
				curValue_ );
		}
		else if (type_ == GameType.Link)
		{	
			content_ = string.Format(
				LanguageManager.GetInstance().GetText( LanguageTranscriptKey.transcript_text_wrong_answers.ToString() ) , 
				curValue_ );
		}
		else
		{
			content_ = string.Format(
				LanguageManager.GetInstance().GetText( LanguageTranscriptKey.transcript_text_right_answers.ToString() ) , 
				curValue_ );
		}
		
		InitGUI();
		PlayPanelAudio();

        AdSDK.Instance().ShowCoverAD(1);
	}
	
	private void InitGUI()
	{
		if ( isCurPast_ )
		{
			// The animator parameter itSt is 1 for a pass and 2 for a fail.
			ani.SetInteger("itSt", 1);
            passedBtnsObj.SetActive(true);
            unpassedBtnsObj.SetActive(false);
        }	
		else
		{
			qizi.spriteName = "cj_title_fail";
			ani.SetInteger("itSt", 2);
            passedBtnsObj.SetActive(false);
            unpassedBtnsObj.SetActive(true);
		}
		
		addMoney.text = "+" + addMoneyInt_;
		
		//获取头像
		HeadPicHelper.Set( headObj );
		//获取用户名字
		username.text = PlayerInfo.GetInstance().Name;
		sptGrade.spriteName = levelGrade_;
		rightNum.text = content_;
	}

    private void IsPassed()
    {
        // Any grade other than F counts as a pass.
        isCurPast_ = ( levelGrade_ != EvaluateLevel.F.ToString() );

		// Coins are paid only if the current story is not already marked passed, and this check
		// runs before PassStoryAndGetNext is called.
		if ( !LevelManager.GetInstance().CurStoryConfig.IsPassedStory() )
			PlayerInfo.GetInstance().AddCoin(addMoneyInt_, false);
			
        //计算接下来的游戏内容
        if (isCurPast_)
		{
			TranscriptLogManager.GetInstance().LoadLog( type_, levelGrade_, curChapter_, curStory_, curDifficulty_ );
            nextStoryConfig_ = LevelManager.GetInstance().PassStoryAndGetNext();
		}
		else
        {
            // On failure the same story is kept, so the again button replays it.
            nextStoryConfig_ = LevelManager.GetInstance().CurStoryConfig;
        }
    }
	private void PlayPanelAudio()
	{
        if (isCurPast_)
        {
            AudioManager.GetInstance().PlayClipAtCamera("gamewin");
            AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1");
        }
        else
        {
            AudioManager.GetInstance().PlayClipAtCamera("gamelose2");
            AudioManager.GetInstance().PlayClipAtCamera("gamelose_audience_1");
        }
	}
    
    public void OnNextBtnClicked()
    {
        LevelManager.GetInstance().CreateChapterPanelWithAni( nextStoryConfig_ );
    }

    public void OnGoBackBtnClicked()
    {
        LevelManager.GetInstance().CreateChapterPanelWithAni( nextStoryConfig_ );
    }
	
	public void OnAgainBtnClicked()
	{
		// After a pass, nextStoryConfig_ holds the following story, so this plays that one rather
		// than the story just finished.
		LevelManager.GetInstance().PlayGame( nextStoryConfig_ );
	}
}
