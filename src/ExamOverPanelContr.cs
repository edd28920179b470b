/*
 * Runs the exam result panel for a pass or a fail. Create sets the result before Init, and every
 * later step reads it. OnStart sets the head, result sprite, button labels, next story and title,
 * then plays the background animation. On a pass with a changed title it scales the head, swaps
 * its sprite and scales it back. Button handlers are bound only after the background animation, so
 * clicks before then do nothing. On a pass, the left button opens the chapter map for the next
 * story and the right button shares. On a fail, the right button replays the same story.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIComponent))]
public class ExamOverPanelContr : MonoBehaviour 
{
	#region 路径常量
	const string PANEL_PATH = "Exam/ExamOverPanel";
	#endregion
	#region UI控件 
	public UIButton leftBtn;
	public UIButton rightBtn;
	public UISprite head;
	public UISprite passOrFail;
	public UISprite titileLevel;
	public Animation bgAni;
	#endregion
	private UIComponent component_;
	private bool pass_;
	private StoryConfig nextStoryConfig_;

	#region  创建接口
	public static ExamOverPanelContr Create(bool isPass)
	{
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
		ExamOverPanelContr script = go.GetComponent<ExamOverPanelContr>();
		// Set before Init, because Init and the coroutine it starts branch on pass_.
		script.pass_ = isPass;
		script.Init();
		return script;
	}
	#endregion
	
	#region 私有函数
    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        StartCoroutine(OnStart());
        PlayPanelAudio();
        // Calls the ad SDK's cover ad with argument 1.
        AdSDK.Instance().ShowCoverAD(1);
    }
	private void PlayPanelAudio()
	{
		if(pass_)
	   	{
			//播放胜利音效
	        AudioManager.GetInstance().PlayClipAtCamera("gamewin");
	        AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1");
		}
		else
		{
			//播放失败音效
	        AudioManager.GetInstance().PlayClipAtCamera("gamelose2");
	        AudioManager.GetInstance().PlayClipAtCamera("gamelose_audience_1");
		}
	}
	private IEnumerator OnStart()
	{
		//头像偏移度
		SetHeadSprite();
		//面板正文本
		SetPassOrFail();
		//按钮本文本
		SetBtnLabel(leftBtn);
		SetBtnLabel(rightBtn);
		//初始化下一关卡信息
		SetNextLevelNumber();
		//初始化称号(仅仅是称号，和级别由外部控制)
		SetTitleLevel();
		//背景动画
		yield return StartCoroutine(SetBgAni());
		// 若通过且头衔有所变化就播放升级动画
		IsUpgrade();
		//按钮事件绑定
        AddBtnEventListener();
	}

    private void AddBtnEventListener()
    {
        EventDelegate.Add(leftBtn.onClick, OnLeftBtnClickHandler);
        if(pass_){
            EventDelegate.Add(rightBtn.onClick, OnShare);
        }else{
            EventDelegate.Add(rightBtn.onClick, OnAgain);
        }
    }
	
	private IEnumerator SetBgAni()
	{
		string aniName = pass_ ? "ExamBgPass" : "ExamBgFail";
		bgAni.Play(aniName);
		// Waits the full length of the background clip before switching to the looping flash clip.
		yield return new WaitForSeconds(bgAni[aniName].length);
		aniName = pass_ ? "ExamFlashPass" : "ExamFlashFail";
		bgAni.Play(aniName);
	}
	private void SetTitleLevel()
	{
		if(pass_)
		{
			//根据类型不同，选择正确的称号等级
			int level = PlayerInfo.GetInstance().CurChapterId;
			// The title is taken from the hot story's chapter.
			ExperienceTitleConfig config = ExperienceTitleManager.Instance().GetConfigForId(LevelManager.GetInstance().GetHotStoryConfig().CharpterId);
			titileLevel.spriteName = "grade" + config.Level;
		}
		
	}
	private void SetNextLevelNumber()
	{		
		int chapterId = LevelManager.GetInstance().CurChapterConfig.Id;
		int storyId = LevelManager.GetInstance().CurStoryConfig.Id;
		if(pass_){
		    TranscriptLogManager.GetInstance().LoadLog(GameType.Exam, string.Empty, chapterId, storyId, 0);
			// On a pass, the exam is logged before the level manager advances, so the log records
			// the chapter and story just cleared.
			nextStoryConfig_ = LevelManager.GetInstance().PassStoryAndGetNext();
		}else{
			// On a fail, the next story is the current one, so OnAgain replays it.
			nextStoryConfig_ = LevelManager.GetInstance().CurStoryConfig;
		}
	}
	private void SetBtnLabel(UIButton btn)
	{
		BtnTextPairHelper helper = btn.GetComponent<BtnTextPairHelper>();
		if(pass_)
		{
			// Label pair 0 is used for a pass and pair 1 for a fail.
			helper.Refresh(0);
		}
		else
		{
			helper.Refresh(1);
		}
	}
	private void SetHeadSprite()
	{
		if(pass_)
		{
			//根据类型不同，选择正确的头像
			int level = PlayerInfo.GetInstance().CurChapterId;
			ExperienceTitleConfig config = ExperienceTitleManager.Instance().GetConfigForId(LevelManager.GetInstance().GetHotStoryConfig().CharpterId);
			head.spriteName = config.Head;
		}
		else
		{
			head.spriteName = "face_";
		}
		head.enabled = true;
	}

	private void IsUpgrade(){
		//若通过且头衔有所变化就播放升级动画
		int res = LevelManager.GetInstance().GetPlayerStoryConfig().Compare(LevelManager.GetInstance().GetHotStoryConfig());
		// Compare returning -1 means the player's story is behind the hot story.
		if(res == -1 && pass_){
			StartCoroutine(PlayUpgradeAni());
		}
	}

	private IEnumerator PlayUpgradeAni()
	{
		Animation headAni = head.GetComponent<Animation>();
		yield return StartCoroutine(PlayHeadAni(headAni, 1.0f));
		// The sprite is set again between scaling up and scaling back, so the swap happens while
		// the head is enlarged.
		SetHeadSprite();
		yield return StartCoroutine(PlayHeadAni(headAni, -1.0f));
	}

	private IEnumerator PlayHeadAni(Animation headAni, float speed)
	{
		// A speed of -1 plays the same scale clip backwards, returning the head to its normal
		// size.
		headAni["ExamHeadScale"].speed = speed;
		headAni.Play("ExamHeadScale");
		yield return new WaitForSeconds(headAni["ExamHeadScale"].length);
	}
	private void OnLeftBtnClickHandler()
	{
		LevelManager.GetInstance().CreateChapterPanelWithAni(nextStoryConfig_);
	}
	private void OnShare()
	{
        SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_challenge.ToString()));
	}
	private void OnAgain()
	{
		LevelManager.GetInstance().PlayGame(nextStoryConfig_);
	}
	private void SetPassOrFail()
	{
		if(pass_)
		{
			passOrFail.pivot = UIWidget.Pivot.Center;
			passOrFail.spriteName = "gameover_win";
		}
		else
		{
			passOrFail.pivot = UIWidget.Pivot.TopLeft;
			passOrFail.spriteName = "gameover_lose";
		}
		passOrFail.enabled = true;
	}
	#endregion
}
