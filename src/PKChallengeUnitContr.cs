/*
 * Shows one opponent in the challenge list and starts a match against them. SetInfo copies the
 * opponent record from server JSON along with the entry fee, then Init fills the labels, starts
 * the head download and hooks up the play button. PlayPK sends a play request. On success the fee
 * is deducted locally and the matching game is opened with an OpponentInfo built from the stored
 * fields.
 */
using UnityEngine;
using System.Collections;
using MiniJson;

public class PKChallengeUnitContr : MonoBehaviour
{
	public UISprite headSpr;
	public UITexture headPic;
	public GameObject headBG;
	public UILabel nickname;
	public PKLevelWidget pkLevelWidget;
	public UILabel signature;
	public UILabel model;
	public UILabel time;
	public UIButton playBtn;
	public BJLabel playLab;

	//从服务器获取的数据
	private string ptId_;
	private string gpId_;
	private int score_;
	private string gameType_;
	private long createAt_;
	private string nickName_;
	private int pkLevel_;
	private int pkStar_;
	private int pkStarSum_;
	private string pkLevelName_;
	private string signature_;
	private string headUrl_;
	private Texture2D headTex_;
	private int coinThreat_;

	private DialogBoxPanel boxPanel;

	/// <summary>
	/// A null record leaves the entry as it is, and no play handler is added.
	/// </summary>
	public void SetInfo(JsonValue json,int coinThreat)
	{
		if(json != null)
		{
			ptId_ = json.Get("ptId").GetString();
			gpId_ = json.Get("gpId").GetString();
			score_ = json.Get("score").GetInt();
			gameType_ = json.Get("gameType").GetString();
			createAt_ = json.Get("createAt").GetLong();
			nickName_ = json.Get("nickName").GetString();
			pkLevel_ = json.Get("pkLevel").GetInt();
			pkStar_ = json.Get("pkStar").GetInt();
			pkStarSum_ = json.Get("pkStarSum").GetInt();
			pkLevelName_ = json.Get("pkLevelName").GetString();
			signature_ = json.Get("signature").GetString();
			headUrl_ = json.Get("headUrl").GetString();
			coinThreat_ = coinThreat;
			Init();
		}
	}

	private void Init()
	{
		SetHead();
		nickname.text = nickName_;
		pkLevelWidget.SetPKInfo(pkLevel_, pkLevelName_);
		signature.text = signature_;
		model.text = PKCreateGameManager.Instance().GetModelText(gameType_);
		time.text = string.Empty;
		// Any fee of zero or less is shown as free.
		if(coinThreat_ > 0)
		{
			playLab.text = "/0|"+coinThreat_;
		}else
		{
			playLab.text = "免费";

		}
		EventDelegate.Add(playBtn.onClick, PlayPK);
	}

	private void SetHead()
	{
		// An empty URL shows the default sprite; any other URL is downloaded and shown only if
		// that succeeds.
		if(headUrl_ == string.Empty)
		{
			headSpr.gameObject.SetActive(true);
			headBG.SetActive(false);
		}
		else
		{
			StartCoroutine(DownPic(headUrl_));
		}
	}

	IEnumerator DownPic(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		// If the download fails, the head picture is not changed and headTex_ stays unset.
		if(www.isDone)
		{
			if(string.IsNullOrEmpty(www.error))
			{
				headTex_ = www.texture;
				headPic.mainTexture = headTex_;
				headBG.SetActive(true);
				headSpr.gameObject.SetActive(false);
			}
		}
	}

	void PlayPK()
	{
		SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_PLAY, (json) => {
			// Coins are deducted on the client only after the server accepts the play request.
			PlayerInfo.GetInstance().DecCoin(coinThreat_);
			ReqSuccess(json);
		}, ReqFail);
		command.Add("ptId", ptId_);
		SocketManager.GetInstance().Send(command);
	}

	private void ReqSuccess(JsonValue json)
	{
		Debug.Log("PK付费成功，对战开始：" + JsonUtility.ToString(json));

		// headTex_ is still null if the download hasn't finished or failed, and the game then gets
		// no opponent picture.
		OpponentInfo opponentInfo = new OpponentInfo(ptId_, score_, gpId_, nickName_, pkLevel_, pkStar_, pkStarSum_, pkLevelName_, headTex_);
		PKCreateGameManager.Instance().CreateGame(gameType_, opponentInfo);
		PKPanel.ACTIVE_TAB_NUM = 1;//临时解决方法，以后优化
	}
	
	private void ReqFail(JsonValue json)
	{
		//Sc，code，Msg，Er
		int code = json.Get("sc").GetInt();
		// A coin shortage offers the ad-based top-up; every other code goes to the shared failure
		// handler.
		if(code == NetSendFailManager.NO_COIN)
		{
			PKCoinAdd.Instance().TipADAddCoin();
		}else
		{
			//通用错误码，需要操作一部分为null
			NetSendFailManager.Instance().DisposeFailInfo(code, null);
		}
	}
}
