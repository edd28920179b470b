using UnityEngine;
using MiniJson;

public class SocketNetCommand : NetCommand{
    /// <summary>
    /// The default fail func.
    /// </summary>
	protected NetCallbackFun defaultFailFunc_;

    /// <summary>
    /// Determines whether this instance is sign.
    /// </summary>
    bool isSign_ = false;
    bool isUseBalance_ = false;

    /// <summary>
    /// The error json_.
    /// </summary>
    protected JsonValue errorJson_;
    /// <summary>
    /// 当前命令的状态码处理语柄
    /// </summary>
    protected NetStatusHandler statusHandler_ = new NetStatusHandler();

    /// <summary>
    /// 添加超时的时候弹框提示用户重新发送
    /// </summary>
    protected bool isBlock_ = true;

    protected bool isDoGlobalHandle_ = true;

    /// <summary>
    /// 是否增加用户的唯一标示
    /// </summary>
    private bool isAddUserID_ = true;

    /// <summary>
    /// 是否增加游戏的唯一标示
    /// </summary>
    private bool isAddGID_ = true;

    /// <summary>
    /// 是否增加mac地址
    /// </summary>
    private bool isAddMac_ = true;

    /// <summary>
    /// 是否需要将fakeSc无条件设置为服务器SC
    /// </summary>
    private bool isSyncTime_ = true;

    /// <summary>
    /// 是否需要将day设置为默认值
    /// </summary>
    private bool isSyncDayData_ = true;

    /// <summary>
    /// 是否使用重新发送
    /// </summary>
    private bool isSendAgain_ = true;

    /// <summary>
    /// 是否使用默认处理
    /// </summary>
    private bool isDefaultBehavior_ = true;

    /// <summary>
    /// ms
    /// </summary>
    private int sendTimeOut_ = 5000;
    private int receivetimeOut_ = 9100;

    /// <summary>
    /// 是否显示加载层
    /// </summary>
    private bool openLoadLayer_ = true;

    public SocketNetCommand(string requestUrl,
				            NetCallbackFun.NetDelegate successFun,
				            NetCallbackFun.NetDelegate errorFun = null) {
		Init(requestUrl, new NetCallbackFun(successFun), new NetCallbackFun(errorFun));
    }
	
	public SocketNetCommand(string requestUrl,
				            NetCallbackFun successFun,
				            NetCallbackFun errorFun = null) {
        Init(requestUrl, successFun, errorFun);
    }

    public bool IsUseBalance
    {
        get {
            return isUseBalance_;
        }
    }

    public void UseBalance() {
        isUseBalance_ = true;
    }

    public bool IsSendAgain {
        get {
            return isSendAgain_;
        }
        set {
            isSendAgain_ = value;
            isBlock_ = isSendAgain_;
            if(isSendAgain_)
            {
                statusHandler_.AddItemHandler(new NetStatusItemHandler(NetStatusCode.NET_ERROR, false, string.Empty, new NetCallbackFun(SendAgainAsk)));
            }
        }
    }

    public bool isDefaultBehavior {
        get {
            return isDefaultBehavior_;
        }
        set {
            isDefaultBehavior_ = value;
            if (isDefaultBehavior_) {
            }
        }
    }

    public int SendTimeOut {
        get {
            return sendTimeOut_;
        }
        set {
            sendTimeOut_ = value;
		}
	}

    public int ReceiveTimeOut {
        get {
            return receivetimeOut_;
        }
        set {
            receivetimeOut_ = value;
        }
    }

    public bool OpenLoadLayer {
        get {
            return openLoadLayer_;
        }
        set {
            openLoadLayer_ = value;
        }
    }

    /// <summary>
    /// Init the specified requestUrl, successFun and errorFun.
    /// </summary>
    /// <param name="requestUrl">Request URL.</param>
    /// <param name="successFun">Success fun.</param>
    /// <param name="errorFun">Error fun.</param>
    public void Init(string requestUrl, NetCallbackFun successFun, NetCallbackFun errorFun) {
        requestUrl_ = requestUrl;
        /// 添加接收信息成功的处理
        NetStatusItemHandler successHandler = new NetStatusItemHandler(NetStatusCode.SUCCESS, false, null, successFun);
        statusHandler_.AddItemHandler(successHandler);

        defaultFailFunc_ = errorFun;

        isAddUserID_ = true;
        isAddGID_ = false;
        isAddMac_ = false;
    }

    public void DefaultBehaviorUpload() {
        Add(NetUtility.CHECKPOINTS, TranscriptLogManager.GetInstance().GetLog());
    }

    public void DefaultBehaviorDownload(JsonValue json) {
        bool isChanged = false;
        if (!json.Get(NetUtility.COIN).IsNull()) {
            isChanged = PlayerInfo.GetInstance().Coin != json.Get(NetUtility.COIN).GetInt() || isChanged;
            if (PlayerInfo.GetInstance().Coin < json.Get(NetUtility.COIN).GetInt())
            {
                int addVal = json.Get(NetUtility.COIN).GetInt() - PlayerInfo.GetInstance().Coin;
                PlayerInfo.GetInstance().AddCoin(addVal,false);
            }
            else
            {
                int decVal = PlayerInfo.GetInstance().Coin - json.Get(NetUtility.COIN).GetInt();
                PlayerInfo.GetInstance().DecCoin(decVal,false);
            }
        }
        if (!json.Get(NetUtility.CHAPTER).IsNull()) {
            isChanged = PlayerInfo.GetInstance().CurChapterId != json.Get(NetUtility.CHAPTER).GetInt() || isChanged;
            PlayerInfo.GetInstance().CurChapterId = (json.Get(NetUtility.CHAPTER).GetInt() == 0) ? 1 : json.Get(NetUtility.CHAPTER).GetInt();
        }
        if (!json.Get(NetUtility.STORY).IsNull()) {
            isChanged = PlayerInfo.GetInstance().CurLevelIndex != json.Get(NetUtility.STORY).GetInt() || isChanged;
            PlayerInfo.GetInstance().CurLevelIndex = json.Get(NetUtility.STORY).GetInt();
        }
        if (isChanged) {
            PlayerInfo.GetInstance().Save();
        }
    }

	void FakeSc(JsonValue jsonData) {
		if (SocketManager.GetInstance().IsUseFakeSc())
        {
            jsonData.Add("sc", SocketManager.GetInstance().GetFakeSc());
        }
    }

    /// <summary>
    /// 接收服务器返回的字符串
    /// </summary>
    /// <param name="recvStr">Recv str.</param>
    public void Response(string recvStr)
    {
        JsonValue jsonData = JsonUtility.ToObject(recvStr);
        if(jsonData == null)
        {
            Debug.Log("[SocketNetCommand] Response json is null!");
            return;
        }
        Response(jsonData);
    }
	
	public void Response(JsonValue jsonData) {
        if (isSyncTime_ && !jsonData.Get("tc").IsNull()) {
            long tc = jsonData.Get("tc").GetLong();
            GameManager.GetInstance().SetCurrentTime(tc);
        }

        bool isHandled = statusHandler_.Response(jsonData);
        if (!isHandled)
        {
            Debug.Log("Debug.Log + xx");
            if (defaultFailFunc_ != null) {
                defaultFailFunc_.Call(jsonData);
            }
        }
    }

    /// <summary>
    /// Determines whether this instance is add user I.
    /// </summary>
    /// <returns><c>true</c> if this instance is add user I; otherwise, <c>false</c>.</returns>
    public bool IsAddUserID() {
        return isAddUserID_;
    }

    public void UnAddUserID() {
        isAddUserID_ = false;
    }

    public void UnAddGID() {
        isAddGID_ = false;
    }
    /// <summary>
    /// Determines whether this instance is add GI.
    /// </summary>
    /// <returns><c>true</c> if this instance is add GI; otherwise, <c>false</c>.</returns>
    public bool IsAddGID() {
        return isAddGID_;
    }

    public void UnAddMac() {
        isAddMac_ = false;
    }

    public void UnSyncTime() {
        isSyncTime_ = false;
    }

    /// <summary>
    /// Determines whether this instance is add mac.
    /// </summary>
    /// <returns><c>true</c> if this instance is add mac; otherwise, <c>false</c>.</returns>
    public bool IsAddMac() {
        return isAddMac_;
    }    

    /// <summary>
    /// 使用全局签名
    /// </summary>
    public void UseSign() {
    }

    /// <summary>
    /// 对于某些特殊的命令，我们可以通过OnDataNew临时获取底层的数据
    /// </summary>
    /// <param name="jsonData">Json data.</param>
    public void OnDataNew(JsonValue jsonData) {

    }

    /// <summary>
    /// Sets the handler.
    /// </summary>
    /// <param name="statusHandler">Status handler.</param>
    public void SetHandler(NetStatusHandler statusHandler) {
        statusHandler_ = statusHandler;
    }

    /// <summary>
    /// Gets the handler.
    /// </summary>
    /// <returns>The handler.</returns>
    public NetStatusHandler GetHandler() {
        return statusHandler_;
    }

    /// <summary>
    /// Adds the item handler.
    /// </summary>
    /// <param name="statusCode">Status code.</param>
    /// <param name="fun">Fun.</param>
    private void AddItemHandler(int statusCode, NetCallbackFun fun) {
        statusHandler_.AddItemHandler(new NetStatusItemHandler(statusCode, false, string.Empty, fun));
    }

    /// <summary>
    /// Determines whether this command has block.
    /// </summary>
    /// <returns><c>true</c> if blocking; otherwise, <c>false</c>.</returns>
    public bool IsBlock() {
        return isBlock_;
    }

    /// <summary>
    /// Sets the is block.
    /// </summary>
    /// <param name="isBlock">Is block.</param>
    public void SetIsBlock(bool isBlock) {
        isBlock_ = isBlock;
        if (isBlock_) {
            AddItemHandler(NetStatusCode.NET_ERROR, new NetCallbackFun(OnNetError));
        } else {
            AddItemHandler(NetStatusCode.NET_ERROR, new NetCallbackFun(OnNetErrorWithNoBlock));
        }
    }

    /// <summary>
    /// 设置是否默认处理
    /// </summary>
    /// <param name="doGlobalHandle">If set to <c>true</c> do global handle.</param>
    public void SetDoGlobalHandle(bool doGlobalHandle) {
        isDoGlobalHandle_ = doGlobalHandle;
    }

    public void SetIsSyncDayData(bool isSyncDayData) {
        isSyncDayData_ = isSyncDayData;
    }

    /// <summary>
    /// 通用协议超时处理
    /// </summary>
    /// <param name="json">假数据信息</param>
    private void OnNetError(JsonValue json) {
        errorJson_ = json;
        Debug.Log("[SocketNetCommand] OnNetError");
        if (defaultFailFunc_ != null) {
            defaultFailFunc_.Call(json);
        }
    }

    void SendAgain(GameObject go)
    {
        SocketManager.GetInstance().SendWithoutFilter(this);
    }

    /// <summary>
    /// 通用协议超时，提示重发处理
    /// </summary>
    ///<param name="json">假数据信息</param>
    void SendAgainAsk(JsonValue json) {
        Debug.Log("[SocketNetCommand] SendAgainAsk");
        if (defaultFailFunc_ != null) {
            defaultFailFunc_.Call(json);
		}
        ConfirmDlg.CreateConfirm(go => SendAgain(go), null, LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_prompt_neterror_sendagain.ToString()));
    }

    /// <summary>
    /// 获得默认操作
    /// </summary>
    /// <returns>The default fail fun.</returns>
    public NetCallbackFun GetDefaultFailFun() {
        return defaultFailFunc_;
    }

    /// <summary>
    /// 发送取消
    /// </summary>
    private void SendCancle() {
        if (defaultFailFunc_ != null) {
            defaultFailFunc_.Call(errorJson_);
        }
    }

    /// <summary>
    /// 通用协议超时处理, 不显示"确定"框
    /// </summary>
    /// <param name="jsonData">Json data.</param>
    private void OnNetErrorWithNoBlock(JsonValue jsonData) {
        Debug.Log("[SocketNetCommand] OnNetErrorWithNoBlock");
        if (defaultFailFunc_ != null) {
            defaultFailFunc_.Call(jsonData);
        }
    }
	
	static int GetStatusCode(JsonValue jsonData) {
		return jsonData.Get("respCode").GetInt();
	}

}
