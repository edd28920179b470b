/*
 * String constants shared by the networking code. ErrorStatus values are not shown as they are:
 * SocketCallableHandler passes them to LanguageManager.GetText to get the description it puts into
 * a locally built error response. NetStatus values are JSON field names used in requests and
 * responses, such as the result code and description that SocketManager and SocketCallableHandler
 * read and write.
 */
using UnityEngine;
using MiniJson;

public class ErrorStatus
{
    /// <summary>
    /// 网络超时
    /// </summary>
    public const string ON_TIMEOUT = "server_timeout";

    /// <summary>
    /// 服务器维护
    /// </summary>
    public const string ON_SERVER_MAINTAIN = "server_maintain";
}


public class NetStatus
{
    /// <summary>
    /// SocketManager reads respCode with a default of -1 and respDesc with a default of an empty
    /// string, so a reply missing respCode is treated as not successful.
    /// </summary>
    public const string ON_RESP_CODE = "respCode";
    public const string ON_RESP_DESC = "respDesc";
    public const string ON_SIGN = "sign";
    public const string ROOT = "root";

    /// <summary>
    /// 玩家id
    /// </summary>
    public const string GAME_PROFILE_ID = "gpId";

    public const string FRIEND_GAME_PROFILE_ID = "fGpId";

    public const string MAC_ADDRESS = "mac";

    public const string OPID = "opId";

    public const string PLATFORM_ID = "p";

    public const string PACKAGE_FLAG = "pf";

    // 货币相关
    public const string COIN = "coin";
    public const string MONEY = "money";
    public const string REPUTE = "repute";
    public const string EXP = "exp";
    public const string PP = "pp";
    public const string SOCIETY_FAME = "societyFame";
    public const string SOCIETY_DEVOTE = "societyDevote";
    public const string ADD_COIN = "addCoin";
    public const string ADD_MONEY = "addMoney";
    public const string ADD_REPUTE = "addRepute";
    public const string ADD_PP = "addPp";
    public const string COST_COIN = "costCoin";
    public const string COST_MONEY = "costMoney";
    public const string COST_REPUTE = "costRepute";
    public const string COST_PP = "costPp";
    public const string ADD_FAME = "addFame";
    public const string ADD_DEVOTE = "addDevote";
    public const string ADD_EXP = "addExp";
    //协议中附加的奖励信息
    public const string REWARD_INFO = "rewardInfo";
    //协议中附加的开销信息
    public const string COST_INFO = "costInfo";
    public const string ADD_SCORE = "addScore";
    public const string COST_SCORE = "costScore";
    public const string COST_FAME = "costFame";
    public const string COST_DEVOTE = "costDevote";
}
