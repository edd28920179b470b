/*
 * Shows the rank board for past contests and lets the player step between them. Create takes
 * either a reply already fetched or none. Without one, Init requests the rank with competition id
 * 0, and that reply lists past contest ids in preCompetitionIds. InitAllCompetitionsId stores
 * those ids and requests the first one. A reply for a non-zero id goes to InitRankList, which
 * caches the contest info and rank rows and then refreshes the list, the player's own rank, the
 * arrows, the toggle button and the title. The infinite scroller calls SetRankItemInfo to fill
 * each row. Head pictures are matched back to rows through two dictionaries keyed by player id.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class MatchRankPanel : MonoBehaviour
{
    // 预制体路径
    const string PANEL_PATH = "Match/MatchRankPanel";

    /// <summary>
    /// When json is given but has no past contest ids, a tip is shown and null is returned, so
    /// callers must handle null. With null json the panel always opens and the check happens after
    /// the request.
    /// </summary>
    public static MatchRankPanel Create(JsonValue json = null)
    {
        // 判断是否有往届排行榜数据，如果没有就提示： ”没有往届排行榜“
        if (json != null)
        {
            var preCompetitionIds = json.Get("preCompetitionIds");
            if (preCompetitionIds.IsNull() || preCompetitionIds.GetLength() <= 0)
            {
                // 没有往届排行
                WeakTipController.Create("没有往届排行榜信息");
                return null;
            }
        }

        var go = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        var panel = go.GetComponent<MatchRankPanel>();
        // Must be assigned before Init, because Init branches on whether it is null.
        panel.rankJson_ = json;
        panel.Init();
        return panel;
    }

    #region 成员变量
    // 滚动内容 信息
    public UIInfiniteScroller rankInfinite;

    // 自己的排名信息
    public MatchRankInfoContr myInfoContr;

    // 标题名字
    public UILabel titleName;

    // 往届，左键
    public UIButton leftBtn;

    // 往届，右键
    public UIButton rightBtn;

    // 查看往届
    public UIButton matchedRankBtn;

    // 赛事排行 or 查看往届 
    public UILabel matchedRankLb;

    // 赛事规则、介绍
    public UIButton rulesBtn;

    // 赛事奖励领取  日期时间
    public GameObject awardObj;

    // 赛事奖励领取 文字
    public UILabel awardLb;

    // 赛事奖励领取 按钮
    public UIButton awardBtn;

    // 赛事奖励领取 按钮文字
    public UILabel awardBtnLb;

    // 排行榜页面 节点信息
    JsonValue rankJson_; 

    // 往届 之间切换 所用到的赛事ID
    List<int> allCompetitionsId_ = new List<int>();

    // 当前赛事信息
    JsonValue competitonInfo_;

    // 赛事用户排行榜单
    JsonValue competitionRank_;

    // 赛事名称 格式
    string titleFormat_ = "{0}成语争霸赛";

    // 通过此索引找到往届赛事id
    int curMatchIndex_ = 0;

    // 往届按钮是否激活
    bool bLFBtnActive_ = true;

    // 排行榜用户信息 集合
    Dictionary<string, MatchRankInfoContr> infoTotalMap_ = new Dictionary<string,MatchRankInfoContr>();

    // 排行榜用户头像 集合
    Dictionary<string, Texture2D> headMap_ = new Dictionary<string, Texture2D>();

    // 界面管理
    UIComponent component_;
    #endregion
    void Init()
    {
        component_ = GetComponent<UIComponent>();
        // Hooked before any request, so rows built after the data arrives are filled by
        // SetRankItemInfo.
        rankInfinite.onAddItemEventHandler = SetRankItemInfo;
        if (rankJson_ == null)
            RankDataFull(); // 获取排行榜数据，以及获取往届信息
        else
            InitAllCompetitionsId(); // 获取往届ID，请求排行榜数据
        SetBtns();
    }

    // 按键相关事件
    void SetBtns()
    {
        // 查看往届赛事按钮
        EventDelegate.Add(matchedRankBtn.onClick, OnMatchedRankBtn);
        // The press handler swaps the button sprite and the label colour while the button is held.
        UIEventListener.Get(matchedRankBtn.gameObject).onPress += SetOnPress;
        // 翻页与当前赛事排行榜按钮
        EventDelegate.Add(leftBtn.onClick, OnLeftBtnClick);
        EventDelegate.Add(rightBtn.onClick, OnRightBtnClick);
        // 赛事规则按钮
        EventDelegate.Add(rulesBtn.onClick, OnRulesBtn);
    }

    // 往届赛事排行
    void OnMatchedRankBtn()
    {
        TurnPage();
    }

    // 往届赛事排行-本届
    void OnMatchRankBtn()
    {
        // Index 0 holds the first id from preCompetitionIds, which is the board shown when the
        // panel opens.
        curMatchIndex_ = 0;
        TurnPage();
    }

    // 往届赛事按钮、本届赛事按钮 切换
    void SetMatchedRankBtn()
    {
        // The label and the click handler depend on whether the shown contest is the first id in
        // the list. Adding one handler and removing the other switches the button between stepping
        // through past boards and jumping back to index 0.
        if (competitonInfo_.Get("competitionId").GetInt() == allCompetitionsId_[0])
        {
            matchedRankLb.text = "查看往届";
            EventDelegate.Add(matchedRankBtn.onClick, OnMatchedRankBtn);
            EventDelegate.Remove(matchedRankBtn.onClick, OnMatchRankBtn);
        }
        else
        {
            matchedRankLb.text = "返回本届";
            EventDelegate.Add(matchedRankBtn.onClick, OnMatchRankBtn);
            EventDelegate.Remove(matchedRankBtn.onClick, OnMatchedRankBtn);
        }
    }

    // 按钮点击效果
    void SetOnPress(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            matchedRankBtn.normalSprite = "match_ranked_on";
            matchedRankLb.color = new Color32(185, 159, 129, 255);
        }
        else
        {
            matchedRankBtn.normalSprite = "match_ranked";
            matchedRankLb.color = new Color32(255, 255, 255, 255);
        }
    }

    // 设置往届左右按钮
    void SetLFBtn()
    {
        // With a single id both arrows are hidden. Nothing in this class sets bLFBtnActive_ back
        // to true.
        if (allCompetitionsId_.Count == 1)
            bLFBtnActive_ = false;
        leftBtn.gameObject.SetActive(bLFBtnActive_);
        rightBtn.gameObject.SetActive(bLFBtnActive_);
        if (bLFBtnActive_)
        {
            // 指针是第一个元素
            if (curMatchIndex_ <= 0)
            {
                leftBtn.isEnabled = true;
                rightBtn.isEnabled = false;
            }
            // 指针是最后一个元素
            else if (curMatchIndex_ >= allCompetitionsId_.Count - 1)
            {
                leftBtn.isEnabled = false;
                rightBtn.isEnabled = true;
            }
            else
            {
                leftBtn.isEnabled = true;
                rightBtn.isEnabled = true;
            }
        }
    }

    // 往届与本届之间切换
    void TurnPage()
    {
        // Requests the board for the id at the current index. The reply arrives asynchronously and
        // redraws through InitRankList.
        RankDataFull(allCompetitionsId_[curMatchIndex_]);
    }
    // 左
    void OnLeftBtnClick()
    {
        // The index is capped at the last id, so a click at the end requests the same board again.
        if (curMatchIndex_ < allCompetitionsId_.Count - 1)
            curMatchIndex_++;
        Debug.Log("LLLLLLLLLLLLLL  " + curMatchIndex_);
        TurnPage();
    }

    // 右
    void OnRightBtnClick()
    {
        if (curMatchIndex_ > 0)
            curMatchIndex_--;
        Debug.Log("RRRRRRRRRRRRRR  " + curMatchIndex_);
        TurnPage();
    }

    // req---请求排行榜，获取数据
    void RankDataFull(int competitionId = 0)
    {
        // Id 0 asks for the default reply that carries preCompetitionIds; any other id asks for
        // that contest's board. On failure the reply is only logged and the panel keeps showing
        // its previous data.
        Debug.Log("请求赛事排行榜ID: " + competitionId);
        var cmd = new SocketNetCommand("/pi/competition/get_competition_rank", (json) =>
        {
            Debug.Log("获取排行榜信息成功：" + MiniJson.JsonUtility.ToString(json));
            rankJson_ = json;
            // The id-0 reply leads to InitAllCompetitionsId, which issues a second request for the
            // first real id.
            if (competitionId == 0)
                InitAllCompetitionsId();
            else
                InitRankList();

        }, (json) =>
        {
            Debug.Log("获取排行榜信息失败：" + MiniJson.JsonUtility.ToString(json));

        });

        cmd.IsSendAgain = true;
        cmd.Add("competitionId", competitionId);
        SocketManager.GetInstance().Send(cmd);
    }


    // 初始化赛事排行榜 往届 所有信息
    void InitAllCompetitionsId()
    {
        if (rankJson_.IsNull() || rankJson_.GetLength() <= 0)
            return;
        var preCompetitionIds = rankJson_.Get("preCompetitionIds");
        if (preCompetitionIds.IsNull() || preCompetitionIds.GetLength() <= 0)
        {
            // 没有往届排行
            WeakTipController.Create("第一届成语大赛才刚刚开始哦");
            // With no past ids there is nothing to show, so a tip appears and End is called on the
            // panel's UIComponent.
            component_.End();
            return;
        }

        for (int i = 0; i < preCompetitionIds.GetLength(); i++)
        {
            allCompetitionsId_.Add(preCompetitionIds.Get(i).GetInt());
        }
        // 以往届排行第一个为起始点
        RankDataFull(allCompetitionsId_[0]);
    }

    // 初始化排行榜数据
    void InitRankList()
    {
        var preCompetition = rankJson_.Get("preCompetition");
        // Both branches store the same value; the check only decides whether an empty result is
        // logged.
        if (preCompetition != null && !preCompetition.IsNull() && preCompetition.GetLength() > 0)
        {
            competitonInfo_ = preCompetition;
        }
        else
        {
            Debug.Log("历届，排行数据为空！");
            competitonInfo_ = preCompetition;

        }
        // 赛事排行榜用户信息
        var competitionRankPrevs = rankJson_.Get("competitionRankPrevs");
        if (competitionRankPrevs != null && !competitionRankPrevs.IsNull() && competitionRankPrevs.GetLength() > 0)
        {
            competitionRank_ = competitionRankPrevs;
        }
        else
        {
            Debug.Log("此届，排行数据为空！");
            competitionRank_ = competitionRankPrevs;
        }

        SetRanklistItem();
    }

    #region 表格内容
    // 预制体自动加载都会加载此脚本
    void SetRankItemInfo(GameObject itemObj, int index)
    {
        // The index is the scroller's row index into the cached rank rows. A row with empty JSON
        // is left as it is.
        var json = competitionRank_.Get(index);
        if (json.IsNull() || json.GetLength() <= 0)
            return;
        var configData = new MatchRankDataConfig();
        configData.Init(json);

        var infoContr = itemObj.GetComponent<MatchRankInfoContr>();
        
         // 缓存信息
        infoTotalMap_[configData.GpId] = infoContr;

        infoContr.challengeVisible = false;

        infoContr.Ranking = "第" + configData.Rank + "名"; 
        infoContr.Name = configData.NickName;
        // The signature is cut to 22 with an ellipsis here, while the player's own signature is
        // cut to 36.
        infoContr.Signature = HTUtility.SubString(configData.Signature, 22, "…");

        if (configData.HeadUrl != string.Empty)
        {
            // A texture already cached for this id is applied straight away. Otherwise it is
            // downloaded under the key "pk_" + GpId, and SetRankUserHead strips that prefix to
            // recover the id.
            if (!FindSetRankUserHead(configData.GpId))
                PicDownloadTool.GetInstance().Add("pk_" + configData.GpId, configData.HeadUrl, SetRankUserHead, false);
        }
        else
        {
            // Without a URL, the head is a sprite taken from the chapter's config and the texture
            // background is hidden.
            var cfg = ExperienceTitleManager.Instance().GetConfigForId(configData.Chapter);
            infoContr.headBG.SetActive(false);
            infoContr.headSprite.gameObject.SetActive(true);
            infoContr.headSprite.spriteName = cfg.Head;
        }
    }

    // 赛事排行榜
    void SetRanklistItem()
    {
        rankInfinite.Clear();
        // Setting total tells the scroller how many rows to build; it then calls SetRankItemInfo
        // for each row.
        rankInfinite.total = competitionRank_.GetLength();
        rankInfinite.Reposition();
        // 个人排行信息
        SetMyLRankInfo();
        // 设置往届 左右
        SetLFBtn();
        // 赛事排名/查看往届按钮
        SetMatchedRankBtn();
        // 页面顶部标题信息 赛事名称
        SetTitleAndOther();
    }

    // 页面顶部标题信息 赛事名称
    void SetTitleAndOther()
    {
        // Example: a title of "春季" becomes "春季成语争霸赛".
        string title = string.Format(titleFormat_, competitonInfo_.Get("title").GetString());
        titleName.text = title;

    }

    // 更新个人 赛事排行榜信息
    void SetMyLRankInfo()
    {
        int ranking = rankJson_.Get("myRank").GetInt();
        // A myRank of 0 shows "无" and anything over 999 is capped. Example: 1500 gives "999+" and
        // 42 gives "42".
        if (ranking == 0)
            myInfoContr.Ranking = "无";
        else
        {
            if (ranking > 999)
                myInfoContr.Ranking =  "999+";
            else
                myInfoContr.Ranking = ranking.ToString();
        }

        myInfoContr.Name = PlayerInfo.GetInstance().Name;
        myInfoContr.Signature = HTUtility.SubString(PlayerInfo.GetInstance().Signature, 36, "…");

        // A loaded head picture is shown as a texture; otherwise the sprite for the player's
        // current chapter is used.
        if (PlayerInfo.GetInstance().HeadPic != null)
        {
            myInfoContr.HeadTexture = PlayerInfo.GetInstance().HeadPic;
            myInfoContr.headBG.SetActive(true);
            myInfoContr.headSprite.gameObject.SetActive(false);
        }
        else
        {
            int curChapterId = PlayerInfo.GetInstance().CurChapterId;
            var configData = ExperienceTitleManager.Instance().GetConfigForId(curChapterId);
            myInfoContr.HeadSprite = configData.Head;
        }

        // The award area reads isReceived and myAward from the same rank reply.
        SetReceivedBtn(rankJson_);
    }


    /// <summary>
    /// 赛事，普通排位奖励领取
    /// @param- 赛事单列
    /// </summary>
    public void SetReceivedBtn(JsonValue json)
    {
        // 获取领取状态
        int isReceived = json.Get("isReceived").GetInt();
        // The award text and button appear only when myAward is non-empty, and the text is cut to
        // 8 with an ellipsis.
        string myAward = json.Get("myAward").GetString();

        if (myAward != null && myAward != string.Empty)
        {
            myAward = HTUtility.SubString(myAward, 8, "…");
            awardLb.text = myAward;
            awardObj.SetActive(true);
            awardBtn.gameObject.SetActive(true);
        }
        else
        {
            awardObj.SetActive(false);
            awardBtn.gameObject.SetActive(false);
        }

        // The handler is removed first and re-added only in state 0, so a pending, claimed or
        // expired button does nothing on click. A value outside 0–3 keeps the previous look with
        // no handler.
        EventDelegate.Remove(awardBtn.onClick, OnReceivedBtn);
        switch (isReceived)
        {
            case 0:
                awardBtn.GetComponent<UISprite>().enabled = true;
                awardBtnLb.color = new Color32(255, 255, 255, 255);
                awardBtnLb.effectStyle = UILabel.Effect.Shadow;
                awardBtnLb.text = "领取";
                EventDelegate.Add(awardBtn.onClick, OnReceivedBtn);
                break;
            case 1:
                awardBtn.GetComponent<UISprite>().enabled = false;
                awardBtnLb.color = new Color32(212, 178, 127, 255);
                awardBtnLb.effectStyle = UILabel.Effect.None;
                awardBtnLb.text = "待发放";
                break;
            case 2:
                awardBtn.GetComponent<UISprite>().enabled = false;
                awardBtnLb.color = new Color32(212, 178, 127, 255);
                awardBtnLb.effectStyle = UILabel.Effect.None;
                awardBtnLb.text = "已领取";
                break;
            case 3:
                awardBtn.GetComponent<UISprite>().enabled = false;
                awardBtnLb.color = new Color32(212, 178, 127, 255);
                awardBtnLb.effectStyle = UILabel.Effect.None;
                awardBtnLb.text = "已过期";
                break;
        }
    }

    // 领取奖励
    void OnReceivedBtn()
    {
        // On success the coins are added locally and a tip and the gold panel are shown. The award
        // panel then gets SetReceivedBtn as a callback so it can redraw this button from its own
        // JSON. On failure respDesc is shown only when it is non-empty.
        SocketNetCommand cmd = new SocketNetCommand("/pi/competition/receive_competition_award", (json) =>
        {
            Debug.Log("获取领奖信息成功：" + MiniJson.JsonUtility.ToString(json));
            int coin = json.Get("coin").GetInt();
            PlayerInfo.GetInstance().AddCoin(coin, false);
            WeakTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_addCoin_format.ToString()), coin));
            ShowGoldPanel.Create();
            // 赛事奖励界面
            MatchAwardsPanel.Create(json, SetReceivedBtn);

        }, (json) =>
        {
            Debug.Log("获取领奖信息失败：" + MiniJson.JsonUtility.ToString(json));
            string respDesc = json.Get("respDesc").GetString();
            if (respDesc != null && respDesc != string.Empty)
            {
                WeakTipController.Create(respDesc);
            }
        });

        cmd.IsSendAgain = true;
        SocketManager.GetInstance().Send(cmd);
    }
    #endregion

    /// <summary>
    /// Returns true only when the id has a row, a cached texture exists, and the row's headTexture
    /// is not null; in that case the texture is applied. Any false result makes the caller start a
    /// download.
    /// </summary>
    bool FindSetRankUserHead(string key)
    {
        Texture2D texture;
        MatchRankInfoContr itemInfo = null;

        if (infoTotalMap_.ContainsKey(key))
        {
            itemInfo = infoTotalMap_[key];
        }
        else
        {
            return false;
        }

        if (headMap_.ContainsKey(key))
        {
            texture = headMap_[key];
        }
        else
            return false;


        if (itemInfo.headTexture == null)
        {
            return false;
        }

        itemInfo.HeadTexture = texture;
        itemInfo.headBG.SetActive(true);
        itemInfo.headSprite.gameObject.SetActive(false);
        return true;
    }

    void SetRankUserHead(string key, Texture2D texture)
    {
        // Example: key "pk_1234" gives gpId "1234".
        string gpId = key.Split('_')[1];

        if (infoTotalMap_.ContainsKey(gpId) && texture != null)
        {
            Debug.Log("SetPKRanklistTable" + key);
            var itemInfo = infoTotalMap_[gpId];
            if (itemInfo.headTexture == null)
                return;

            // The texture is cached only after its row has been found, so later rows for the same
            // id are filled by FindSetRankUserHead without downloading again.
            headMap_[gpId] = texture;

            Debug.Log("   " + key);
            itemInfo.HeadTexture = texture;
            itemInfo.headBG.SetActive(true);
            itemInfo.headSprite.gameObject.SetActive(false);
        }
    }

    // 编号，规则
    void OnRulesBtn()
    {
        // The rules panel receives the info of the contest currently shown, not necessarily the
        // first one.
        MatchRulesPanel.Create(competitonInfo_);
    }
    public void OnBtnGoBackClicked()
    {
        RootIDCtrler.GoBackPreviousRoot();
    }
}
