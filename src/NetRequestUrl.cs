public class NetRequestUrl
{

    /// <summary>
    /// 本地app版本通过http获取最新版本信息,
    /// </summary>
    public const string APPS_DETAILS = "/apps/details/";

    /// <summary>
    /// 登陆同步
    /// </summary>
    public const string ON_SYNC = "/pi/users/update_info";

    /// <summary>
    /// 兑换码
    /// </summary>
    public const string ON_CDKEY = "/giftBag/exchange";

    /// <summary>
    /// 获取ios商品id和订单id
    /// </summary>
    public const string ON_STORE_GET_ORDER = "/order/create";

    /// <summary>
    /// 〇四六八  测试完成
    /// </summary>
    public const string MATCH_INFO = "/pi/competition/get_apply";

    /// <summary>
    /// 〇四六〇  测试完成
    /// </summary>
    public const string MATCH_REMAIN_TIME = "/pi/competition/get_remain_time";

    /// <summary>
    /// 〇四六六 
    /// </summary>
    public const string MATCH_JOIN = "/pi/competition/apply_competition";

    /// <summary>
    ///  〇四六七
    /// </summary>
    public const string MATCH_FIND_OPPONENTS = "/pi/competition/get_opponents";

    /// <summary>
    /// 〇四六一  测试完成
    /// </summary>
    public const string MATCH_PLAY_OPPONENTS = "/pi/competition/competition_challenge";

    /// <summary>
    /// 〇四六二  测试完成
    /// </summary>
    public const string MATCH_GAME_OVER = "/pi/competition/competition_challenge_complete";

    /// <summary>
    /// 〇四六四
    /// </summary>
    public const string MATCH_RANK = "/pi/competition/get_competition_rank";

    /// <summary>
    /// 〇四五六 领取比赛奖励
    /// </summary>
    public const string MATCH_AWARDS_INFO = "/pi/competition/receive_competition_award";

    /// <summary>
    /// 〇四五七 领取比赛内容奖励
    /// </summary>
    public const string MATCH_AWARDS_TOUCHINFO = "/pi/competition/receive_competition_matter_award";

    /// <summary>
    /// 〇四五八 检测词库
    /// </summary>
    public const string MATCH_CHACK_DATA = "/pi/library/test_library";

    /// <summary>
    /// 〇四六五 检测客户端版本
    /// </summary>
    public const string MATCH_CHACK_CLIENT = "/pi/competition/test_competition_version";

    /// <summary>
    /// 〇六二三 商店状态查询
    /// </summary>
    public const string STORE_SWITCH = "/pi/order/storeSwitch";

    /// <summary>
    /// 排行榜：挑战模式各游戏排行与PK排行(Total/Week)
    /// </summary>
    public const string RANK_LIST = "/pi/rank/get_rank_list";

    /// <summary>
    /// 挑战模式各游戏的红心(精力)
    /// </summary>
    public const string DEKARON_RED_HEART = "/pi/dekaron/get_red_heart";

    /// <summary>
    /// 挑战模式开始游戏，消耗一颗红心
    /// </summary>
    public const string DEKARON_COST_HEART = "/pi/dekaron/cost_red_heart";

    /// <summary>
    /// 挑战模式游戏结束，提交成绩
    /// </summary>
    public const string DEKARON_COMPLETE = "/pi/dekaron/dekaron_complete";

    /// <summary>
    /// PK 挑战页：可挑战的对手记录
    /// </summary>
    public const string PK_CHALLENGE_INFO = "/pi/pk/get_challenge";

    /// <summary>
    /// PK 挑战页：换一批对手(附带未领取的周榜奖励)
    /// </summary>
    public const string PK_REFRESH = "/pi/pk/refresh_challenge";

    /// <summary>
    /// PK 挑战对手，扣除挑战金币
    /// </summary>
    public const string PK_PLAY = "/pi/pk/challenge";

    /// <summary>
    /// PK 挑战结束，提交成绩
    /// </summary>
    public const string PK_CHALLENGE_OVER = "/pi/pk/challenge_complete";

    /// <summary>
    /// PK 创建页：我创建的记录
    /// </summary>
    public const string PK_CREATE_INFO = "/pi/pk/get_create";

    /// <summary>
    /// PK 创建对战，扣除创建金币
    /// </summary>
    public const string PK_CREATE = "/pi/pk/create";

    /// <summary>
    /// PK 创建的对战结束，提交成绩
    /// </summary>
    public const string PK_CREATE_OVER = "/pi/pk/create_complete";

    /// <summary>
    /// PK 上传成绩，供其他玩家挑战
    /// </summary>
    public const string PK_UPLOAD = "/pi/pk/upload";

    /// <summary>
    /// PK 删除未上传的成绩
    /// </summary>
    public const string PK_REMOVE = "/pi/pk/remove";

    /// <summary>
    /// PK 确认被挑战的结果
    /// </summary>
    public const string PK_ANSWER = "/pi/pk/confirm";

    /// <summary>
    /// PK 战绩页：对战记录
    /// </summary>
    public const string PK_RECORD_INFO = "/pi/pk/get_record";

    /// <summary>
    /// PK 复仇：随机获取仇人发布的记录，扣除复仇金币
    /// </summary>
    public const string PK_REVENGE = "/pi/pk/revenge";

    /// <summary>
    /// PK 查询周榜奖励
    /// </summary>
    public const string PK_WEEK_AWARD = "/pi/pk/get_week_award";

    /// <summary>
    /// PK 领取周榜奖励
    /// </summary>
    public const string PK_DRAW_WEEK_AWARD = "/pi/pk/draw_week_award";
}
