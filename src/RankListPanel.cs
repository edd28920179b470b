/*
 * Builds a leaderboard panel for one game type from RankDataManager's cached data. Create loads
 * the panel prefab, attaches a UIComponent with open and close clips, and wires the share and
 * close buttons. MainCreate loads the same prefab but hides close, share and background. Both set
 * the title, icon and refresh-countdown text. SetLeagueList then clones one row per leaderboard
 * entry, requests head images by URL and fills the player's own row; downloaded heads come back
 * through SetRankUserHead.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankListPanel : MonoBehaviour
{
    private const string OPEN_CLIP_PATH = "Widgets/Animation/UIOpen_Center";
    private const string CLOSE_CLIP_PATH = "Widgets/Animation/UIClose_Center";

    public const string QUIZ_ICON_NAME = "icon_dati";
    public const string LINK_ICON_NAME = "icon_jielong";
    public const string FLYBIRD_ICON_NAME = "icon_feixing";
    public const string MOLE_ICON_NAME = "icon_dishu";
    public const string BALLUTE_ICON_NAME = "icon_qiqiu";

    public const string TOP_1_NAME = "top_1_icon";
    public const string TOP_2_NAME = "top_2_icon";
    public const string TOP_3_NAME = "top_3_icon";

    public LanguageBasicTextPair title;
    public LanguageBasicTextPair myLeagueTitle;
    public LanguageBasicTextPair myLeagueHint;
    public LanguageBasicTextPair shareBtnLabel;

    public UISprite nonSpr;
    public UISprite typeIcon;
    public UISprite background;

    public UILabel typeName;

    public UITable leagueTable;
    public GameObject lineModel;
    public RankLineContr myLeagueInfo;

    public UIButton shareBtn;
    public UIButton closeBtn;

    public UILabel refreshTipLb;

    /// <summary>
    /// The key is the one SetLeagueList passes to PicDownloadTool, rank_ plus GpId, so the part
    /// after the first underscore is the id: rank_123 looks up row 123. Ids are therefore expected
    /// to contain no underscore.
    /// </summary>
    public void SetRankUserHead(string key, Texture2D texture)
    {
        string[] str = key.Split('_');
        string id = str[1];
        // Ids with no row and null textures are ignored; a row without a UITexture keeps its
        // sprite.
        if (lineContrMap_.ContainsKey(id) && texture != null)
        {
            RankLineContr rline = lineContrMap_[id];
            if (null == rline.headTexture)
            {
                return;
            }
            rline.HeadTexture = texture;
            // Shows the texture frame and hides the sprite head, so only the downloaded image is
            // visible.
            rline.headBG.active = true;
            rline.headSprite.gameObject.active = false;
        }
    }

    private static string PANEL_PATH = "GUI/RankListPanel";
    private GameType gameType_;
    private UIComponent component_;
    /// <summary>
    /// Rows are keyed by GpId so that heads downloaded later can be routed back to their row; a
    /// repeated GpId keeps only the last row.
    /// </summary>
    private Dictionary<string, RankLineContr> lineContrMap_ = new Dictionary<string, RankLineContr>();

    public static RankListPanel Create(GameType type)
    {
        GameObject panelGO = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        RankListPanel panel = panelGO.GetComponent<RankListPanel>();
        panel.component_ = panelGO.AddComponent<UIComponent>();
        panel.component_.openAniClip = (AnimationClip)Resources.Load(OPEN_CLIP_PATH);
        panel.component_.closeAniClip = (AnimationClip)Resources.Load(CLOSE_CLIP_PATH);
        panel.gameType_ = type;
        // Init runs last, once component_ and gameType_ are set, because it binds the close button
        // to component_.End.
        panel.Init();
        return panel;
    }

    /// <summary>
    /// 主界面实现
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static RankListPanel MainCreate(GameType type)
    {
        // No UIComponent is added here; the Init(GameType) overload hides close, share and
        // background instead of wiring them.
        GameObject panelGO = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        RankListPanel panel = panelGO.GetComponent<RankListPanel>();

        panel.Init(type);
        return panel;
    }

    /// <summary>
    /// 主页面实现
    /// </summary>
    private void Init(GameType type)
    {
        gameType_ = type;
        SetIconAndName();

        closeBtn.gameObject.SetActive(false);
        shareBtn.gameObject.SetActive(false);
        background.gameObject.SetActive(false);
    }


    private void Init()
    {
        SetIconAndName();

        EventDelegate.Add(shareBtn.onClick, ShareBtnClick);

        EventDelegate.Add(closeBtn.onClick, component_.End);
        SetShareBtnActive();
    }

    private void SetShareBtnActive()
    {
        // Only hides the share button; when sharing is on, the button keeps the active state the
        // prefab gives it.
        bool isOff = PlatformSpecificContr.Instance().ShareOff;
        if (isOff)
        {
            shareBtn.gameObject.SetActive(false);
        }
    }

    private void ShareBtnClick()
    {
        SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_rank.ToString()));
    }

    /// <summary>
    /// 设定图标与名字
    /// </summary>
    private void SetIconAndName()
    {
        //设置文字
        int refreshTime = RankDataManager.Instance().RefershDeltaTime();
        // The localized template takes the whole minutes from RefershDeltaTime, at least 1, as its
        // first format argument.
        refreshTipLb.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_rank_rankUpdataTip.ToString()), refreshTime);
        switch (gameType_)
        {
            case GameType.Quiz:
                typeName.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.quiz_title_dekaron.ToString());
                typeIcon.spriteName = QUIZ_ICON_NAME;
                break;
            case GameType.Link:
                typeName.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.link_title_dekaron.ToString());
                typeIcon.spriteName = LINK_ICON_NAME;
                break;
            case GameType.FlyBird:
                typeName.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.flybird_title_dekaron.ToString());
                typeIcon.spriteName = FLYBIRD_ICON_NAME;
                break;
            case GameType.Mole:
                typeName.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.mole_title_dekaron.ToString());
                typeIcon.spriteName = MOLE_ICON_NAME;
                break;
            case GameType.Ballute:
                typeName.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.ballute_title_dekaron.ToString());
                typeIcon.spriteName = BALLUTE_ICON_NAME;
                break;
            default:
                // A game type without its own case clears both the name and the icon.
                typeName.text = null;
                typeIcon.spriteName = null;
                break;
        }
    }

    /// <summary>
    /// 排行榜
    /// </summary>
    public void SetLeagueList()
    {
        // Requires a cached leaderboard under this game type's name, since GetRankListForKey
        // returns null for a missing key. Each call appends new rows under leagueTable.
        List<RankDataConfig> list = RankDataManager.Instance().GetRankListForKey(gameType_.ToString());
        for (int i = 0; i < list.Count; i++)
        {
            RankDataConfig cont = list[i];

            GameObject row = NGUITools.AddChild(leagueTable.gameObject, lineModel);
            // Rows are named by their rank number.
            row.name = cont.Rank + string.Empty;
            lineContrMap_[cont.GpId] = row.GetComponent<RankLineContr>();
            RankLineContr line = row.GetComponent<RankLineContr>();

            // Chapter arrives as a string and must parse as an integer; it selects the title head
            // sprite used when the entry has no head URL.
            int chapterId = int.Parse(cont.Chapter);

            line.League = cont.Rank + string.Empty;
            line.ID = cont.NickName;
            line.Score = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_rank_score.ToString()) + cont.RankBy;
            //文本设置
            if (cont.HeadUrl != string.Empty)
            {
                // The download is keyed rank_GpId, and SetRankUserHead swaps in the texture when
                // it arrives; entries without a URL show their chapter's head sprite immediately.
                PicDownloadTool.GetInstance().Add("rank_" + cont.GpId, cont.HeadUrl, SetRankUserHead, false);
            }
            else
            {
                line.headSprite.gameObject.SetActive(true);
                line.headBG.SetActive(false);
                ExperienceTitleConfig info = ExperienceTitleManager.Instance().GetConfigForId(chapterId);
                line.HeadSprite = info.Head; ;
            }
            // Each row is activated only after all of its fields are filled.
            row.SetActive(true);
        }

        //设置自己头衔
        SetMyLeagueInfo();
    }

    /// <summary>
    /// 设置自己排行信息
    /// </summary>
    public void SetMyLeagueInfo()
    {
        // The fallback head comes from the local player's current chapter, not from the server
        // entry's chapter.
        int chapterId = PlayerInfo.GetInstance().CurChapterId;
        ExperienceTitleConfig info = ExperienceTitleManager.Instance().GetConfigForId(chapterId);
        // Requires a cached player rank for this game type; GetPlayerRankForKey returns null
        // otherwise.
        RankDataConfig myRanke = RankDataManager.Instance().GetPlayerRankForKey(gameType_.ToString());

        int rank = myRanke.Rank;
        // Ranks above 99999 are capped in the label: 100000 shows 99999+, while 99999 shows as is.
        if (rank > 99999)
        {
            myLeagueInfo.League = "99999+";
        }
        else
        {
            myLeagueInfo.League = myRanke.Rank + string.Empty;
        }
        myLeagueInfo.ID = myRanke.NickName;
        myLeagueInfo.Score = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_rank_score.ToString()) + myRanke.RankBy;

        // Uses the player's own head texture when PlayerInfo holds one, and otherwise the
        // chapter's title sprite.
        if (PlayerInfo.GetInstance().HeadPic != null)
        {
            myLeagueInfo.HeadTexture = PlayerInfo.GetInstance().HeadPic;
            myLeagueInfo.headBG.SetActive(true);
            myLeagueInfo.headSprite.gameObject.SetActive(false);
        }
        else
        {
            myLeagueInfo.headSprite.gameObject.SetActive(true);
            myLeagueInfo.headBG.SetActive(false);
            myLeagueInfo.HeadSprite = info.Head;
        }
    }
}
