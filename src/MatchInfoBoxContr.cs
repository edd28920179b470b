/*
 * Fills the player's match info box with name, shortened signature, head image and rank, and wires
 * the rank and award buttons. The rank button fetches this week's ranking and opens
 * MatchRankPanel. The award button claims the award, credits coins, shows tips and opens
 * MatchAwardsPanel, whose callback hides the button once the award is received. Log entries reach
 * MatchLogContr through SetLog.
 */
using UnityEngine;
using MiniJson;

public class MatchInfoBoxContr : MonoBehaviour {

	public UILabel nickname;
    public UILabel signature;
    public UILabel matchRankLb;	
	public UISprite headSpr;
    public UITexture headPic;
    public GameObject headBG;

	public MatchLogContr logContr;

	//是否显示领奖按钮
	public UIButton receivedBtn;
	//排行
	public UIButton rankBtn;

	void Start() {
		Init();
	}

    // Initialized UI
    private void Init() {
        SetUserInfo();
		SetMatchRank(0);

		EventDelegate.Add(rankBtn.onClick, RankDataFull);

    }


    //得到用户信息
    private void SetUserInfo() {
        nickname.text = PlayerInfo.GetInstance().Name;
        // HTUtility.SubString shortens the signature with a limit of 24 and an ellipsis suffix.
        signature.text = HTUtility.SubString(PlayerInfo.GetInstance().Signature, 24, "…");

        Texture2D netHeadPic = PlayerInfo.GetInstance().HeadPic;
        // A downloaded head picture is used when present; otherwise the sprite from the title
        // config of the current chapter.
        if (netHeadPic != null) {
            headPic.mainTexture = netHeadPic;
            headBG.SetActive(true);
            headSpr.gameObject.SetActive(false);
        }
        else {
            int curChapter = PlayerInfo.GetInstance().CurChapterId;
	        ExperienceTitleConfig experienceTitleConfig = ExperienceTitleManager.Instance().GetConfigForId(curChapter);

			headSpr.spriteName = experienceTitleConfig.Head;
		}
    }
	/// <summary>
	/// A positive num is shown as given; otherwise PlayerInfo.MatchRank is used and zero or less
	/// shows the none text. Ranks above 999, such as 1500, show as "999+".
	/// </summary>
	public void SetMatchRank(int num = 0){
		string rank = "无";
		int matchRank = num;
		if ( matchRank > 0) {
			rank = matchRank + "";
		} else {
			matchRank = PlayerInfo.GetInstance().MatchRank;
			rank = matchRank > 0 ? matchRank + ""  : "无";
		}
		if(matchRank > 999){
			rank = "999+";
		}
		matchRankLb.text = "我的排名：" + rank;
	}

	//获取排行榜信息
	private void  RankDataFull(){
		
		SocketNetCommand command = new SocketNetCommand ("/pi/competition/get_competition_rank", RankDataFullSuccess, RankDataFullFail);
		command.IsSendAgain = true;
		command.Add ("competitionId", 0);	//0表示本周   用于此框架
		SocketManager.GetInstance().Send(command);
	}

	private void RankDataFullSuccess(JsonValue json) {
		Debug.Log ("获取排行榜信息成功：" + JsonUtility.ToString (json));
		MatchRankPanel.Create(json);
	}

	private void RankDataFullFail(JsonValue json) {
		Debug.Log ("获取排行榜信息失败：" + JsonUtility.ToString (json));
	}

	public void SetLog(JsonValue json){
		logContr.Load(json);
	}

	public void SetReceivedBtn(bool bActive){
		receivedBtn.gameObject.SetActive (bActive);
		EventDelegate.Add (receivedBtn.onClick, OnReceivedBtn);

	}

	//领奖按钮
	private void OnReceivedBtn(){
		SocketNetCommand command = new SocketNetCommand ("/pi/competition/receive_competition_award", delegate (JsonValue json) {
			Debug.Log ("获取领奖信息成功：" + JsonUtility.ToString (json));
            int coin = json.Get("coin").GetInt();
            // Coins from the reply are credited before the tip and gold panel appear.
            PlayerInfo.GetInstance().AddCoin(coin, false);
            WeakTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_addCoin_format.ToString()), coin));
            ShowGoldPanel.Create();
			MatchAwardsPanel.Create (json, delegate(JsonValue json2) {
				// isReceived is read from the claim reply, not from json2; a nonzero value hides
				// the button.
				int received = json.Get("isReceived").GetInt();
				if (received != 0){
					SetReceivedBtn(false);
				}
				// HasReceived is set to false whatever isReceived held.
				MatchRemainTimeManager.GetInstance().HasReceived = false;
            });
		}, delegate (JsonValue json) {
			Debug.Log ("获取领奖信息失败：" + JsonUtility.ToString (json));
            string respDesc = json.Get("respDesc").GetString();
            // The server description is shown only when it is non-empty.
            if (respDesc != null && respDesc != string.Empty)  WeakTipController.Create(respDesc);
        });
		command.IsSendAgain = true;

		SocketManager.GetInstance().Send(command);
	}
}
