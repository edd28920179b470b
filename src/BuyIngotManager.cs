/*
 * Drives a coin purchase in two steps. GetAndSaveOrder records the chosen StoreConfig and price
 * and asks the server over the socket to create an order. When that succeeds, it stores the
 * returned order number and price and calls GetBuy, which starts the SDK payment. The order fields
 * sit on a single lazily created instance and are read by the payment callbacks, so they must stay
 * set until payment succeeds. The success path grants coins, bonus items and flags, then clears
 * the saved order number and the fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class BuyIngotManager
{
    /// <summary>
    /// Store entry being bought. The payment success callback reads it again, and it is set to null
    /// afterwards.
    /// </summary>
    private StoreConfig config_;
    //订单信息
    private string goodName_ = string.Empty;
    private string orderId_ = string.Empty;
    private int goodItemId_;
    private int goodNum_;
    private float goodPrice_;
    private float orderPrice_;

    private BuyIngotManager()
    {
    }
    private static BuyIngotManager instance_ = null;
    /// <summary>
    /// Creates the single instance on the first call, and the private constructor keeps other code
    /// from making more.
    /// </summary>
    public static BuyIngotManager Instance()
    {
        if(instance_ == null)
        {
            instance_ = new BuyIngotManager();
        }
        return instance_;
    }

    /// <summary>
    /// Resets order state after a successful payment. config_ becomes null, so GetBuy needs a new
    /// GetAndSaveOrder before it can run again.
    /// </summary>
    private void EmptyOrderInfo()
    {
        config_ = null;
        goodItemId_ = 0;
        goodName_ = string.Empty;
        goodNum_ = 0;
        goodPrice_ = 0;
        orderId_ = string.Empty;
        orderPrice_ = 0;
    }

    //获取下单
    public void GetAndSaveOrder(StoreConfig config, float goodPrice)
    {
        config_ = config;
        goodItemId_ = 3000;
        goodName_ = config_.Description;
        goodNum_ = config_.IconCount;
        goodPrice_ = goodPrice;

        //send NetCommand
        SocketNetCommand netCommand = new SocketNetCommand("/order/create",
            new NetCallbackFun(delegate(MiniJson.JsonValue json)
            {
                UnityEngine.Debug.Log("创建订单成功！" + MiniJson.JsonUtility.ToString(json));
                // The order number is also saved on PlayerInfo, and is cleared there only after a
                // successful payment.
                orderId_ = json.Get("orderNo").GetString();
                PlayerInfo.GetInstance().StoreOrderID = orderId_; //存贮订单号
                orderPrice_ = json.Get("price").GetFloat();
                //获取支付
                GetBuy(orderId_,orderPrice_);
            }), new NetCallbackFun(delegate(MiniJson.JsonValue json)
            {
                
                UnityEngine.Debug.Log("创建订单失败！" + MiniJson.JsonUtility.ToString(json));
            }));
        netCommand.IsSendAgain = true;
        netCommand.UseBalance();
        netCommand.Add("playerId", PlayerInfo.GetInstance().ShowId);
        netCommand.Add("storeId", "ali");
        netCommand.Add("userName", PlayerInfo.GetInstance().Name);
        netCommand.Add("goodId", 0);
        netCommand.Add("goodItemId",goodItemId_);
        netCommand.Add("goodName", goodName_);
        netCommand.Add("goodNum", goodNum_);
        // Sent as a double. This is the price the caller passed in, not a value read from
        // StoreConfig.
        netCommand.Add("goodPrice", (double)goodPrice_);
        // Bonus items are sent as an array of id, name and count objects built by StoreConfig.
        netCommand.Add("rewardInfo", config_.ItemBonusJsonArray());
        //请求结果
        SocketManager.GetInstance().Send(netCommand);
    }
    //获取支付结果(订单号、总价)
    public void GetBuy(string orderID,float price)
    {
        // Pays for the store entry identified by config_.ID turned into a string.
        PaymentSDK.Instance().Payment(config_.ID.ToString(), delegate(SFJSONObject json)
        {
            UnityEngine.Debug.Log("支付成功！" + json.toString());
            //has buy success
            if(config_.IsCoinBonus && !PlayerInfo.GetInstance().IsCoinBuff)
            {
                PlayerInfo.GetInstance().IsCoinBuff = true;
            }
            if(!PlayerInfo.GetInstance().IsHasBuyCoin)
            {
                PlayerInfo.GetInstance().IsHasBuyCoin = true;
            }
            if(config_.ItemBonus.Count > 0)
            {
                foreach(KeyValuePair<int,int> pair in config_.ItemBonus)
                {
                    NetUtility.Progress(pair.Key, pair.Value, false);
                }
            }
            // The coins credited are goodNum_, which is the IconCount captured when the order was
            // created.
            PlayerInfo.GetInstance().AddCoin(goodNum_, false);
            ShowGoldPanel.Create();
            PlayerInfo.GetInstance().StoreOrderID = string.Empty; //清空订单号
            // Must come after the grants above, because it sets config_ to null.
            EmptyOrderInfo();
            WeakTipController.Create(LanguageManager.GetInstance().GetText(LanguageGameError.sdk_buy_success.ToString()));
        },
        delegate(SFJSONObject json)
        {
            // Failure leaves the order fields and the saved order number in place.
            UnityEngine.Debug.Log("支付失败！" + json.toString());
            WeakTipController.Create(LanguageManager.GetInstance().GetText(LanguageGameError.sdk_buy_fail.ToString()));
        });
        
    }

}
