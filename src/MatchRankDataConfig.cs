/*
 * Holds one leaderboard entry filled by Init from a JSON record. The properties only read, so the
 * values change only through another Init call.
 */
using MiniJson;
using UnityEngine;

/// <summary>
/// 获取赛事榜单中某个人的信息
/// </summary>
public class MatchRankDataConfig{
	private string gpId_;
	private int rank_;
	private string headUrl_;
	private string nickName_;
	private string signature_;
	private int score_;
    private int chapter_;

	public string GpId{
		get{
			return gpId_;
		}
	}
	
	public int Rank{
		get{
			return rank_;
		}
	}
	
	public string HeadUrl{
		get{
			return headUrl_;
		}
	}
	
	public string NickName{
		get{
			return nickName_;
		}
	}
	
	public string Signature{
		get{
			return signature_;
		}
	}
	
	public int Score{
		get{
			return score_;
		}
	}

    public int Chapter
    {
        get
        {
            return chapter_;
        }
    }
	
	/// <summary>
	/// Must run before any property is read; until then the strings are null and the numbers are 0.
	/// The record's userId becomes GpId.
	/// </summary>
	public void Init(JsonValue json){
		gpId_ = json.Get("userId").GetString();
		rank_ = json.Get("rank").GetInt();
		score_ = json.Get("score").GetInt();
		headUrl_ = json.Get("headImg").GetString();
		nickName_ = json.Get("nickName").GetString();
		signature_ = json.Get("signature").GetString();
        chapter_ = json.Get("chapter").GetInt();
	}
}
