/*
 * Shows the result of a challenge match against a recorded opponent. Create loads the panel
 * prefab, stores the scores and the opponent, then runs Init, which fills in both players' heads,
 * names and star progress, hooks up the buttons and sends the challenge-over request. Both the
 * success and the failure callback end in SetOther. SetOther shows the coin and star change and
 * the win or lose effects, then starts one of two score count-up coroutines, so counting only
 * begins once the server answers or the request fails. The score sent to the server and counted up
 * to is the game score plus the combo bonus.
 */
using System.Collections;
using UnityEngine;
using MiniJson;

public class PKChallengeOverPanel : MonoBehaviour {

	private const string PANEL_PATH = "PK/PKChallengeOverPanel";

	//===自己信息
	public UISprite lHeadSpr;
	public UITexture lHeadPic;
	public GameObject lHeadBG;
	public UILabel lNickname;
	public UILabel lScore;
	public UpScheduleContr lUpSchedule;

	//===对手信息
	public UISprite rHeadSpr;
	public UITexture rHeadPic;
	public GameObject rHeadBG;
	public UILabel rNickname;
	public PKLevelWidget rPKLevelWidget;
	public UILabel rScore;
	public UpScheduleContr rUpSchedule;

	public UILabel coin;//金币
	public UILabel star;
	public UIButton resBtn;
	public UIButton shareBtn;
	public UIButton hintBtn;
	public UISprite signet;
	public Animator ani;
	public UISprite title;
	public UILabel maxComboNumLb;
	public ScrollAddScoreFactor addFactor;
	
	private int scoreValue_;
	private int gameScore_;//总游戏分数
	private int comboScore_;//加成后的分数
	private int maxComboNum_;//最大连击数

	private GameType type_;

	/// <summary>
	/// Seconds the plain count-up in PlayScoreJump aims to take overall.
	/// </summary>
	private float totalTime = 1.5f;
	/// <summary>
	/// Number of steps the combo count-up uses when the bonus is large enough to split.
	/// </summary>
	private int defaultSectionNum = 50;//最多50段
	
	//sever
	private int addCoin_;//增加金币数
	private int gainStar_;//增益星数
	private int isWin_;//-1 neither 0 lose 1 win
	
	private OpponentInfo opponentInfo_;

	/// <summary>
	/// Every field must be set before Init, because Init sends scoreValue_ and reads opponentInfo_
	/// straight away; comboScore and maxComboNum default to 0.
	/// </summary>
	public static PKChallengeOverPanel Create(int gameScore, GameType type, OpponentInfo opponentInfo, int comboScore = 0, int maxComboNum = 0)
	{
		GameObject go = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
		PKChallengeOverPanel panel = go.GetComponent<PKChallengeOverPanel>();
		panel.gameScore_ = gameScore;
		panel.comboScore_ = comboScore;
		panel.scoreValue_ = gameScore + comboScore;
		panel.maxComboNum_ = maxComboNum;
		panel.type_ = type;
		panel.opponentInfo_ = opponentInfo;
		panel.Init();
		return panel;
	}
	
	private UIComponent component_;
	
	void Init () 
	{
		AdSDK.Instance().ShowBannerAD(1, null,null);
		component_ = gameObject.GetComponent<UIComponent>();
		// Closes the banner shown above when the UIComponent raises "End"; the listener is keyed
		// by this panel's instance ID.
		component_.AddEventListener("End", (GameObject go)=>{
			AdSDK.Instance().CloseBannerAd(null,null);
		}, GetInstanceID().ToString());
		SetHead();
		LinkedServer();
		EventDelegate.Add(resBtn.onClick,  new EventDelegate.Callback(OnResultBtnClick));
		EventDelegate.Add(shareBtn.onClick, new EventDelegate.Callback(OnShareBtnClick));
		EventDelegate.Add(hintBtn.onClick, new EventDelegate.Callback(OnHintBtnClick));

		SetShareBtnActive();
		AdSDK.Instance().ShowCoverAD(1, null,null);
	}
	
	/// <summary>
	/// 设置分享按钮出现
	/// </summary>
	private void SetShareBtnActive()
	{
		bool shareOff = PlatformSpecificContr.Instance().ShareOff;
		// This method only hides the button; when sharing is allowed, the button keeps its prefab
		// state.
		if(shareOff)
		{
			shareBtn.gameObject.SetActive(false);
			return;
		}
	}
	
	private void SetHead()
	{
		//自己
		Texture2D lHead = PlayerInfo.GetInstance().HeadPic;
		// With no head texture, the default sprite stays as set in the prefab; the same holds for
		// the opponent below.
		if(lHead != null)
		{
			lHeadPic.mainTexture = lHead;
			lHeadBG.SetActive(true);
			lHeadSpr.gameObject.SetActive(false);
		}
		
		//对手
		if(opponentInfo_.headPic != null)
		{
			rHeadPic.mainTexture = opponentInfo_.headPic;
			rHeadBG.SetActive(true);
			rHeadSpr.gameObject.SetActive(false);
		}

		rScore.text = string.Empty + opponentInfo_.score;
		lNickname.text = PlayerInfo.GetInstance().Name;
		rNickname.text = opponentInfo_.nickName;
		rPKLevelWidget.SetPKInfo(opponentInfo_.pkLevel, opponentInfo_.pkLevelName);

		lUpSchedule.SetPhysicalInfo(PlayerInfo.GetInstance().PkStar, PlayerInfo.GetInstance().PkStarSum);
		rUpSchedule.SetPhysicalInfo(opponentInfo_.pkStar, opponentInfo_.pkStarSum);
	}

	/// <summary>
	/// Reached from both server callbacks. Any type other than FlyBird or Ballute gets the mole
	/// bonus label. When isWin_ is neither 1 nor 0, the star text, signet and animator are left
	/// untouched.
	/// </summary>
	private void SetOther()
	{
		if(type_ == GameType.FlyBird)
			maxComboNumLb.text = "飞行加成";
		else if( type_ == GameType.Ballute)maxComboNumLb.text = "气球加成";
		else maxComboNumLb.text = "地鼠加成";

		coin.text = "+"+addCoin_;
		if(isWin_ == 1)
		{
			star.text = "+"+gainStar_;
			signet.spriteName = "ui_win";
			// Animator state parameter: 3 selects the win presentation and 4 the lose one.
			ani.SetInteger("itSt", 3);
			AudioManager.GetInstance().PlayClipAtCamera("gamewin", null);
			AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1", null);
		}
		else if(isWin_ == 0)
		{
			title.spriteName = "cj_title_fail";
			star.text = "-"+gainStar_;
			signet.spriteName = "ui_fail";
			ani.SetInteger("itSt", 4);
			AudioManager.GetInstance().PlayClipAtCamera("gamelose2", null);
			AudioManager.GetInstance().PlayClipAtCamera("gamelose_audience_1", null);
		}
		
		// FlyBird counts the whole total from zero; the other types count only the combo bonus on
		// top of the game score.
		if(type_ == GameType.FlyBird) StartCoroutine(PlayScoreJump());
		else StartCoroutine(PlayComboScoreJump());
	}
	
	/// <summary>
	/// Waits 1 s, moves the bonus scroller to its last item, waits another second, then counts the
	/// label up from 0 to scoreValue_.
	/// </summary>
	IEnumerator PlayScoreJump()
	{
		yield return new WaitForSeconds(1);
		addFactor.GoToItemForIndex(addFactor.itemArr.Length-1);
		if(scoreValue_ == 0)
		{
			lScore.text = scoreValue_.ToString();
			yield break;
		}
		yield return new WaitForSeconds(1);
		float delayTime = totalTime / scoreValue_;
		int addNum = 0;
		// The step size is chosen by whether one point per wait would be faster than a frame. For
		// example, with a score of 3000, 1.5/3000 = 0.0005 s is below a frame, so addNum =
		// (int)(3000*0.05/1.5) = 100 and delayTime = 1.5*100/3000 = 0.05 s, giving 30 steps.
		if(delayTime <= Time.deltaTime)
		{
			addNum = Mathf.Max(1, (int)(scoreValue_ * 0.05f / totalTime));
			delayTime = (totalTime * addNum / scoreValue_);
		}
		else
		{
			addNum = 1;
		}
		// Single-point steps always use a fixed 0.02 s. For example, a score of 50 gives 50 steps
		// of about 1 s in total, whatever the 1.5 s target.
		if(addNum == 1)
		{
			delayTime = 0.02f;
		}
		for(int i = 0; i < scoreValue_; i += addNum)
		{
			lScore.text = string.Empty + i;
			yield return new WaitForSeconds(delayTime - Time.deltaTime);
		}
		// The loop stops below scoreValue_ and its steps can skip past it, so the exact total is
		// written last.
		lScore.text = string.Empty + scoreValue_;
	}

	/// <summary>
	/// Counts the label from gameScore_ up to the total. With a bonus of 400, the integer division
	/// 400/50 gives 8, so the label moves 50 steps of 8. A bonus below 100 gives 1 or 0 and falls
	/// to steps of one point.
	/// </summary>
	IEnumerator PlayComboScoreJump()
	{
		if(comboScore_ == 0)
		{
			yield return new WaitForSeconds(1);
			lScore.text = scoreValue_.ToString();
			addFactor.GoToItemForIndex(addFactor.itemArr.Length-1);
			yield break;
		}
		yield return new WaitForSeconds(1);
		// The bonus scroller advances once before counting and once more after the final total is
		// shown.
		addFactor.NextItem();
		yield return new WaitForSeconds(1);
		int addSc = Mathf.FloorToInt(comboScore_ / defaultSectionNum);
		if(addSc <= 1)
		{
			addSc = 1;
			for(int i = 0; i < comboScore_; i += addSc)
			{
				lScore.text = string.Empty + (gameScore_ + i);
				// A plain int is not a wait instruction, so Unity resumes the coroutine on the
				// next frame, and each step lasts one frame.
				yield return 5;
			}
		}
		else
		{
			int curSc = 0;
			for(int i = 0; i < defaultSectionNum ; i ++)
			{
				curSc += addSc;
				lScore.text = string.Empty + (gameScore_ + curSc);
				yield return 5;
			}
		}
		// Needed when the bonus doesn't divide by 50. For example, 430 reaches only +400 after 50
		// steps of 8, and this line shows the full 430.
		lScore.text = string.Empty + scoreValue_;
		yield return new WaitForSeconds(0.5f);
		addFactor.NextItem();
	}

	//===请求服务器

	private void LinkedServer()
	{
		// The request carries the opponent's ptId and gpId, the combined score and the game type
		// name.
		SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_CHALLENGE_OVER, ReqSuccess, ReqFail);
		command.IsSendAgain = true;
		command.Add("ptId", opponentInfo_.ptId);
		command.Add("score", scoreValue_);
		command.Add("beGpId", opponentInfo_.gpId);
		command.Add("gameType", type_.ToString());
		SocketManager.GetInstance().Send(command);
	}

	private void ReqSuccess(JsonValue json)
	{
		Debug.Log("返回PK结果数据：" + JsonUtility.ToString(json));
		// The player's PK rank, stars, coins and other totals are replaced with the server's
		// values and saved before the local reward fields are set. The key "PkSatrNum" is read as
		// it stands.
		PlayerInfo.GetInstance().PkLevel = json.Get("PkLevel").GetInt();
		PlayerInfo.GetInstance().PkLevelName = json.Get("PkLevelName").GetString();
		PlayerInfo.GetInstance().PkStar = json.Get("PkSatrNum").GetInt();
		PlayerInfo.GetInstance().PkStarSum = json.Get("PkStarSum").GetInt();
		PlayerInfo.GetInstance().Coin = json.Get("coin").GetInt();
		PlayerInfo.GetInstance().PkCrownNum = json.Get("crownNum").GetInt();//pk冠冕数
		PlayerInfo.GetInstance().MatchUpNum = json.Get("contribution").GetInt();
		PlayerInfo.GetInstance().Save();
		addCoin_ = json.Get("addCoin").GetInt();
		gainStar_ = json.Get("gainStar").GetInt();
		isWin_ = json.Get("isWin").GetInt();
		SetOther();
	}

	/// <summary>
	/// On failure the panel is still completed, using whatever reward fields hold, which is their
	/// zero defaults unless set earlier.
	/// </summary>
	private void ReqFail(JsonValue json)
	{
		SetOther();
	}
	
	/// <summary>
	/// 恢复上一状态
	/// </summary>
	private void OnResultBtnClick()
	{
		RootIDCtrler.GoBackPreviousRoot();
	}

	private void OnShareBtnClick()
	{
		SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_pkSuccess.ToString()));
	}
	
	private void OnHintBtnClick()
	{
		HintPanel.Create("GUI/PKHintPanel");
	}
}
