/*
 * Shows one match in the PK history. SetInfo copies a JSON record and the revenge price into
 * fields, then Init draws both heads, scores, levels, game mode, elapsed time and the attack or
 * defence result. The revenge button appears only for a lost defence. When revenge data arrives,
 * FindAvengeInfoSuccess stores the opponent's posted match and PlayPK turns its game type into an
 * index. ShowRandomType then rolls a RanLookPanel to that index before creating the game against
 * an OpponentInfo built from the stored fields and the downloaded opponent head.
 */
using MiniJson;
using System;
using UnityEngine;

public class PKRecordUnitContr : MonoBehaviour
{
    private int logId_;                 //日志ID
    private string gpId_;               //玩家的GPID
    private int score_;                 //玩家得分
    private int pkLevel_;               //玩家PK等级
    private int pkStarNum_;             //玩家PK星星数
    private int pkStarSum_;
    private string pkLevelName_;        //玩家PK等级名
    private string beGpId_;             //对手的GPID
    private int beScore_;               //对手得分
    private int bePKLevel_;             //对手PK等级
    private int bePKStarNum_;           //对手PK星星数
    private int bePKStarSum_;           //对手PK星星数总数
    private string bePKLevelName_;      //对手PK等级名
    private string headUrl_;            //对手头像url
    private string gameType_;           //PK游戏类型
    private Int64 finishAt_;            //PK完成时间的时间戳
    private int isRevenge_;             //本场是否为复仇战
    /// <summary>
    /// Compared with 1: 1 draws the win stamp for the player's side, and any other value draws the
    /// fail stamp.
    /// </summary>
    private int isWin_;                 //对方是否胜利
    private int gainCoin_;              //玩家获得的游戏币数量
    private int gainAndLoseStar_;       //玩家获得/损失的PK积分
    /// <summary>
    /// Only 0 and 1 draw a result; any other value leaves the result widgets as the prefab has
    /// them.
    /// </summary>
    private int location_;              //玩家位于这场PK中的位置，0为进攻方，1为防御方
    private string beNickName_;
    
    public UISprite   lheadSpr;
    public UITexture  lheadPic;
    public GameObject lheadBG;
    public UILabel    lScore;

    public PKLevelWidget lLevelWidget;

    public UISprite   rheadSpr;
    public UITexture  rheadPic;
    public GameObject rheadBG;
    public UILabel    rNickname;

    public PKLevelWidget   rLevelWidget;
    public UILabel    rScore;

    public UILabel    activePK;
    public UILabel    model;
    public UILabel    time;

    public GameObject     coinObj;
    public UILabel        addCoinNum;

    public GameObject     starObj;
    public UILabel        addStarNum;

    public UIButton   revengeBtn;
    public GameObject revenge;
    public UILabel    revengeBtnLabel;

    public BJLabel revengeBuyCoin;
    public UILabel revenged;

    public UISprite   signet;

    #region 复仇战所需的信息
    /// <summary>
    /// The array order fixes each game type's index; PlayPK passes that index to RanLookPanel,
    /// whose targetArr also holds three entries.
    /// </summary>
    private string[] pkTypeArr_ = new string[] { "FlyBird", "Mole", "Ballute" };
    /// <summary>
    /// Index into pkTypeArr_ of the revenge game type; it keeps its last value, 0 at first, when
    /// the type is not found.
    /// </summary>
    private int index_;
    private string AgPtId_;             //复仇战对手的PT单号
    private string AgGpId_;             //复仇战对手的GPID
    private int AgScore_;               //复仇战对手的得分
    private string AgGameType_;         //复仇战PK游戏类型
    private Int64 AgCreateAt_;          //复仇战PK的创建时间时间戳
    private int AgPkLevel_;             //复仇战对手的PK等级
    private int AgPkStar_;              //复仇战对手的PK星星数
    private int AgPkStarSum_;           //复仇战对手的PK星星总数
    #endregion

    /// <summary>
    /// A value above zero puts the price label on the revenge button; zero or less shows the free
    /// label.
    /// </summary>
    private int revengeCoin_;//复仇需要花费金币数
    /// <summary>
    /// Opponent head kept after download so the revenge game can show it; it stays null until a
    /// download succeeds.
    /// </summary>
    private Texture2D optHeadPic_;

    //初始化内容
    public void SetInfo(JsonValue json,int revengeCoin)
    {
        // A null record leaves the unit untouched, and Init is not run.
        if (json != null)
        {
            revengeCoin_ = revengeCoin;

            logId_          = json.Get("logId").GetInt();
            gpId_           = json.Get("gpId").GetString();
            score_          = json.Get("score").GetInt();
            pkLevel_        = json.Get("PKLevel").GetInt();
            pkStarNum_      = json.Get("PKStarNum").GetInt();
            pkStarSum_      = json.Get("pkStarSum").GetInt();
            pkLevelName_    = json.Get("PKLevelName").GetString();
            beGpId_         = json.Get("beGpId").GetString();
            beScore_        = json.Get("beScore").GetInt();
            bePKLevel_      = json.Get("bePKLevel").GetInt();
            bePKStarNum_    = json.Get("bePKStarNum").GetInt();
            bePKStarSum_    = json.Get("bePkStarSum").GetInt();
            bePKLevelName_  = json.Get("bePKLevelName").GetString();
            headUrl_        = json.Get("headUrl").GetString();
            gameType_       = json.Get("gameType").GetString();
            // Unix timestamp; Init passes it as a string to UnixTimeToDeltaTime for the
            // elapsed-time text.
            finishAt_       = json.Get("finishAt").GetLong();
            isRevenge_      = json.Get("isRevenge").GetInt();
            isWin_          = json.Get("isWin").GetInt();
            gainCoin_       = json.Get("gainCoin").GetInt();
            gainAndLoseStar_ = json.Get("gainAndLoseStar").GetInt();
            location_       = json.Get("location").GetInt();
            beNickName_     = json.Get("nickName").GetString();

            // Must follow the parsing, since Init reads every field set above.
            Init();
        }
    }

    private void Init()
    {
        SetHead();

        rNickname.text = beNickName_;

        lLevelWidget.SetPKInfo(pkLevel_, pkLevelName_);
        rLevelWidget.SetPKInfo(bePKLevel_, bePKLevelName_);
        model.text     = PKCreateGameManager.Instance().GetModelText(gameType_);
        lScore.text    = "" + score_;
        rScore.text     = "" + beScore_;
        time.text      = UnixTimeToDeltaTime.Instance().GetDeltaStr(finishAt_.ToString());
       
        SetLocationAndWin();

        EventDelegate.Add(revengeBtn.onClick, FindAvengeInfo);
    }

    /// <summary>
    /// The own head is applied only when the player's picture exists; otherwise the prefab sprite
    /// stays. The opponent head is downloaded with key "pk_" plus beGpId_ when headUrl_ is not
    /// empty, and is applied later in SetOpponentHead.
    /// </summary>
    private void SetHead()
    {
        Texture2D texture = PlayerInfo.GetInstance().HeadPic;
        if (texture != null)
        {
            lheadPic.mainTexture = texture;
            lheadBG.SetActive(true);
            lheadSpr.gameObject.SetActive(false);
        }
        if (headUrl_ != string.Empty)
        {
            PicDownloadTool.GetInstance().Add("pk_" + beGpId_, headUrl_, SetOpponentHead);
        }
    }

    private void SetOpponentHead(string key, Texture2D texture)
    {
        // A null texture leaves both the prefab sprite and optHeadPic_ unchanged.
        if (texture != null)
        {
            optHeadPic_ = texture;

            rheadPic.mainTexture = optHeadPic_;
            rheadBG.SetActive(true);
            rheadSpr.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Chooses the result display from location_ and isWin_. Stars get a sign from the outcome,
    /// e.g. gainAndLoseStar_ 3 shows "+3" on a win and "-3" on a loss; coins always get "+".
    /// </summary>
    private void SetLocationAndWin()
    {
        if (location_ == 0)//进攻方
        {
            activePK.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_attack.ToString());
            addCoinNum.text = "+" + this.gainCoin_;
            if (isWin_ == 1)//进攻方胜利
            {
                addStarNum.text = "+" + this.gainAndLoseStar_;
                signet.spriteName = "ui_win";
                revengeBtn.gameObject.SetActive(false);
            }
            else//进攻方失败
            {
                addStarNum.text = "-" + this.gainAndLoseStar_;
                signet.spriteName = "ui_fail";
                revengeBtn.gameObject.SetActive(false);
            }
        }
        else if (location_ == 1)//防御方
        {
            // Cyan is set only for defence; the attack label keeps the prefab colour.
            Color color = new Color(0, 255.0f/255, 255.0f/255);
            this.activePK.color = color;
            activePK.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_defence.ToString());
            addCoinNum.text = "+" + gainCoin_;
            if (isWin_ == 1)//防御方胜利
            {
                addStarNum.text = "+" + gainAndLoseStar_;
                signet.spriteName = "ui_win";
                revengeBtn.gameObject.SetActive(false);
            }
            else//防御方失败
            {
                addStarNum.text = "-" + gainAndLoseStar_;
                signet.spriteName = "ui_fail";
                // A lost defence hides the coin and star rows through their parent objects and
                // offers revenge in their place.
                addCoinNum.transform.parent.gameObject.SetActive(false);
                addStarNum.transform.parent.gameObject.SetActive(false);
                revengeBtn.gameObject.SetActive(true);
                // A match that was already a revenge shows the revenged text and hides the
                // button's sprite instead of showing the revenge offer.
                if (isRevenge_ == 1)//本场为复仇战
                {
                    revenged.effectStyle = UILabel.Effect.None;
                    revenged.fontSize = 23;
                    revenged.color = new Color32(201, 152, 78, 255);
                    revenged.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_revenged.ToString());
                    revengeBtn.GetComponent<UISprite>().enabled = false;
                    revenged.gameObject.SetActive(true);
                }
                else//非复仇战
                {
                    revengeBtnLabel.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_revenge.ToString());
                    if (this.revengeCoin_ > 0)
                    {
                        revengeBuyCoin.content = "/0|25";
                    }
                    else
                    {
                        revengeBuyCoin.content = "免费";
                    }
                    this.revengeBtn.isEnabled = true;
                    revenge.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 发起复仇请求
    /// </summary>
    private void FindAvengeInfo()
    {
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_REVENGE, (JsonValue json) =>
        {
            PlayerInfo.GetInstance().DecCoin(revengeCoin_);
            FindAvengeInfoSuccess(json);
        }, FindAvengeInfoFail);
        command.Add("logId", logId_);
        command.Add("beGpId", beGpId_);
        SocketManager.GetInstance().Send(command);
    }

    /// <summary>
    /// 请求复仇信息成功回调
    /// </summary>
    /// <param name="json">The json.</param>
    private void FindAvengeInfoSuccess(JsonValue json)
    {
        // The reply holds the opponent's posted match under "pt"; its fields are stored for PlayPK
        // and ShowRandomType.
        Debug.Log("随机获取仇人发布的PK信息：" + MiniJson.JsonUtility.ToString(json));

        JsonValue pt = json.Get("pt");
        AgPtId_ = pt.Get("ptId").GetString();
        AgGpId_ = pt.Get("gpId").GetString();
        AgScore_ = pt.Get("score").GetInt();
        AgGameType_ = pt.Get("gameType").GetString();
        AgCreateAt_ = pt.Get("createAt").GetLong();
        AgPkLevel_ = pt.Get("pkLevel").GetInt();
        AgPkStar_ = pt.Get("pkStar").GetInt();
        AgPkStarSum_ = pt.Get("pkStarSum").GetInt();

        PlayPK();
    }

    /// <summary>
    /// 发起复仇被请求失败回调
    /// </summary>
    /// <param name="json">json.</param>
    private void FindAvengeInfoFail(JsonValue json)
    {
        // The status code under "sc" is handed to NetSendFailManager for handling.
        int code = json.Get("sc").GetInt();
        NetSendFailManager.Instance().DisposeFailInfo(code);
    }

    /// <summary>
    /// 开始复仇之前所作工作
    /// </summary>
    private void PlayPK()
    {
        // Linear search for the stored game type, e.g. "Mole" gives index 1.
        for (int i = 0; i < pkTypeArr_.Length; i++)
        {
            string pkType = pkTypeArr_[i];
            if (pkType == AgGameType_)
            {
                index_ = i;
                break;
            }
        }

        ShowRandomType();
    }

    private void ShowRandomType()
    {
        // The roll panel calls back only after it stops on index_ and holds there; only then is
        // the game created.
        RanLookPanel ranLook = RanLookPanel.Create();
        ranLook.ScrollAtTarget(index_, () =>
        {
            // Closes the roll panel before the game starts.
            ranLook.GetComponent<UIComponent>().End();
            // Mixes the revenge reply (ptId, score, gpId, level, stars) with this record's
            // nickname, its level name and the downloaded head, which may be null.
            OpponentInfo opponentInfo = new OpponentInfo(AgPtId_, AgScore_, AgGpId_, beNickName_, AgPkLevel_, AgPkStar_, AgPkStarSum_, bePKLevelName_, this.optHeadPic_);
            PKCreateGameManager.Instance().CreateGame(AgGameType_, opponentInfo);
            PKPanel.ACTIVE_TAB_NUM = 3;
        });
    }
}
