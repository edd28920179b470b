/*
 * Drives one challenge-mode entry card for a single GameType. Init stores the type and locks or
 * labels the play button from story progress, then wires the play and ranking buttons. Pressing
 * play sends a cost-heart socket request. On success, StartGame plays the consume animation on the
 * last lit star and blocks clicks with a wall panel. It then waits a second, applies the server's
 * star count and time through physicalContr, and starts a hard-mode game. On failure, a refill
 * dialog or the shared failure handler takes over. The physicalContr calls back into
 * OpenColliderAble whenever stars are lit.
 */
using System.Xml.Schema;
using UnityEngine;
using System.Collections;
using MiniJson;

#region interface

#endregion

public class DekaronsOnceGroup : MonoBehaviour
{
    public UIComponent      preComponent;            // 关闭当前界面
    public UILabel          rankLabel;
    public UILabel          scoreLabel;
    public UIButton         playBtn;
    public UIButton         openRankingBtn;
    public DekaronPhysicalContr physicalContr;        // 精力星星
    public GameObject       infoObj;                // 正常信息界面（未解锁）
    public UILabel          lockLabel;              // 锁信息显示
    public GameObject       wallPanelObj;           // 防止点击
    
    /// <summary>
    /// GetPlayBtnText sets this to true only when it locks the mode, and while it is true
    /// OpenColliderAble leaves the play collider off.
    /// </summary>
    private bool unColliderAble_ = false;           // false为不可点击，true为解锁可点击
        
    private GameType gameType_;
    private bool failSend_;

    public bool UncolliderAble {get { return unColliderAble_; }}
    /// <summary>
    /// Init must run before SetPhysicalInfo or the play handlers, because they all read gameType_.
    /// </summary>
    public void Init(GameType gameType,  bool failSend)
    {
        gameType_ = gameType;       
        failSend_ = failSend;

        SetBtnLabelText();
        EventDelegate.Add(playBtn.onClick, CostHeartSend);
        EventDelegate.Add(openRankingBtn.onClick, ShowRankList);
    }

    public void SetInfoText(bool failSend)
    {
        failSend_ = failSend;
        if (failSend_) {
            // Both values of failSend produce the same text: the localized score caption followed
            // by the stored highest score for this game type.
            scoreLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_rank_score.ToString()) +
                              PlayerInfo.GetInstance().GetDekaronHighest(gameType_);
        } else {
            scoreLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_rank_score.ToString()) +
                              PlayerInfo.GetInstance().GetDekaronHighest(gameType_);
        }
    }

    public void OpenColliderAble()
    {
        // This is reached from DekaronPhysicalContr.SetStarts when the star count is above zero,
        // so a locked mode stays unclickable even with stars.
        if (! unColliderAble_){
            SelectBtn curSelect = playBtn.GetComponent<SelectBtn>();
            curSelect.SetColliderActive(true);
            curSelect.RefreshMe();
        }
    }

    public void SetPhysicalInfo()
    {
        // The energy entry is looked up by the enum's name string, and remainTime is passed on in
        // milliseconds.
        PowerInfo info = PowerDataManager.GetInstance().GetPhysicalInfoForKey(gameType_.ToString());
        physicalContr.SetPhysicalInfo(info.count, info.remainTime);
    }

    private void SetBtnLabelText()
    {
        SelectBtn select = playBtn.GetComponent<SelectBtn>();
        // A play button without a SelectBtn just keeps its label.
        if (select != null)
        {
            select.SetLabelText(GetPlayBtnText());              
        }
    }

    private void CostHeartSend()
    {
        // StartGame is the success callback and CostHeartSendFail is the failure callback, and the
        // request carries the game type name under "type".
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.DEKARON_COST_HEART, StartGame, CostHeartSendFail);
        command.Add("type", gameType_.ToString());
        SocketManager.GetInstance().Send(command);
    }

    private void StartGame(MiniJson.JsonValue json)
    {
        MiniJson.JsonValue redHeart = json.Get("redHeart");

        // These are the post-cost values from the server, and they are only applied after the
        // one-second delay in HalfMoment.
        int starCount = redHeart.Get("count").GetInt();
        int time = redHeart.Get("remainTime").GetInt();
                
        // The consume animation targets index StarNum-1, the rightmost lit star before the server
        // values are applied: StarNum 3 animates slot 2 and hides its sprite. StarNum must
        // therefore be between 1 and 5 to index the five-element arrays.
        UISpriteAnimation spriteAnim = physicalContr.spAniArr[physicalContr.StarNum-1];
        UISprite begone = physicalContr.startsArr[physicalContr.StarNum-1];
        spriteAnim.gameObject.SetActive(true);
        begone.enabled = false;
        // The wall panel blocks further clicks while the delay and animation run.
        wallPanelObj.SetActive(true);
        StartCoroutine(HalfMoment(starCount, time));        
    }

    IEnumerator HalfMoment(int count, int time)
    {
        // Waiting first lets the consume animation play over the old star row before
        // SetPhysicalInfo redraws it with the server count.
        yield return new WaitForSeconds(1f);  // 1秒后关闭面板，再开启游戏
        physicalContr.SetPhysicalInfo(count, time);

        // Challenge entries always launch in HARD mode for this card's game type.
        StoryConfig storyConfig = new StoryConfig(ModeType.HARD, gameType_);
        LevelManager.GetInstance().PlayGame(storyConfig);                
    }
    private void CostHeartSendFail(MiniJson.JsonValue json)
    {
        int sc = json.Get("sc").GetInt();
        string er = json.Get("er").GetString();
        int replenish = json.Get("redHeartPrice").GetInt();

        DialogBoxPanel dbp = null;
        // Only the no-heart code opens the refill dialog, showing the refill price from
        // "redHeartPrice" in the button text; every other code goes to NetSendFailManager.
        if (sc == NetSendFailManager.NO_HEART){
            dbp = DialogBoxPanel.Create("无可用生命数,是否补满?", replenish + "/0|", (() =>
            {                
            }), (() =>
            {
                // dbp is captured by the lambda and is assigned as soon as Create returns, which
                // is before any close click can run, so the null check only guards that window.
                if (dbp != null) { dbp.CloseBoxPanel(); }
            }));
        }
        else{
            NetSendFailManager.Instance().DisposeFailInfo(sc, null);
        }
    }

    private void ShowRankList()
    {
        // ShowPanel is passed as the callback that opens the ranking list, and FailSend as the
        // other callback.
        RankDataManager.Instance().DataIsFull(ShowPanel, FailSend); // 回调ShowPanel 至此界面结束
    }

    public  void ShowPanel()
    {
        RankListPanel ranklistPanel = RankListPanel.Create(gameType_);
        ranklistPanel.SetLeagueList();
    }

    private void FailSend() { }
    /// <summary>
    /// Progress is encoded as chapter * 100 + story id, so chapter 3, story 5 gives 305. That
    /// unlocks Quiz (305 is at least 209) but not Link (305 is below 409). A mode is locked only
    /// while progress is under its threshold and the player's story has not reached its end.
    /// Locking hides infoObj, shows the mode's lock tip, disables the play collider, sets
    /// unColliderAble_ and returns a null label.
    /// </summary>
    private string GetPlayBtnText() 
    {
        string result = null;
        int curmaxEpisode = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;          // 当前章节数
        int curmaxStoryId = LevelManager.GetInstance().GetHotStoryConfig().Id;                  // 当前关卡
        int curStory = curmaxEpisode*100 + curmaxStoryId;                                       // 当前进度                 
        
        // When IsEndStory reports true, no mode is locked regardless of curStory.
        bool unCompleteState = !LevelManager.GetInstance().GetPlayerStoryConfig().IsEndStory(); // 用于屏蔽非法测试
        // The score label is refreshed here as a side effect of building the button text during
        // Init.
        SetInfoText(failSend_);
        switch (gameType_)
        {
            case GameType.Quiz:
                result = LanguageManager.GetInstance().GetText(LanguageBasicKey.quiz_title_dekaron.ToString());
                if (curStory < 209 && unCompleteState) 
                { 
                    result = null;                    
                    infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_quiz_tip_btn.ToString());
                    lockLabel.gameObject.SetActive(true);
                    SelectBtn select = playBtn.GetComponent<SelectBtn>();
                    select.SetColliderActive(false);
                    unColliderAble_ = true;
                }
                break;
            case GameType.Link:
                result = LanguageManager.GetInstance().GetText(LanguageBasicKey.link_title_dekaron.ToString()); 
                if (curStory < 409 && unCompleteState) 
                { 
                    result = null;                    
                    infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_link_tip_btn.ToString());
                    lockLabel.gameObject.SetActive(true);
                    SelectBtn select = playBtn.GetComponent<SelectBtn>();
                    select.SetColliderActive(false);
                    unColliderAble_ = true;
                }
                break;
            case GameType.FlyBird: 
                result = LanguageManager.GetInstance().GetText(LanguageBasicKey.flybird_title_dekaron.ToString());
                if (curStory < 127 && unCompleteState) 
                { 
                    result = null;                    // * 这边是一个临时处理 ，结构过于混乱
                    infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_flybird_tip_btn.ToString());
                    lockLabel.gameObject.SetActive(true);
                    SelectBtn select = playBtn.GetComponent<SelectBtn>();
                    select.SetColliderActive(false);
                    unColliderAble_ = true;
                }
                break;
            case GameType.Mole: 
                result = LanguageManager.GetInstance().GetText(LanguageBasicKey.mole_title_dekaron.ToString()); 
                if (curStory < 109 && unCompleteState) 
                {
                    result = null;                    
                    infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_mole_tip_btn.ToString());
                    lockLabel.gameObject.SetActive(true);
                    SelectBtn select = playBtn.GetComponent<SelectBtn>();
                    select.SetColliderActive(false);
                    unColliderAble_ = true;
                }
                break;
            case GameType.Ballute: 
                result = LanguageManager.GetInstance().GetText(LanguageBasicKey.ballute_title_dekaron.ToString()); 
                if (curStory < 118 && unCompleteState) 
                {
                    result = null;                    
                    infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_ballute_tip_btn.ToString());
                    lockLabel.gameObject.SetActive(true);
                    SelectBtn select = playBtn.GetComponent<SelectBtn>();
                    select.SetColliderActive(false);
                    unColliderAble_ = true;
                }
                break;
            // Game types without a case get no label and are never locked.
            default:
                result = null;
                break;
        }
        return result;
    }
}
