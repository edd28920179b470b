/*
 * Plain data holder for one opponent's account id, nickname, score, rank and title chapter, passed
 * to MatchCreateGameManager when a game starts.
 */
using UnityEngine;

//赛事对战信息
public class MatchOpponentInfo {

    //积分
    public int score;
    //排名
    public int rank;
    //账号ID
    public string gpId;
    //昵称
    public string nickName;
    //称号
    public int chapter;

    public MatchOpponentInfo(string gpId, string nickName, int score, int rank, int chapter) {
        this.gpId = gpId;
        this.nickName = nickName;
        this.score = score;
        this.rank = rank;
        this.chapter = chapter;
    }
}
