/*
 * Main match screen. Create loads the prefab, and Init either uses the JSON it was given or, when
 * that is null, fetches the data from get_apply first. SetShowContents decides between the
 * opponent list for a signed-up player and the champion view otherwise. The champion view also
 * resets MatchRank to 1000. RefreshInfo refetches and redraws. A failed fetch shows a no-network
 * tip and returns to the main panel.
 */
using UnityEngine;
using MiniJson;

public class MatchPanel : MonoBehaviour {
	private static string GUI_PATH = "Match/MatchPanel";
	
	public UILabel titleLb;
	public UIButton rulesBtn;
	public MatchChampionContr championContr;
	public MatchOpponentContr matchOpponentContr;
	public MatchInfoBoxContr infoBoxContr;
	public MatchRemainTimeContr timeContr;
	
	private JsonValue matchJson_;
	private bool hasMatch_;//是否有赛事
	private bool isSignUp_;
	
	public bool IsSignUp{
		get{
			return isSignUp_;
		}
		set{
			isSignUp_  = value;
		}
	}
	
	public static MatchPanel Create(JsonValue json = null){
		GameObject go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
		MatchPanel panel = go.GetComponent<MatchPanel>();
		panel.Init(json);
		return panel;
	}
	
	private void Init(JsonValue json){
		matchJson_ = json;
		// With no JSON passed in, the panel waits for the server before drawing.
		if(matchJson_ == null){
			RefreshInfo();
		}else{
			SetShowContents();
		}
		EventDelegate.Add(rulesBtn.onClick, onRules);
	}
	
	/// <summary>
	/// 刷新界面
	/// </summary>
	public void RefreshInfo(){
		SendSetMatchJson((json) => {
			SetShowContents();
		});
	}
	
	/// <summary>
	/// Needs matchJson_ to be set. hasMatch_ comes from MatchRemainTimeManager, not from the JSON.
	/// </summary>
	public void SetShowContents(){
		hasMatch_ = MatchRemainTimeManager.GetInstance().HasCompetition;
		isSignUp_ = matchJson_.Get("signUp").GetBoolean();
		if(!hasMatch_){
			rulesBtn.gameObject.SetActive(false);
		}
		timeContr.Init();
		
		SetTitle();
		SetSelfInfo();
		if(isSignUp_){
			championContr.gameObject.SetActive(false);
			matchOpponentContr.gameObject.SetActive(true);
			matchOpponentContr.MatchJson = matchJson_;
		}else{
			matchOpponentContr.gameObject.SetActive(false);
			championContr.gameObject.SetActive(true);
			championContr.Init(matchJson_);
			// A player who is not signed up gets MatchRank 1000.
			PlayerInfo.GetInstance().MatchRank = 1000;
		}
	}
	
//	设置标题
	private void SetTitle(){
		titleLb.transform.parent.gameObject.SetActive(true);
		string title = "成语争霸赛";
		if(hasMatch_){
			// The JSON title is used only while a competition exists; otherwise the default title
			// stays.
			title = matchJson_.Get("title").GetString();
		}
		titleLb.text = title;
	}
	
//	设置个人信息
	private void SetSelfInfo(){
		infoBoxContr.gameObject.SetActive(true);
		bool isReceived = matchJson_.Get("hasReceived").GetBoolean();
		infoBoxContr.SetReceivedBtn(isReceived);
	}
	
	/// <summary>
	/// 发送获取赛事信息的协议
	/// </summary>
	private void SendSetMatchJson(NetCallbackFun.NetDelegate successFun = null){
		SocketNetCommand setMatchInfoCmd = new SocketNetCommand("/pi/competition/get_apply",
		(json) => {
			Debug.Log("获取赛事信息成功：" + JsonUtility.ToString(json));
			// Stored before the callback runs, so SetShowContents reads the new data.
			matchJson_ = json;
			if(successFun != null){
				successFun(json);
			}
		},(json) => {
			Debug.Log("获取赛事信息失败：" + JsonUtility.ToString(json));
			TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.tips_noNet.ToString()));
			RootIDCtrler.GoMainPanel();
		});
		setMatchInfoCmd.IsSendAgain = true;
		SocketManager.GetInstance().Send(setMatchInfoCmd);
	}
	
	private void onRules(){
		MatchRulesPanel.Create(matchJson_);
	}
}
