/// <summary>
/// 通信状态码
/// </summary>
public class NetStatusCode
{
	/// <summary>
	/// Same value as NetSendFailManager.NO_NET, so the code can go straight to DisposeFailInfo.
	/// </summary>
	public const int NET_ERROR = -2000;
	/// <summary>
	/// NetStatusHandler falls back to 0 when respCode is missing, so such replies are dispatched as
	/// SUCCESS.
	/// </summary>
	public const int SUCCESS = 0;
	public const int FAIL = 1;
    public const int UNKNOW_ERROR = -1;     //未知错误
    public const int PARAM_ERROR = -2;      //参数错误
    public const int LOGIN_IN_OTHER_PLACE = -3;//账号在其他地方登陆
    public const int FORCE_RELOGIN = -4;    //强制重新登录

    public const int NOT_ENOUGH_MONEY = 1000; //金钱不足
    public const int NOT_ENOUGH_COIN = 1001; //岛币不足  
    public const int NOT_ENOUGH_EXP = 1002;//经验不足
    
    public const int NOT_ENOUGH_VIP_LEVEL = 1026;//VIP等级不足

    public const int PLAYER_BASIC_DATA_ISNT_SYNC = 1047;//玩家基础数据未同步

    public const int COMMAND_SIGN_ERROR = -8;   //指令签名错误
    public const int ACCOUNT_IS_BAN = -9;       //VIP账号被封，不能进行充值，兑换等操作

    public const int DATA_IS_NEW = 1003;   //数据已经是最新  
}
