/*
 * Result screen for a finished match game. Create loads the prefab, stores the score and opponent,
 * and calls Init. Init shows ads, fills in both players' heads, names and ranks, and picks the win
 * or lose visuals. It then submits the result to the server and wires the buttons. The player wins
 * only when their score is strictly greater than the opponent's. The server reply sets
 * isRankChange_, which drives the rank label and the rank-swap animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

/// <summary>
/// 成语争霸赛结算面板
/// </summary>
public class MatchOverPanel : MonoBehaviour {
	public UISprite lHeadSpr,rHeadSpr;
	public UITexture lHeadPic,rHeadPic;
	public GameObject lHeadBG,rHeadBG;
	
	public UILabel lNickname, rNickname, lScore, rScore, lRank, rRank;
	public UISprite lRankUpSpr, rRankDownSpr;
	
	public UIButton resBtn, shareBtn, hintBtn;
	
	public UISprite signet;
	public Animator ani;
	
	public UISprite title;
	
	public UILabel maxComboNumLb, rankChgLb;

	public ScrollAddScoreFactor addFactor;

	/// <summary>
	/// For example, rank 12 formats as "第12名".
	/// </summary>
	private string rankFormat_ = "第{0}名";

	private const string PANEL_PATH = "MATCH/MatchOverPanel";
	
	private int scoreValue_;
	private int gameScore_;//本局游戏得分
	private int comboScore_;//连击分数
	private int pkLevelScore_;//pk等级自动加成的分数
	private int maxComboNum_;//本局游戏最大连击数
	private float totalTime = 1.5f;//播放加分动画的总时间
	private int defaultSectionNum = 50;//滚动格子的默认数量
	private MatchType type_;//赛事类型
	private MatchOpponentInfo matchOpponentInfo_;
	/// <summary>
	/// Stays 0 until ReqSuccess copies isRankChange from the server reply. A value of 1 means the
	/// ranking changed.
	/// </summary>
	private int isRankChange_;
	private UIComponent component_;
	
	public MatchOverPanel(){
	}
	
	/// <summary>
	/// scoreValue_ is set to gameScore, and it is the value used for the win check and the
	/// submission.
	/// </summary>
	public static MatchOverPanel Create(int gameScore, MatchType type, MatchOpponentInfo matchOpponentInfo, int comboScore = 0, int maxComboNum = 0, bool bBell = false){
		GameObject go = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
		MatchOverPanel panel = go.GetComponent<MatchOverPanel>();
		panel.gameScore_ = gameScore;
		panel.comboScore_ = comboScore;
		panel.scoreValue_ = gameScore;
		Debug.Log("gameScore:  " + gameScore + "  comboScore:  " + comboScore);
		panel.maxComboNum_ = maxComboNum;
		panel.type_ = type;
		panel.matchOpponentInfo_ = matchOpponentInfo;
		// Init runs after every field is assigned, because Init and the methods it calls read
		// them.
		panel.Init();
		return panel;
	}
	
	private void Init(){
        AdSDK.Instance().ShowBannerAD(1);
		component_ = GetComponent<UIComponent>();
		// The listener is keyed by this panel's instance ID. It closes the banner when the
		// component sends End.
		component_.AddEventListener("End", delegate {
            AdSDK.Instance().CloseBannerAd();
		}, GetInstanceID().ToString());
		
		SetHead();
		SetOther();
		LinkedServer();
		EventDelegate.Add(resBtn.onClick, OnResultBtnClick);
		EventDelegate.Add(shareBtn.onClick, OnShareBtnClick);
		EventDelegate.Add(hintBtn.onClick, OnHintBtnClick);
		SetShareBtnActive();
        AdSDK.Instance().ShowCoverAD(1);
    }
	
	private void SetShareBtnActive(){
		bool shareOff = PlatformSpecificContr.Instance().ShareOff;
		if(shareOff){
			shareBtn.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Both heads use chapter-based sprites rather than downloaded pictures. The left head uses the
	/// player's CurChapterId and the right head uses the opponent's chapter.
	/// </summary>
	private void SetHead(){
		lHeadPic.gameObject.SetActive(false);
		lHeadSpr.gameObject.SetActive(true);
		int chapterId = PlayerInfo.GetInstance().CurChapterId;
		ExperienceTitleConfig config = ExperienceTitleManager.Instance().GetConfigForId(chapterId);
		lHeadSpr.spriteName = config.Head;
		rHeadPic.gameObject.SetActive(false);
		rHeadSpr.gameObject.SetActive(true);
		config = ExperienceTitleManager.Instance().GetConfigForId(matchOpponentInfo_.chapter);
		rHeadSpr.spriteName = config.Head;
		rScore.text = string.Empty + matchOpponentInfo_.score;
		
		lNickname.text = PlayerInfo.GetInstance().Name;
		rNickname.text = matchOpponentInfo_.nickName;
		lRank.text = string.Format(rankFormat_, PlayerInfo.GetInstance().MatchRank);
		rRank.text = string.Format(rankFormat_, matchOpponentInfo_.rank);
	}
	
	private void SetOther(){
		if(type_ == MatchType.FlyBird){
			maxComboNumLb.text = "飞行加成";
		}else if(type_ == MatchType.Ballute){
			maxComboNumLb.text = "气球加成";
		}else{
			maxComboNumLb.text = "地鼠加成";
		}
		// Strictly greater means a tie counts as a loss. For example, 120 against 120 takes the
		// fail branch and sets animator state 4 instead of 3.
		if(scoreValue_ > matchOpponentInfo_.score){
			signet.spriteName = "ui_win";
			ani.SetInteger("itSt", 3);
			AudioManager.GetInstance().PlayClipAtCamera("gamewin", null);
			AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1", null);
			// Init calls SetOther before LinkedServer, so isRankChange_ is still 0 here and the
			// label starts as "排名不变". ReqSuccess changes it later.
			if(isRankChange_ == 1){
				rankChgLb.text = "排名上升";
			}else{
				rankChgLb.text = "排名不变";
			}
		}else{
			title.spriteName = "cj_title_fail";
			signet.spriteName = "ui_fail";
			ani.SetInteger("itSt", 4);
			AudioManager.GetInstance().PlayClipAtCamera("gamelose2", null);
			AudioManager.GetInstance().PlayClipAtCamera("gamelose_audience_1", null);
			rankChgLb.text = "排名不变";
		}
		
		StartCoroutine(PlayComboScoreJump());
	}
	
	/// <summary>
	/// 加分数动画
	/// </summary>
	private IEnumerator PlayScoreJump(){
		yield return new WaitForSeconds(1);
		addFactor.GoToItemForIndex(addFactor.itemArr.Length - 1);
		if(scoreValue_ == 0){
			lScore.text = scoreValue_.ToString();
			yield break;
		}
		yield return new WaitForSeconds(1);
		float delayTime = totalTime / scoreValue_;
		int addNum = 0;
		if(delayTime <= Time.deltaTime){
			addNum = Mathf.Max(1, (int)(scoreValue_ * 0.05f / totalTime));
			delayTime = totalTime * addNum / scoreValue_;
		}else{
			addNum = 1;
		}
		if(addNum == 1){
			delayTime = 0.02f;
		}
		for(int i = 0; i < scoreValue_; i += addNum){
			lScore.text = string.Empty + i;
			yield return new WaitForSeconds(delayTime - Time.deltaTime);
		}
		lScore.text = string.Empty + scoreValue_;
	}
	
	/// <summary>
	/// 播放连击分数跳动
	/// </summary>
	private IEnumerator PlayComboScoreJump(){
		// Shows gameScore_ immediately, then waits 0.5 seconds and moves addFactor to item 3. The
		// rank swap runs only if a reply with isRankChange 1 has arrived by the end of that wait.
		lScore.text = string.Empty + gameScore_;
		Debug.Log("~~~~~~~~~~~~~~~~~~~pk等级加成的分数：" + pkLevelScore_);
		yield return new WaitForSeconds(0.5f);
		addFactor.GoToItemForIndex(3);
		if(isRankChange_ == 1){
			StartCoroutine("ChangeRanking");
		}
	}
	
	/// <summary>
	/// 改变排名
	/// </summary>
	/// <returns>The ranking.</returns>
	private IEnumerator ChangeRanking(){
		TweenAlpha.Begin(lRank.gameObject, 0.8f, 0);
		TweenAlpha.Begin(rRank.gameObject, 0.8f, 0);
		yield return new WaitForSeconds(0.8f);
		string rankStr = lRank.text;
		lRank.text = rRank.text;
		rRank.text = rankStr;
		yield return new WaitForSeconds(0.1f);
		lRankUpSpr.gameObject.SetActive(true);
		rRankDownSpr.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		TweenAlpha.Begin(lRank.gameObject, 0.8f, 1);
		TweenAlpha.Begin(rRank.gameObject, 0.8f, 1);
	}
	
	/// <summary>
	/// 连接服务器，提交挑战结果
	/// </summary>
	private void LinkedServer(){
		// IsSendAgain is set before sending. The callbacks only update this panel; the screen is
		// already shown either way.
		SocketNetCommand completeCmd = new SocketNetCommand("/pi/competition/competition_challenge_complete", ReqSuccess, ReqFail);
		completeCmd.IsSendAgain = true;
		completeCmd.Add("rank", PlayerInfo.GetInstance().MatchRank);
		completeCmd.Add("score", scoreValue_);
		// The opponent's gpId is sent as beUserId.
		completeCmd.Add("beUserId", matchOpponentInfo_.gpId);
		completeCmd.Add("beRank", matchOpponentInfo_.rank);
		completeCmd.Add("beScore", matchOpponentInfo_.score);
		// The type name is wrapped in literal quote characters, so FlyBird is sent as "FlyBird"
		// with the quotes included.
		completeCmd.Add("gameType", "\"" + type_.ToString() + "\"");
		SocketManager.GetInstance().Send(completeCmd);
	}
	
	/// <summary>
	/// The label changes only when the rank changed and the player won.
	/// </summary>
	private void ReqSuccess(JsonValue json){
		Debug.Log("赛事挑战结果：" + JsonUtility.ToString(json));
		isRankChange_ = json.Get("isRankChange").GetInt();
		if(isRankChange_ == 1 && scoreValue_ > matchOpponentInfo_.score){
			rankChgLb.text = "排名上升";
		}
	}
	
	/// <summary>
	/// Only logs the failure; the screen keeps what Init drew.
	/// </summary>
	private void ReqFail(JsonValue json){
		Debug.Log("赛事挑战结果提交失败：" + JsonUtility.ToString(json));
	}
	
	private void OnResultBtnClick(){
		RootIDCtrler.GoBackPreviousRoot();
	}
	
	private void OnShareBtnClick(){
		// A win shares the localized match-over text, and anything else shares the fixed text.
		if(scoreValue_ > matchOpponentInfo_.score){
			SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_match_over.ToString()));
		}else{
			SharePanel.Create("成语争霸赛真是高手如云，虽然这次挑战失败了，但下次我定能取胜！");
		}
	}
	
	private void OnHintBtnClick(){
		HintPanel.Create("GUI/MatchHintPanel");
	}
}
