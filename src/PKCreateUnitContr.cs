/*
 * Renders one entry of the player's created-challenge list and handles the actions on it. SetInfo
 * copies a JSON row into the private fields and calls Init, which shows the avatar, name, mode
 * text and score, then SetBtns wires the buttons from isShow_ and isPk_. A button click sends a
 * socket command carrying ptId_. On success the reply's ptList goes to parentContr.SetUnits, which
 * destroys and rebuilds every entry, this one included. The answer path also stores the new PK
 * level, stars and crown count in PlayerInfo and refreshes the panel widgets held in the my*
 * fields.
 */
using UnityEngine;

public class PKCreateUnitContr : MonoBehaviour
{
    public PKPanel pkPanel;   //所属主面板
    public PKRecordViewContr recordContr;
    public PKCreateViewContr parentContr;
    public PKLevelWidget myPKLevelWidget;  //要修改的PK等级和称号
    public UpScheduleContr myUpSchedule;   //要修改的体力条
    public UILabel myCrownNum;  //要修改的皇冠数
    public UILabel myBellNum;  //要修改的铃铛数

    public UIGrid parentGrid;
    public UISprite headSpr;
    public UITexture headPic;
    public GameObject headBG;
    public UILabel nickname;
    public UILabel model;
    public UILabel time;
    public UILabel score;
    public UpScheduleContr upSchedule;
    public UIButton lBtn;
    public UIButton rBtn;
    public UISprite signet;   //印章标记

    //返回过来的信息
    private string ptId_;
    private int score_;
    private string gameType_;
    private long createAt_;
    private int isPk_;  //有人否签名为1，没人否为0
    private int isWin_; //挑战者胜利为1，失败为0
    private int isShow_;   //自己操作否（创建者）
    private int pkLevel_; //PK等级
    private int pkStar_; //PK星数
    private int pkStarSum_; //所有PK星数
    private string pkLevelName_; //PK等级称号

    public void SetInfo(MiniJson.JsonValue json)
    {
        // A null row leaves the unit with its prefab defaults and no click handlers, because Init
        // is only reached from here.
        if (json != null)
        {
            ptId_ = json.Get("ptId").GetString();
            score_ = json.Get("score").GetInt();
            gameType_ = json.Get("gameType").GetString();
            createAt_ = json.Get("createAt").GetLong();
            isPk_ = json.Get("isPk").GetInt();
            isWin_ = json.Get("isWin").GetInt();
            isShow_ = json.Get("isShow").GetInt();
            pkLevel_ = json.Get("PKLevel").GetInt();  //这个为没人PK时可变
            pkStar_ = json.Get("PKStar").GetInt();
            pkStarSum_ = json.Get("pkStarSum").GetInt(); //这个为没人PK时可变，其他时排行榜要用到
            pkLevelName_ = json.Get("PKLevelName").GetString(); //这个为没人PK时可变

            Init();
        }
    }

    private void Init()
    {
        //设置头像昵称型号成绩.....
        Texture2D tex = PlayerInfo.GetInstance().HeadPic;
        if (tex != null)
        {
            headPic.mainTexture = tex;
            headBG.SetActive(true);
            headSpr.gameObject.SetActive(false);
        }

        nickname.text = PlayerInfo.GetInstance().Name;
        model.text = PKCreateGameManager.Instance().GetModelText(gameType_);
        // Concatenating with string.Empty turns the int into text, e.g. score_ 1250 shows as
        // "1250".
        score.text = string.Empty + score_;

        SetBtns();
    }

    /// <summary>
    /// 和是否为自己创建的数据无关
    /// </summary>
    private void SetBtns()
    {
        // When isShow_ is 1, only the right button is shown and it is bound to YesAnswer. With
        // isPk_ 1 it becomes an enter button and the win/fail seal appears; otherwise its
        // background sprite is hidden and its label is restyled as plain waiting text, though the
        // click handler stays attached. Any other isShow_ value shows both buttons: upload on the
        // left, remove on the right.
        if (isShow_ == 1)
        {
            rBtn.gameObject.SetActive(true);
            // EventDelegate.Add appends, so SetInfo is expected once per unit; SetUnits always
            // builds fresh clones, which keeps it that way.
            EventDelegate.Add(rBtn.onClick, YesAnswer);
            SelectBtn selectRBtn = rBtn.GetComponent<SelectBtn>();

            if (isPk_ == 1)
            {
                selectRBtn.SetLabelText(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_button_enter.ToString()));
                // Only 1 counts as a win; 0 or any other value shows the fail seal.
                if (isWin_ == 1)
                {
                    signet.spriteName = "ui_win";  //胜利
                }
                else
                {
                    signet.spriteName = "ui_fail";  //挑战失败
                }
                signet.gameObject.SetActive(true);
            }
            else
            {
                rBtn.GetComponent<UISprite>().enabled = false;
                UILabel label = selectRBtn.label;
                label.effectStyle = UILabel.Effect.None;
                // Color32 channels are 0–255, and alpha 255 makes the text fully opaque.
                label.color = new Color32(201, 152, 78, 255);
                label.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_waiting.ToString());
            }
        }
        else
        {
            EventDelegate.Add(lBtn.onClick, UpLoadScore);
            EventDelegate.Add(rBtn.onClick, RemoveScore);
            SelectBtn selectLBtn = lBtn.GetComponent<SelectBtn>();
            SelectBtn selectRBtn = rBtn.GetComponent<SelectBtn>();
            selectLBtn.SetLabelText(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_upload.ToString()));
            selectRBtn.SetLabelText(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_remove.ToString()));

            lBtn.gameObject.SetActive(true);
            rBtn.gameObject.SetActive(true);
        }
    }

    //----------------------------------------------自己发出挑战答案----------------------------------------------
    private void YesAnswer()
    {
        // The reply to PK_ANSWER arrives in AnsSuccess or AnsFail.
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_ANSWER, AnsSuccess, AnsFail);
        command.Add("ptId", ptId_);
        SocketManager.GetInstance().Send(command);
    }

    private void AnsSuccess(MiniJson.JsonValue json)
    {
        Debug.Log("操作成功，刷新列表：" + MiniJson.JsonUtility.ToString(json));

        //更新等级称号和皇冠数
        int coin = json.Get("coinCreate").GetInt();
        MiniJson.JsonValue ptList = json.Get("ptList");

        // PlayerInfo is written before the widgets are refreshed, because SetPKInfo and the two
        // lines after it read their values back from PlayerInfo.
        PlayerInfo.GetInstance().PkLevel = json.Get("pkLevel").GetInt();
        PlayerInfo.GetInstance().PkLevelName = json.Get("pkLevelName").GetString();
        PlayerInfo.GetInstance().PkStar = json.Get("pkStar").GetInt();
        PlayerInfo.GetInstance().PkStarSum = json.Get("PkStarSum").GetInt();
        PlayerInfo.GetInstance().PkCrownNum = json.Get("crownNum").GetInt();

        // Called with no arguments, so it reads the level and title just stored.
        myPKLevelWidget.SetPKInfo();
        myUpSchedule.SetPhysicalInfo(PlayerInfo.GetInstance().PkStar, PlayerInfo.GetInstance().PkStarSum);
        myCrownNum.text = string.Empty + PlayerInfo.GetInstance().PkCrownNum;

        // SetUnits destroys this unit's GameObject along with the others, so this call must stay
        // last in the handler.
        parentContr.SetUnits(ptList);  //刷新列表
    }

    private void AnsFail(MiniJson.JsonValue json)
    {
        // Only logs; the list and PlayerInfo keep their previous state.
        Debug.Log("请确认网络状态！");
    }




    //----------------------------------------------自己发出挑战取消----------------------------------------------
    private void UpLoadScore()
    {
        // Upload and remove share ReqSuccess and ReqFail and differ only in the request URL.
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_UPLOAD, ReqSuccess, ReqFail);
        command.Add("ptId", ptId_);
        SocketManager.GetInstance().Send(command);
    }

    private void RemoveScore()
    {
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_REMOVE, ReqSuccess, ReqFail);
        command.Add("ptId", ptId_);
        SocketManager.GetInstance().Send(command);
    }

    private void ReqSuccess(MiniJson.JsonValue json)
    {
        Debug.Log("操作成功，刷新列表：" + MiniJson.JsonUtility.ToString(json));

        //切换数据
        int coin = json.Get("coinCreate").GetInt();
        MiniJson.JsonValue ptList = json.Get("ptList");
        // Unlike AnsSuccess, PlayerInfo and the level widgets are left unchanged; only the list is
        // rebuilt.
        parentContr.SetUnits(ptList);  //刷新列表
    }

    private void ReqFail(MiniJson.JsonValue json)
    {
        Debug.Log("请确认网络状态！");
    }
}
