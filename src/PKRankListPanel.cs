/*
 * Builds the PK leaderboard screen with an overall tab and a weekly tab, each an infinite scroller
 * whose rows are filled on demand. Create selects Total and calls Init, which hooks the row
 * fillers and asks RankDataManager for data. On success SetPKRanklistItem sizes both scrollers,
 * fills the player's own rows and shows the selected tab; on failure the screen backs out. Row
 * fillers record which UI item shows which GpId, so avatars that download later can find their
 * row. Downloaded avatars are cached by GpId in one map shared by both tabs, so either tab reuses
 * a texture the other fetched.
 */
using System.Collections.Generic;
using UnityEngine;

public class PKRankListPanel : MonoBehaviour
{
    private const string PANEL_PATH = "PK/PKRankListPanel";

    /// <summary>
    /// Selected tab; the avatar lookup and RefreshRankList branch on it.
    /// </summary>
    private PKRanklistType pkRanklistType_;//左侧排行榜类型标识
    /// <summary>
    /// Nothing in this class clears it, so the weekly scroller is repositioned every time the
    /// weekly tab is shown.
    /// </summary>
    private bool weekRepBool = true;//每周repos标识
    public UIInfiniteScroller totalInfinite;
    public UIInfiniteScroller weekInfinite;
    public PKRanklistInfoContr myInfoTotal;
    public PKRanklistInfoContr myInfoWeek;
    public TitleTextPair titleName;
    public TitleTextPair titleSecond;
    public UIButton leftBtn;
    public UIButton rightBtn;
    public UILabel refreshTipLb;

    /// <summary>
    /// Maps each GpId to the row item last filled for that player in each tab; the download
    /// callbacks look rows up here by GpId.
    /// </summary>
    private Dictionary<string, PKRanklistInfoContr> infoTotalMap_ = new Dictionary<string, PKRanklistInfoContr>();
    private Dictionary<string, PKRanklistInfoContr> infoWeekMap_ = new Dictionary<string, PKRanklistInfoContr>();
    /// <summary>
    /// Avatar textures by GpId, shared by both tabs.
    /// </summary>
    private Dictionary<string, Texture2D> headMap_ = new Dictionary<string, Texture2D>();

    public static PKRankListPanel Create()
    {
        GameObject ga = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        PKRankListPanel s = ga.GetComponent<PKRankListPanel>();
        // Set before Init, so the later call to OnLeftBtnClick sees Total already selected and
        // returns early; the first real refresh comes from the data callback instead.
        s.pkRanklistType_ = PKRanklistType.Total;
        s.Init();
        return s;
    }

    void Init()
    {
        titleName.Refresh();
        titleSecond.Refresh();
        totalInfinite.onAddItemEventHandler = SetTotalRankItemInfo;
        weekInfinite.onAddItemEventHandler = SetWeekRankItemInfo;
        // Results come back through callbacks; the scroller totals are set only in
        // SetPKRanklistItem, so rows appear after success.
        RankDataManager.Instance().DataIsFull(SetPKRanklistItem,FailSend);
        // Here it only swaps the arrow sprites, since the type is already Total.
        OnLeftBtnClick();
    }

    /// <summary>
    /// 周排行
    /// </summary>
    void SetWeekRankItemInfo(GameObject itemObj,int index)
    {
        // Reads the weekly list, whatever tab is selected; index comes from the scroller and must
        // lie within this list, because the indexer throws otherwise.
        List<RankDataConfig> allList = RankDataManager.Instance().GetRankListForKey(PKRanklistType.Week.ToString());

        RankDataConfig config = allList[index];
        // A null entry leaves the recycled item showing its previous content.
        if (config == null) return;

        PKRanklistInfoContr itemInfo = itemObj.GetComponent<PKRanklistInfoContr>();

        // Records which item shows this player, so SetWeekRankUserHead can find it when the avatar
        // arrives.
        infoWeekMap_[config.GpId] = itemInfo;
        // Chapter must hold an integer, because int.Parse throws otherwise; its title config
        // supplies the fallback head sprite.
        int chapterId = int.Parse(config.Chapter);
        ExperienceTitleConfig titleConfig = ExperienceTitleManager.Instance().GetConfigForId(chapterId);

        itemInfo.Ranking = config.Rank.ToString();
        itemInfo.Name = config.NickName;
        // The weekly row shows RankBy as its score, where the total row uses PKWinCount.
        itemInfo.WinTotal = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_week_grade.ToString()), config.RankBy);
        itemInfo.WinRate = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_week_winrate.ToString()), config.RankByVice);
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~" + config.HeadUrl);
        // With a URL, a cached texture is applied at once; only if that fails is a download
        // queued, keyed "pk_" plus GpId, e.g. "pk_1024", which SetRankUserHead splits back to
        // "1024".
        if (config.HeadUrl != string.Empty)
        {
            if (!FindSetRankUserHead(config.GpId))
            {
                PicDownloadTool.GetInstance().Add("pk_" + config.GpId, config.HeadUrl, SetWeekRankUserHead);
            }
        }
        else
        {
            // With no URL, the avatar frame is hidden and the chapter's title head sprite is shown
            // instead.
            itemInfo.headBG.SetActive(false);
            itemInfo.headSprite.gameObject.SetActive(true);
            itemInfo.HeadSprite = titleConfig.Head;
        }
    }

    /// <summary>
    /// 总排行
    /// </summary>
    void SetTotalRankItemInfo(GameObject itemObj, int index)
    {
        List<RankDataConfig> allList = RankDataManager.Instance().GetRankListForKey(PKRanklistType.Total.ToString());

        RankDataConfig config = allList[index];
        if (config == null) return;

        PKRanklistInfoContr itemInfo = itemObj.GetComponent<PKRanklistInfoContr>();

        // Same bookkeeping as the weekly filler, but into the total map, so SetTotalRankUserHead
        // finds this item.
        infoTotalMap_[config.GpId] = itemInfo;
        int chapterId = int.Parse(config.Chapter);
        ExperienceTitleConfig titleConfig = ExperienceTitleManager.Instance().GetConfigForId(chapterId);

        itemInfo.Ranking = config.Rank.ToString();
        itemInfo.Name = config.NickName;
        // Total rows also show PK level, level name and prestige, which weekly rows leave out.
        itemInfo.SetPKInfo(config.PKLevel, config.PKLevelName);
        itemInfo.Prestige = config.RankBy;
        itemInfo.WinTotal = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_total_grade.ToString()), config.PKWinCount);
        itemInfo.WinRate = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_total_winrate.ToString()), config.RankByVice);
        if (config.HeadUrl != string.Empty)
        {
            if (!FindSetRankUserHead(config.GpId))
            {
                PicDownloadTool.GetInstance().Add("pk_" + config.GpId, config.HeadUrl, SetTotalRankUserHead);
            }
        }
        else
        {
            itemInfo.headBG.SetActive(false);
            itemInfo.headSprite.gameObject.SetActive(true);
            itemInfo.HeadSprite = titleConfig.Head;
        }
    }

    /// <summary>
    /// Success callback of DataIsFull. It sizes both scrollers from their own lists whatever tab is
    /// selected, so switching tabs later needs no new request.
    /// </summary>
    void SetPKRanklistItem()
    {
        List<RankDataConfig> list = RankDataManager.Instance().GetRankListForKey(PKRanklistType.Total.ToString());
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~" + list.Count);
        totalInfinite.total = list.Count;

        list = RankDataManager.Instance().GetRankListForKey(PKRanklistType.Week.ToString());
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~" + list.Count);
        weekInfinite.total = list.Count;

        // rankTime fills the placeholder of the refresh tip text.
        int rankTime = RankDataManager.Instance().RefershDeltaTime();
        refreshTipLb.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_rank_rankUpdataTip.ToString()), rankTime);

        // Only the total scroller is repositioned here; the weekly one is repositioned when its
        // tab is shown.
        totalInfinite.Reposition();

        SetMyLRankInfo(PKRanklistType.Total);
        SetMyLRankInfo(PKRanklistType.Week);

        // Applies visibility for whichever tab is selected now.
        RefreshRankList();
    }

    /// <summary>
    /// Shows one tab's scroller and own-rank row and hides the other pair; the title is refreshed
    /// with 0 for Total and 1 for Week.
    /// </summary>
    void RefreshRankList()
    {
        if (pkRanklistType_ == PKRanklistType.Total)
        {
            totalInfinite.gameObject.SetActive(true);
            myInfoTotal.gameObject.SetActive(true);
            weekInfinite.gameObject.SetActive(false);
            myInfoWeek.gameObject.SetActive(false);

            titleName.Refresh(0);
        }
        else if (pkRanklistType_ == PKRanklistType.Week)
        {
            totalInfinite.gameObject.SetActive(false);
            myInfoTotal.gameObject.SetActive(false);
            weekInfinite.gameObject.SetActive(true);
            myInfoWeek.gameObject.SetActive(true);

            titleName.Refresh(1);

            if (weekRepBool)
            {
                weekInfinite.Reposition();
            }
        }
        else
        {
            // Any new PKRanklistType value lands here until it gets its own branch.
            Debug.LogError("Add PKRankListPanel.cs pkRanklistType_");
        }
        titleSecond.Refresh();
    }

    /// <summary>
    /// Fills the pinned row for the player's own rank in the given tab; it returns without changes
    /// when there is no own rank for that tab.
    /// </summary>
    void SetMyLRankInfo(PKRanklistType type)
    {
        RankDataConfig config = RankDataManager.Instance().GetPlayerRankForKey(type.ToString());
        if (config == null) return;

        PKRanklistInfoContr itemInfo = type == PKRanklistType.Total ? myInfoTotal : myInfoWeek;

        int rankNum = config.Rank;
        // Ranks above 99999 are capped in the text, e.g. 123456 shows "99999+" while 99999 shows
        // as is.
        if (rankNum > 99999)
        {
            itemInfo.Ranking = "99999+";
        }
        else
        {
            itemInfo.Ranking = config.Rank.ToString();
        }
        itemInfo.Name = config.NickName;
        if (type == PKRanklistType.Total)
        {
            // The own total row passes -1 and null instead of the config's PK level and level
            // name.
            itemInfo.SetPKInfo(-1, null);
            itemInfo.Prestige = config.RankBy;
            itemInfo.WinTotal = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_total_grade.ToString()), config.PKWinCount);
            itemInfo.WinRate = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_total_winrate.ToString()), config.RankByVice);
        }
        else if (type == PKRanklistType.Week)
        {
            itemInfo.WinTotal = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_week_grade.ToString()), config.RankBy);
            itemInfo.WinRate = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_week_winrate.ToString()), config.RankByVice);
        }
        else
        {
            Debug.LogError("please add other pkRanklistType processing method");
        }

        // Prefers the player's own downloaded picture, otherwise the title head of the player's
        // current chapter.
        if (PlayerInfo.GetInstance().HeadPic != null)
        {
            itemInfo.HeadTexture = PlayerInfo.GetInstance().HeadPic;
            itemInfo.headBG.active = true;
            itemInfo.headSprite.gameObject.active = false;
        }
        else
        {
            int chapterId = PlayerInfo.GetInstance().CurChapterId;
            ExperienceTitleConfig titleConfig = ExperienceTitleManager.Instance().GetConfigForId(chapterId);
            itemInfo.HeadSprite = titleConfig.Head;
        }
    }

    /// <summary>
    /// Sprites are swapped on every click, but the list is refreshed only when the tab actually
    /// changes.
    /// </summary>
    public void OnLeftBtnClick()
    {
        leftBtn.normalSprite = "left_next1";
        rightBtn.normalSprite = "left_next2";

        if (pkRanklistType_ == PKRanklistType.Total) return;
        pkRanklistType_ = PKRanklistType.Total;
        RefreshRankList();
    }

    public void OnRightBtnClick()
    {
        rightBtn.normalSprite = "left_next1";
        leftBtn.normalSprite = "left_next2";

        if (pkRanklistType_ == PKRanklistType.Week) return;
        pkRanklistType_ = PKRanklistType.Week;
        RefreshRankList();
    }

    /// <summary>
    /// Returns true only when the current tab has an item for this GpId, a texture is cached for it
    /// and the item's headTexture is set; the texture is then applied at once. Any false result
    /// makes the caller queue a download.
    /// </summary>
    private bool FindSetRankUserHead(string key)
    {
        Texture2D texture;
        PKRanklistInfoContr itemInfo = null;

        if (pkRanklistType_ == PKRanklistType.Total)
        {
            if (infoTotalMap_.ContainsKey(key))
            {
                itemInfo = infoTotalMap_[key];
            }
            else
            {
                return false;
            }
        }
        else if (pkRanklistType_ == PKRanklistType.Week)
        {
            if (infoWeekMap_.ContainsKey(key))
            {
                itemInfo = infoWeekMap_[key];
            }
            else
            {
                return false;
            }
        }

        if (headMap_.ContainsKey(key))
        {
            texture = headMap_[key];
        }
        else
        {
            return false;
        }

        if (itemInfo.headTexture == null) return false;
        itemInfo.HeadTexture = texture;
        itemInfo.headBG.active = true;
        itemInfo.headSprite.gameObject.active = false;
        return true;
    }

    /// <summary>
    /// 设置总排行榜用户头像
    /// </summary>
    public void SetTotalRankUserHead(string key, Texture2D texture)
    {
        SetRankUserHead(key, texture, infoTotalMap_);
    }

    /// <summary>
    /// 设置周排行榜用户头像
    /// </summary>
    public void SetWeekRankUserHead(string key, Texture2D texture)
    {
        SetRankUserHead(key, texture, infoWeekMap_);
    }

    /// <summary>
    /// Shared callback body. The key is "pk_" plus GpId, and element 1 of the split is used as the
    /// GpId. Nothing happens when the texture is null or no item in the given map shows that
    /// player.
    /// </summary>
    private void SetRankUserHead(string key, Texture2D texture, Dictionary<string, PKRanklistInfoContr> infoMap)
    {
        string gpidStr = key.Split('_')[1];

        if (infoMap.ContainsKey(gpidStr) && texture != null)
        {
            Debug.Log("SetPKRanklistTable" + key);
            PKRanklistInfoContr itemInfo = infoMap[gpidStr];
            if (itemInfo.headTexture == null) return;
            // The texture is cached only after the item checks pass, so FindSetRankUserHead can
            // reuse it for later rows of the same player.
            headMap_[gpidStr] = texture;
            Debug.Log("   " + key);
            itemInfo.HeadTexture = texture;
            itemInfo.headBG.active = true;
            itemInfo.headSprite.gameObject.active = false;
        }
    }

    /// <summary>
    /// Failure callback of the data request; it leaves the screen the same way the back button
    /// does.
    /// </summary>
    void FailSend()
    {
        RootIDCtrler.GoBackPreviousRoot();
    }

    public void OnBtnGoBackClicked()
    {
        RootIDCtrler.GoBackPreviousRoot();
    }
}
