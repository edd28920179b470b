/*
 * Shows one opponent's row from a JSON record and runs the challenge flow when it is clicked. The
 * steps run in order: version check, data check, coin check, server challenge request, then game
 * creation with the fields stored by SetInfo. RandomType picks a game type from MatchTypeArr. It
 * leaves out the previous type once that type has come up twice in a row, records the pick in
 * PlayerInfo, and plays a scroll animation before the game is created. MatchTypeArr must be set
 * before RandomType, and SetInfo must run before the button is clicked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class MatchOpponentUnitContr : MonoBehaviour {
	public MatchPanel matchPanel;
	public MatchOpponentContr parContr;
	public UISprite headSpr;
	public UITexture headTex;
	public GameObject headBG;
	public UILabel nicknameLb;
	public UILabel signatureLb;
	public UILabel rankLb;
	public UILabel costLb;
	public UIButton playBtn;
	public UILabel playBtnLb;
	public MatchHeartContr heartContr;
	public GameObject wallObj;
	
	private string beUserId_;
	private int beRank_;
	private string nickName_;
	private string signature_;
	private int score_;
	private string headUrl_;
	private bool canChallenge_;
	private int cost_;
	private Texture2D headTex_;
	
	/// <summary>
	/// Rank label pattern; for example, rank 5 formats as "第5名".
	/// </summary>
	private string rankFormat_ = "第{0}名";
	

	private string[] matchTypeArr_;//比赛类型数组
	private string gameType_;//当前游戏类型
	/// <summary>
	/// The order gives the index passed to RanLookPanel.ScrollAtTarget: FlyBird is 0, Mole is 1 and
	/// Ballute is 2.
	/// </summary>
	private string[] pkTypeArr_ = new string[]{MatchType.FlyBird.ToString(),MatchType.Mole.ToString(),MatchType.Ballute.ToString()};//玩法数组
	private List<string> filterTypeList_;//过滤后的玩法列表
	private int index_;//玩法索引
	/// <summary>
	/// Starts at 1. It picks the fallback head sprite and is passed into MatchOpponentInfo.
	/// </summary>
	private int userChapter_ = 1;//对手当前段位
	
	
	public string[] MatchTypeArr{
		set{
			matchTypeArr_ = value;
		}
	}
	
	public string GameType{
		get{
			return gameType_;
		}
		set{
			gameType_ = value;
		}
	}
	
	/// <summary>
	/// A null record leaves the row as it was. Otherwise every field is read, and Init redraws the
	/// row. The chapter read passes the current value of userChapter_ as its argument.
	/// </summary>
	public void SetInfo(JsonValue json){
		if(json != null){
			beUserId_ = json.Get("userId").GetString();
			beRank_ = json.Get("rank").GetInt();
			headUrl_ = json.Get("headImg").GetString();
			nickName_ = json.Get("nickName").GetString();
			signature_ = json.Get("signature").GetString();
			score_ = json.Get("score").GetInt();
			canChallenge_ = json.Get("challenge").GetBoolean();
			cost_ = json.Get("coin").GetInt();
			userChapter_ = json.Get("chapter").TryGetInt(userChapter_);
			Init();
		}
	}
	
	
	private void Init(){
		SetHead();
		SetPlayBtn();
		nicknameLb.text = nickName_;
		// The signature goes through HTUtility.SubString with a limit of 40 and an ellipsis suffix
		// so that long text fits the label.
		signatureLb.text = HTUtility.SubString(signature_, 40, "…");
		rankLb.text = string.Format(rankFormat_, beRank_);
		costLb.text = cost_.ToString();
	}
	
//	设置“挑战”按钮
	private void SetPlayBtn(){
		if(canChallenge_){
			playBtn.isEnabled = true;
			// A click starts the chain CheckClientVersion → CheckData → OnPlayGame. Each step runs
			// only from the previous step's callback.
			EventDelegate.Add(playBtn.onClick, CheckClientVersion);
		}else{
			playBtn.isEnabled = false;
		}
	}
	
//	校验“是否需要更新”
	private void CheckClientVersion(){
		MatchDataManager.Instance().CheckClientVersion((json) => {
			CheckData();
		});
	}
	
//	进行数据校验
	private void CheckData(){
		MatchDataManager.Instance().CheckData((json) => {
			OnPlayGame();
		});
	}
	
	private void OnPlayGame(){
		// The coin check runs before anything is sent. For example, with 20 coins and a cost of
		// 30, the player gets a tip and the store opens, and no request is made.
		if(PlayerInfo.GetInstance().Coin < cost_){
			WeakTipController.Create("挑战所需元宝不足");
			StoreController.Create();
			return;
		}
		// Coins are deducted locally only in the success callback, after the server has accepted
		// the challenge. The callback also counts the task, shows wallObj and starts the game.
		SocketNetCommand pkCmd = new SocketNetCommand("/pi/competition/competition_challenge", (json) => {
			Debug.Log("挑战对手请求成功，开始挑战！");
			TaskManager.GetInstance().UpdateTaskAdd(TaskType.MatchChallengeCount, 1);
			TopTipController.Create("扣除元宝" + cost_ + "/0|");
			PlayerInfo.GetInstance().DecCoin(cost_, false);
			wallObj.SetActive(true);
			StartMatch();
		}, (json) => {
			CostHeartSendFail(json);
		});
		pkCmd.IsSendAgain = true;
		pkCmd.Add("rank", PlayerInfo.GetInstance().MatchRank);
		pkCmd.Add("beUserId", beUserId_);
		pkCmd.Add("beRank", beRank_);
		pkCmd.Add("isFirst", 1);
		SocketManager.GetInstance().Send(pkCmd);
	}
	
	/// <summary>
	/// A null or empty respDesc does nothing. Otherwise the player sees the message, and the button
	/// is locked for a 30-second countdown. An exact "rank changed" text makes the parent reload
	/// its opponents. respCode 10016 refreshes the whole match panel instead.
	/// </summary>
	private void CostHeartSendFail(JsonValue json){
		Debug.Log("挑战对手请求失败！" + JsonUtility.ToString(json));
		int respCode = json.Get("respCode").GetInt();
		string desc = json.Get("respDesc").GetString();
		if(desc != null && desc != string.Empty){
			WeakTipController.Create(desc);
			playBtn.isEnabled = false;
			StartCoroutine(RunTime());
			if(desc == ("玩家名次已变更")){
				parContr.SetOpponentInfo();
			}else if(respCode == 10016){
				matchPanel.RefreshInfo();
			}
		}
	}
	
	/// <summary>
	/// Counts down per frame by Time.deltaTime. Convert.ToInt32 rounds to the nearest integer, so
	/// 29.6 remaining shows "30秒". The loop ends once the time drops below 0, and then the button
	/// is re-enabled with its normal text.
	/// </summary>
	private IEnumerator RunTime(){
		float curRunTime = 30;//倒计时秒数
		while(curRunTime >= 0){
			int t = System.Convert.ToInt32(curRunTime);
			playBtnLb.text = t + "秒";
			yield return 0;
			curRunTime -= Time.deltaTime;
		}
		playBtn.isEnabled = true;
		playBtnLb.text = "挑战";
	}
	
	private void StartMatch(){
		MatchOpponentInfo opponentInfo = new MatchOpponentInfo(beUserId_, nickName_, score_, beRank_, userChapter_);
		MatchCreateGameManager.Instance().CreateGame(gameType_, opponentInfo, false);
	}
	
//	设置头像
	private void SetHead(){
		// An empty URL uses the sprite from the chapter's title config. Any other value is
		// downloaded.
		if(headUrl_ == string.Empty){
			ExperienceTitleConfig config = ExperienceTitleManager.Instance().GetConfigForId(userChapter_);
			headSpr.gameObject.SetActive(true);
			headBG.SetActive(false);
			headSpr.spriteName = config.Head;
		}else{
			StartCoroutine(DownPic(headUrl_));
		}
	}
	
	/// <summary>
	/// Only a finished download with no error switches to the texture and shows headBG. On an error
	/// the earlier head state stays. The request is disposed either way.
	/// </summary>
	private IEnumerator DownPic(string url){
		WWW www = new WWW(url);
		yield return www;
		if (www.isDone && string.IsNullOrEmpty(www.error)){
	        headBG.SetActive(true);
			headTex.gameObject.SetActive(true);
			headSpr.gameObject.SetActive(false);
			headTex.mainTexture = www.texture;
	    }
		www.Dispose();
	}
	
	/// <summary>
	/// 过滤一些类型
	/// </summary>
	private void FilterType(){
		filterTypeList_ = new List<string>();
		foreach(string t in matchTypeArr_){
			filterTypeList_.Add(t);
		}

		//玩法数量多于一个时才过滤
		if(matchTypeArr_.Length > 1){
			LastRanTypeInfo lastTypeInfo = PlayerInfo.GetInstance().LastTypeInfo;
			Debug.Log("当前存储的类型信息：" + lastTypeInfo.typeStr + "    " + lastTypeInfo.typeNum);
			//如果连续出现两个类型
			if(lastTypeInfo.typeNum > 1){
				filterTypeList_ = new List<string>();
				//剔除上一个类型
				foreach(string t in matchTypeArr_){
					if(t != lastTypeInfo.typeStr){
						Debug.Log("~~~~~~~~~~~~~~~~~~~~~未剔除的类型：" + t);
						filterTypeList_.Add(t);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 随机类型
	/// </summary>
	public void RandomType(){
		FilterType();
		// Random.Range with int arguments excludes the upper bound, so the pick is between 0 and
		// Count-1.
		int ran = Random.Range(0, filterTypeList_.Count);
		gameType_ = filterTypeList_[ran];
		foreach(string t in pkTypeArr_){
			if(t == gameType_){
				index_ = System.Array.IndexOf(pkTypeArr_, t);
				break;
			}
		}
		Debug.Log("~~~~~~~~~~~~~~~~~~类型：" + gameType_ + "    索引：" + index_);
		ShowRandomType();
	}
	
	/// <summary>
	/// 显示随机类型
	/// </summary>
	private void ShowRandomType(){
		// The pick is recorded before the animation, so the next FilterType call already sees it.
		RecordTypeInfo(gameType_);
		RanLookPanel ranLook = RanLookPanel.Create();
		// When the scroll lands, the look panel is ended, and a game is created with the same
		// opponent data as StartMatch.
		ranLook.ScrollAtTarget(index_, delegate{
			ranLook.GetComponent<UIComponent>().End();
			MatchOpponentInfo opponentInfo = new MatchOpponentInfo(beUserId_, nickName_, score_, beRank_, userChapter_);
			MatchCreateGameManager.Instance().CreateGame(gameType_, opponentInfo, false);
		});
	}
	
	/// <summary>
	/// 记录本次类型，同一种连续出现则累加次数，不同则重新计数
	/// </summary>
	/// <param name="typeStr">Type string.</param>
	private void RecordTypeInfo(string typeStr){
		LastRanTypeInfo lastTypeInfo = PlayerInfo.GetInstance().LastTypeInfo;
		if(lastTypeInfo.typeStr == typeStr){
			lastTypeInfo.typeNum ++;
		}else{
			lastTypeInfo.typeStr = typeStr;
			lastTypeInfo.typeNum = 1;
		}
		PlayerInfo.GetInstance().LastTypeInfo = lastTypeInfo;
	}
}
