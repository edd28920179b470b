/*
 * A lazily created singleton that offers a rewarded video when coins run short. When the video
 * callback fires, coins are topped up to 50. For example, 32 coins gain 18, while 50 or more gain
 * nothing.
 */
using UnityEngine;
using MiniJson;

public class PKCoinAdd
{

	#region create step
	
	private PKCoinAdd(){}
	private static PKCoinAdd instance_ = null;
	public static PKCoinAdd Instance()
	{
		if(instance_ == null)
		{
			instance_ = new PKCoinAdd();
		}
		return instance_;
	}
	#endregion

	private DialogBoxPanel boxPanel;

	public void TipADAddCoin()
	{
		boxPanel = DialogBoxPanel.Create("/0|不足，观看一段广告可将/0|补足到50哦！", "马上领取", ()=>{
			boxPanel.CloseBoxPanel();
			Instance().CoinAdd();
		}, ()=>{
			boxPanel.CloseBoxPanel();
		});
	}

	private void CoinAdd()
	{
		AdSDK.Instance().ShowVideoAD(0, (JsonValue json)=>{
			int addCoin = 50 - PlayerInfo.GetInstance().Coin;
			if(addCoin > 0)
			{
				PlayerInfo.GetInstance().AddCoin(addCoin);
				ShowGoldPanel.Create();
			}
		}, null);
	}
}
