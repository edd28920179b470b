/*
 * Holds one player's ranking entry as read-only properties, filled once by Init from a JSON object
 * that RankDataManager passes both for the player's own ranks and for leaderboard rows.
 */
using MiniJson;

/// <summary>
/// 个人排行信息
/// </summary>
public class RankDataConfig
{
    private string gpId_;
    public string GpId
    {
        get { return gpId_; }
    }

    private string nickName_;
    public string NickName
    {
        get { return nickName_; }
    }

    /// <summary>
    /// RankDataManager files the player's own rank under this value.
    /// </summary>
    private string rankType_;
    public string RankType
    {
        get { return rankType_; }
    }

    private string rankBy_;
    public string RankBy
    {
        get { return rankBy_; }
    }

    private int rank_;
    public int Rank
    {
        get { return rank_; }
    }

    private string headUrl_;
    public string HeadUrl
    {
        get { return headUrl_; }
    }

    private string chapter_;
    public string Chapter
    {
        get { return chapter_; }
    }


    private string pkLevelName_;
    public string PKLevelName
    {
        get { return pkLevelName_; }
    }

    private int pkLevel_;
    public int PKLevel
    {
        get { return pkLevel_; }
    }

    private int pkWinCount_;
    public int PKWinCount
    {
        get { return pkWinCount_; }
    }

    private string rankByVice_;
    public string RankByVice
    {
        get { return rankByVice_; }
    }

    /// <summary>
    /// Reads each field by its JSON key, so every listed key is expected to be present. Rank,
    /// PKWinCount and PKLevel are read as integers and all others as strings; Chapter therefore
    /// stays text, and RankListPanel parses it with int.Parse.
    /// </summary>
    public void Init(JsonValue json)
    {
        gpId_ = json.Get("gpId").GetString();
        nickName_ = json.Get("nickName").GetString();
        rankType_ = json.Get("rankType").GetString();
        rankBy_ = json.Get("rankBy").GetString();
        rank_ = json.Get("rank").GetInt();
        headUrl_ = json.Get("headUrl").GetString();
        chapter_ = json.Get("chapter").GetString();
        pkLevelName_ = json.Get("pkLevelName").GetString();
        rankByVice_ = json.Get("rankByVice").GetString();
        pkWinCount_ = json.Get("pkWinCount").GetInt();
        pkLevel_ = json.Get("pkLevel").GetInt();
    }


}
