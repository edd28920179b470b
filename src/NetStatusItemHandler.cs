/*
 * Binds one status code to a callback and runs that callback for a response. Execute keeps the
 * JSON, then either shows an info dialog with the stored text and runs the callback when the
 * dialog finishes, or runs it at once. The JSON is dropped after the callback returns.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class NetStatusItemHandler
{
    /// <summary>
    /// 状态码
    /// </summary>
    private int statusCode_;

    private string info_;

    private bool isInfo_;

    private NetCallbackFun fun_;

    private JsonValue json_;

    private bool isError_ = false;

    public NetStatusItemHandler(int statusCode, bool isInfo, string info, NetCallbackFun fun)
    {
        statusCode_ = statusCode;
        info_ = info;
        fun_ = fun;
        isInfo_ = isInfo;
    }

    public int GetStatusCode()
    {
        return statusCode_;
    }

    public void Execute(JsonValue json)
    {
        // The response is kept in a field because the dialog's finish callback receives only a
        // GameObject.
        json_ = json;

        if(isInfo_)
        {
            ConfirmDlg.CreateInfo(OnInfoFinish, info_);
        }
        else
        {
            OnInfoFinish(null);
        }
    }

    private void OnInfoFinish(GameObject go)
    {
        if(fun_ != null)
        {
            fun_.Call(json_);
        }

        json_ = null;
    }

    /// <summary>
    /// 这个函数是递归,用于 可能，在接下来url请求返回中 添加来自服务器关于金币的命令
    /// </summary>
    /// <param name="json"></param>
    private void FindSetCoin(JsonValue json){


		// Searches depth-first for a coin key. The return ends only the current level, so the
		// caller's loop goes on with its remaining keys.
		if(json.IsObject()) {
            string[] keys = json.GetKeys();
            object JsonValueObj=null;
            foreach(string itemKey in keys){
                JsonValueObj =json.Get(itemKey);

                if( itemKey == "coin"){
                    
					PlayerInfo.GetInstance().Coin = json.Get("coin").GetInt();
                    RefreshCoinText();
                    Debug.Log("------------------->RefreshCoinText:  "+ json.Get("coin").GetInt() );

                    return;
                }else{
                    if(((JsonValue)JsonValueObj).IsObject()) {
						
                        FindSetCoin((JsonValue)JsonValueObj);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 金币相关，在responseJson里返回金币数据金币更新后，刷新所有金币组件上的金币数
    /// </summary>
    private void RefreshCoinText(){

        List<CoinBtnWidget> list = CoinBtnWidget.CoinWidgetList;

        foreach(CoinBtnWidget item in list){
            // Null entries in the shared widget list are skipped.
            if(item==null){
                continue;
            }
            item.RefreshCoinText();
        }
    }



}
