/*
 * Runs the challenge tab. Init reads the opponent list and coin figures from server JSON, keeping
 * the current field values for any missing key. It passes the creation fee to the create view and
 * fills the opponent entries. The refresh button asks for a new list. On success it grants any
 * weekly ranking award, refills the entries and locks the button for a countdown of about three
 * seconds.
 */
using UnityEngine;
using System.Collections;
using MiniJson;
using System.Collections.Generic;

public class PKChallengeViewContr : MonoBehaviour
{
	public PKCreateViewContr createViewContr;//创建对战试图控制器
	public PKChallengeUnitContr[] opponent;
	public UILabel addCoinNum;//可增加金币数
	public UILabel addStarNum;//可获得星星数
	public UIButton recBtn;//刷新对战对手
	public UILabel recBtnLab;
	
	
	//=================== server Start
	private int coinCreate_;
	/// <summary>
	/// These starting values are used until the server supplies its own, because each TryGetInt
	/// falls back to the current field.
	/// </summary>
	private int coinThreat_ = 25;
	private int winCoin_ = 30;
	private DialogBoxPanel dialogBox_;
	//=================== server End

	/// <summary>
	/// 界面初始化
	/// </summary>
	/// <param name="json">json数据.</param>
	public void Init(JsonValue json)
	{
		JsonValue playerList = json.Get("ptList");//获取挑战对象的信息列表
		coinThreat_ = json.Get("coinThreat").TryGetInt(coinThreat_);	
		winCoin_ = json.Get("winCoin").TryGetInt(winCoin_);
		coinCreate_ = json.Get("coinCreate").TryGetInt(coinCreate_);
		createViewContr.CoinCreate = coinCreate_;
		SetAddCoin();
		SetUnits(playerList);

		recBtn.isEnabled = true;
		recBtnLab.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_look_rival.ToString());
		EventDelegate.Add(recBtn.onClick, RefreshPK);
	}

	private void HintCreatePK()
	{
		//提示创建对战信息
		string coin;
		if(coinCreate_ > 0)
		{
			coin = coinCreate_ + "/0|";
		}
		else
		{
			coin = "免费";
		}
		dialogBox_ = DialogBoxPanel.Create("找不到对手,是否创建?", coin,()=>{
			createViewContr.OnCreate();
			dialogBox_.CloseBoxPanel();
		},()=>{
			dialogBox_.CloseBoxPanel();
		});
	}

	/// <summary>
	/// 更新挑战对象数据
	/// </summary>
	/// <param name="json">json数据</param>
	private void SetUnits(JsonValue json)
	{
		// An empty list offers to create a match instead and leaves the entries as they are.
		if(json.GetLength() <= 0)
		{
			Debug.Log("找不到合适的对手");
			HintCreatePK();
			return;
		}
		int len = json.GetLength();
		// Only as many records as there are entry slots are shown.
		if(len > opponent.Length)
		{
			len = opponent.Length;
		}
		for(int i = 0; i < len; i++)
		{
			PKChallengeUnitContr pk = opponent[i];
			pk.gameObject.SetActive(true);
			pk.SetInfo(json.Get(i), coinThreat_);
		}
	}	
	
	//设置赢得金币数
	private void SetAddCoin()
	{
		addCoinNum.text = "+" + winCoin_;//挑战赢，增加金币
	}

	/// <summary>
	/// 刷新对战人员信息
	/// </summary>
	private void RefreshPK()
	{
		Debug.Log("查找刷新挑战信息！");
		SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_REFRESH, (json) => {
			// The award coins are added here, before RefreshSuccess reads the same field again to
			// show the tip and gold panel.
			int awardCoin = json.Get("awardCoin").GetInt();
			if(awardCoin > 0)
			{
				PlayerInfo.GetInstance().AddCoin(awardCoin);
			}
			RefreshSuccess(json);
		}, RefreshFail);
		SocketManager.GetInstance().Send(command);
	}
	
	private void RefreshSuccess(JsonValue json)
	{
		Debug.Log("挑战对象刷新成功：" + JsonUtility.ToString(json));

		int awardCoin = json.Get("awardCoin").GetInt();
		if(awardCoin > 0)
		{
			TopTipController.Create("恭喜你获得周榜排名奖励，"+awardCoin+"/0|");
			ShowGoldPanel.Create();
		}

		JsonValue playerList = json.Get("ptList");//获取挑战对象的信息列表
		
		// Only the challenge fee and win reward are refreshed; the creation fee keeps the value
		// from Init.
		coinThreat_ = json.Get("coinThreat").TryGetInt(coinThreat_);	
		winCoin_ = json.Get("winCoin").TryGetInt(winCoin_);
		
		SetAddCoin();
		SetUnits(playerList);
		recBtn.isEnabled = false;
		StartCoroutine(RunTime());
	}
	
	private void RefreshFail(JsonValue json)
	{
		Debug.Log("挑战对象刷新失败，请确认网络状态！");
	}
	
	IEnumerator RunTime()
	{
		// Convert.ToInt32 rounds to the nearest whole number, so the label reads 3, 2, 1 and then
		// 0. For example, 2.6 shows 3 and 0.4 shows 0. The loop ends once the time drops below
		// zero.
		float curRunTime = 3f;
		while(curRunTime >= 0)
		{
			int t = System.Convert.ToInt32(curRunTime);
			recBtnLab.text = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_look_cooling.ToString()),t);
			yield return 0;
			curRunTime -= Time.deltaTime;
		}
		recBtn.isEnabled = true;
		recBtnLab.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_look_rival.ToString());
	}
}
