/// <summary>
/// Holds the parameter-name strings for request fields as public constants.
/// </summary>
public class NetParameterName 
{
    /// <summary>
    /// Const values are compiled into each caller, so changing one needs a rebuild of all code that
    /// uses it.
    /// </summary>
    public const string GP_ID = "gpId";
    public const string USER_ID = "userId";//用户ID
    public const string LOGIN_ID = "loginId";
    public const string LOGIN_TYPE = "loginType";
    public const string NICK_NAME = "nickName";
    public const string SIGNATURE = "signature";
    public const string EXP = "exp";
    public const string LEVEL = "level";
    public const string PK_LEVEL = "pkLevel";
    public const string PK_STAR = "pkStar";
    public const string CHECK_POINTS = "checkPoints";
    public const string HIGHEST = "highest";
    public const string RANK_TYPE = "rankType";
    public const string SCORE_TYPE = "scoreType";
    public const string RANK = "rank";
    public const string SCORE = "score";
    public const string BE_USER_ID = "beUserId";//被约战人ID
    public const string BE_RANK = "beRank";
    public const string BE_SCORE = "beScore";
    public const string GAME_TYPE = "gameType";
    public const string PT_ID = "ptId";
    public const string TYPE = "type";
    public const string LOG_ID = "logId";
    public const string ITEM_ID = "itemId";
    public const string ITEM_COUNT = "itemCount";
    public const string COST = "cost";
    public const string GAME_ALIAS = "gameAlias";
    public const string ORDER_ID = "orderId";
    public const string RECEIPT_DATA = "receiptData";
    public const string COIN = "coin";
    public const string ADD_COIN = "addCoin";
}
