/*
 * Builds a paged leaderboard screen. Create instantiates the prefab and runs Init, which wires the
 * buttons, works out how many pages the current story progress unlocks, and subscribes to the
 * component's "NextFrame" event. When that event fires, rank data is requested from
 * RankDataManager. On success SetRankTable creates one RankListPanel per eligible game type inside
 * the grid; on failure the panel ends itself. The previous and next buttons wrap a shared page
 * index and slide the scroll view to that page.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

[RequireComponent(typeof(UIComponent))]
public class MainRankListsPanel : MonoBehaviour {

	private const string PANEL_PATH = "GUI/MainRankListsPanel";

	public LanguageBasicTextPair title;
	public RankDotsContr dotContr;
	public UIGrid uiGrid;
	public UIButton closeBtn;

	public UIButton lastRankBtn;
	public UIButton nextRankBtn;
	
	public UIScrollView scroller;

	public UIButton shareBtn;
    /// <summary>
    /// Width of one page in scroll units; page n is reached by moving the spring target to x = -n *
    /// pageCell.
    /// </summary>
    public int pageCell = 800;
    /// <summary>
    /// The inspector value is replaced in Init by SetLastAndNextBtnActive; it caps both how many
    /// panels are created and the range the page index wraps in.
    /// </summary>
    public int pageCountMax = 5;
    /// <summary>
    /// Zero-based current page, shared by both arrow handlers and the dot indicator; starts at 0.
    /// </summary>
    private int pageIndex_;

    private UIComponent component_;
	private List<RankListPanel> panelList = new List<RankListPanel> ();
	
	/// <summary>
	/// 创建主排行榜页面
	/// </summary>
	/// <returns>The create.</returns>
	public static MainRankListsPanel Create ()
    {
        GameObject go =  (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        MainRankListsPanel script = go.GetComponent<MainRankListsPanel>();
        script.Init();
        return script;
    }
	/// <summary>
	/// 初始化
	/// </summary>
    void Init()
    {
        component_ = GetComponent<UIComponent>();
        // Rank data is only requested once the UIComponent raises "NextFrame", so no lists appear
        // before that event.
        component_.AddEventListener("NextFrame", NextFrame, GetInstanceID().ToString());
        SetLastAndNextBtnActive();
        EventDelegate.Add(lastRankBtn.onClick, OnLastClick);
        EventDelegate.Add(nextRankBtn.onClick, OnNextClick);
		EventDelegate.Add (shareBtn.onClick, ShareBtnClick);
		EventDelegate.Add (closeBtn.onClick, component_.End);
		SetShareBtnActive();
    }
    /// <summary>
    /// 设置分享按钮
    /// </summary>
    void SetShareBtnActive()
	{
		bool bShareOff = PlatformSpecificContr.Instance().ShareOff;
		if(bShareOff == true)
		{
			shareBtn.gameObject.SetActive(false);
		}
	}
    /// <summary>
    /// 请求排行榜数据
    /// </summary>
    /// <param name="go"></param>
    public void NextFrame(GameObject go)
    {
        ShowRankList();
    }
    /// <summary>
    /// 设置上一个按钮下一个按钮
    /// </summary>
    void SetLastAndNextBtnActive()
    {
        LevelManager curLevelManager = LevelManager.GetInstance();
        int curCharpterId =  curLevelManager.GetHotStoryConfig().CharpterId;
        int curLevelId =  curLevelManager.GetHotStoryConfig().Id;
        // Packs chapter and level into one number, e.g. chapter 2 level 5 gives 205, which falls
        // in the "< 209" band and yields 3 pages; the bands only order correctly while level ids
        // stay below 100.
        int curHotId = curCharpterId * 100 + curLevelId;
        if (curHotId < 118)
        {
            pageCountMax = 1;
        }
        else if (curHotId < 127)
        {
            pageCountMax = 2;
        }
        else if (curHotId < 209)
        {
            pageCountMax = 3;
        }
        else if (curHotId < 409)
        {
            pageCountMax = 4;
        }
        else
        {
            pageCountMax = 5;
        }
        // With a single page there is nothing to flip to, so arrows and dots are hidden.
        if (pageCountMax  <= 1)
        {
            lastRankBtn.gameObject.SetActive(false);
            nextRankBtn.gameObject.SetActive(false);
            dotContr.gameObject.SetActive(false);
        }
    }

    void ShareBtnClick()
    {
        SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_rank.ToString()));
    }
    /// <summary>
    /// 上一个响应函数
    /// </summary>
    void OnLastClick()
    {
        // Wraps backwards: from page 0 it jumps to the last page, pageCountMax - 1.
        pageIndex_--;
        if (pageIndex_ < 0)
        {
            pageIndex_ = pageCountMax -1;
        }
        Vector3 target = scroller.GetComponent<SpringPanel>().target;
        // Only x changes, e.g. page 2 with pageCell 800 targets x = -1600; enabling the
        // SpringPanel makes it animate toward that target.
        scroller.GetComponent<SpringPanel>().target = new Vector3(-pageIndex_ * pageCell, target.y, target.z);
        scroller.GetComponent<SpringPanel>().enabled = true;
        dotContr.SetHotDot(pageIndex_);
    }
    /// <summary>
    /// 下一个响应函数
    /// </summary>
    void OnNextClick()
    {
        // Wraps forwards: stepping past the last page returns to page 0.
        pageIndex_++;
        if (pageIndex_ >= pageCountMax)
        {
			pageIndex_ = 0;	
        }
		Vector3 target = scroller.GetComponent<SpringPanel>().target;
        scroller.GetComponent<SpringPanel>().target = new Vector3(-pageIndex_ * pageCell, target.y, target.z);
        scroller.GetComponent<SpringPanel>().enabled = true;
        dotContr.SetHotDot(pageIndex_);
    }
    /// <summary>
    /// 显示排行榜
    /// </summary>
    private void ShowRankList()
    {
        // DataIsFull picks one of the two callbacks: SetRankTable builds the lists, FailSend
        // closes the whole panel.
        RankDataManager.Instance().DataIsFull(SetRankTable, FailSend);
    }
	/// <summary>
	/// 请求数据失败
	/// </summary>
	void FailSend()
	{
		component_.End();
	}
	/// <summary>
	/// 获取成功开始创建次panel
	/// </summary>
	void SetRankTable()
	{
		// 65 is the character 'A'; each created panel gets the next letter as a name prefix (A_,
		// B_, C_...), so the names follow creation order.
		int i = 65;
		int pageCount = 0;
		foreach (int type in Enum.GetValues (typeof(GameType))) 
		{
			// These three game types never get a leaderboard page.
			if(type == (int)GameType.ImageGuess || type == (int)GameType.NULL || type == (int)GameType.Exam)
			{
				continue;
			}
			// Only the first pageCountMax eligible types, in enum order, get panels; the loop
			// still visits the remaining values but skips them.
			if(pageCount < pageCountMax)
			{
				RankListPanel rankPanel = RankListPanel.MainCreate ((GameType)type);
				NGUITools.AdjustDepth (rankPanel.gameObject, 17);
				rankPanel.SetLeagueList ();
				rankPanel.name = ((char)(i)) + "_" + ((GameType)type).ToString ();
				panelList.Add (rankPanel);
				Transform newTran = rankPanel.transform;
				newTran.parent = uiGrid.transform;
				// Reset after reparenting so the grid, not the prefab's own transform, decides
				// placement and size.
				newTran.localPosition = Vector3.zero;
				newTran.localScale = Vector3.one;
				i++;
				pageCount++;
			}
			
		}
		// Touch is re-enabled only after the lists exist; the grid then lays them out and the dots
		// get one entry per created panel, with the current page highlighted.
		component_.EnableTouch ();
		uiGrid.Reposition ();
        dotContr.Init(panelList.Count);
        dotContr.SetHotDot(pageIndex_);
	}
}
