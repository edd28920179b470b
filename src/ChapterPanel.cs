/*
 * Builds the scrolling chapter map and places the hot-story marker, pass cloud and player head on
 * it. Awake wires the scroller's add, update and delete callbacks and preloads the focused
 * chapter, falling back to the hot story when no focus is set. Each updated chapter cell is
 * recorded in chapterList_, and the first update of the hot chapter's cell triggers FocusIsHot.
 * FocusIsHot computes positions in whole-map coordinates and, one frame later, initialises the
 * cloud, glow and head in that order. When a pass animation is requested, the head starts at the
 * player's story button and then tweens to the hot story button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

[RequireComponent(typeof(UIComponent))]
public class ChapterPanel : MonoBehaviour 
{
	public BetterScroller betterScroll;
	public GameObject[] objs = new GameObject[5];
	/// <summary>
	/// Height of one chapter cell; a chapter's map offset is (CharpterId - 1) * cellHeight.
	/// </summary>
	public int cellHeight = 2274;
	public ParticleRenderDepth parHotGuangbo;
	public PassCloudCtrler passCloudCtrler;
	public float passStoryAniTime = 1;
	private UIScrollView scroll_;
	private UIPanel scrollPanel_;
	private float clipHeight_;
	private StoryConfig playerStoryConfig_;
	private StoryConfig hotStoryConfig_;
	private StoryConfig focusStoryConfig_;
	private GameObject hotObj_;
	private Vector3 hotPosInAll_;
	private GameObject plyObj_;
	private Vector3 plyPosInAll_;
	private GameObject focusObj_;
	private Vector3 focusPosInAll_;
	/// <summary>
	/// Set in Start: true when the focused story equals the hot story.
	/// </summary>
	private bool bFocusIsHot_;
	/// <summary>
	/// Guards FocusIsHot so that it runs once, although the hot chapter's cell can be updated many
	/// times.
	/// </summary>
	private bool bInitHot_;
	public bool IsPlayPassAni_;
	/// <summary>
	/// Set in Start: true when the player's story equals the hot story, in which case the head does
	/// not move.
	/// </summary>
	private bool bPlayerIsHot_ = true;
    private List<ChapterItem> chapterList_ = new List<ChapterItem>();
	public GameObject head;
	private static string GUI_PATH = "Chapter/ChapterPanel";
	/// <summary>
	/// IsPlayPassAni is set before Awake and Start run their frame-delayed setup, so InitPassCloud
	/// and InitHead see it.
	/// </summary>
	public static ChapterPanel Create(bool bPassAni = false)
	{
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
		ChapterPanel panel = go.GetComponent<ChapterPanel>();
		panel.IsPlayPassAni = bPassAni;
		return panel;
	}

	void Awake()
	{
		scroll_ = betterScroll.GetComponent<UIScrollView>();
		scrollPanel_ = betterScroll.GetComponent<UIPanel>();

		betterScroll.Init();
		betterScroll.AddFunc = AddChapter;
		betterScroll.UpdateFunc = UpdateFunc;
		betterScroll.DelFunc = DelFunc;

		//初始化故事数据
		playerStoryConfig_ = LevelManager.GetInstance().GetPlayerStoryConfig();
		focusStoryConfig_ = LevelManager.GetInstance().FocusStory;
		hotStoryConfig_ = LevelManager.GetInstance().GetHotStoryConfig();
		focusStoryConfig_ = focusStoryConfig_ == null ? hotStoryConfig_ : focusStoryConfig_;
		// Preloads the focused chapter's zero-based index, centred in its cell; for chapter 3 with
		// cellHeight 2274 this is index 2 at 2 * 2274 + 1137 = 5685.
		betterScroll.PreLoad(focusStoryConfig_.CharpterId - 1, (focusStoryConfig_.CharpterId - 1) * cellHeight + cellHeight/2);
	}

	void Start()
	{
		bFocusIsHot_ = focusStoryConfig_.Compare(hotStoryConfig_) == 0;
		bPlayerIsHot_ = hotStoryConfig_.Compare(playerStoryConfig_) == 0;

		// Enum.Parse throws if TaskType or AchieveTalkType has no member named Chapter_N for the
		// hot chapter.
		string taskStr = string.Format("Chapter_{0}", hotStoryConfig_.CharpterId);
		TaskType taskType = (TaskType)System.Enum.Parse(typeof(TaskType), taskStr);
		TaskManager.GetInstance().UpdateTaskAdd(taskType, 1);

		AchieveTalkType atType = (AchieveTalkType)System.Enum.Parse(typeof(AchieveTalkType), taskStr);
		TaskManager.GetInstance().TextTalkPlay(atType);

		// Forces the focused chapter's cell through UpdateFunc, so its ChapterItem is in
		// chapterList_ before FocusIsHot or NotFocusIsHot looks it up.
		betterScroll.UpdateItem(focusStoryConfig_.CharpterId - 1);

		// 当玩家不打热点章节，且不是最后一章的时候，就锁定不能往后滑了
		if (!hotStoryConfig_.ChapterConfig.IsEndChapter()) {
			// The limit sits 200 above the hot chapter's top edge; for hot chapter 2 that is 2 *
			// 2274 + 200 = 4748.
			betterScroll.SetLimitTopY(hotStoryConfig_.CharpterId * cellHeight + 200);
		}

		if (bFocusIsHot_)
		{
			FocusIsHot();
		}
		else
		{
			NotFocusIsHot();
		}
	}

	/// <summary>
	/// Scrolls to the focused story's button without placing the glow, cloud or head.
	/// </summary>
	void NotFocusIsHot()
	{
		ChapterItem item = GetChapterItem(focusStoryConfig_.CharpterId);
		focusObj_ = item.GetChapterBtnObj(focusStoryConfig_.Id);
		Vector3 localPos = focusObj_.transform.localPosition;
		// Converts the button's local y into map y by adding the chapter's offset; chapter 2 with
		// a local y of 300 gives 2274 + 300 = 2574.
		focusPosInAll_ = new Vector3(localPos.x, (focusStoryConfig_.CharpterId - 1) * cellHeight + localPos.y, localPos.z);
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~你这是要去哪里？" + focusPosInAll_.y);
		betterScroll.MoveTo(focusPosInAll_.y);
		
	}

	void FocusIsHot()
	{
		if (bInitHot_)
		{
			return;
		}
		bInitHot_ = true;
		ChapterItem item = GetChapterItem(hotStoryConfig_.CharpterId);
		hotObj_ = item.GetChapterBtnObj(hotStoryConfig_.Id);
		Vector3 localPos = hotObj_.transform.localPosition;
		hotPosInAll_ = new Vector3(localPos.x, (hotStoryConfig_.CharpterId - 1) * cellHeight + localPos.y, localPos.z);

		// The player's button is looked up in the hot chapter's item, so plyObj_ is null when that
		// item has no button for the player's story, and the head then starts at the hot button.
		plyObj_ = item.GetChapterBtnObj(playerStoryConfig_.Id);
		if (plyObj_ != null)
		{
			Vector3 plyLocalPos = plyObj_.transform.localPosition;
			plyPosInAll_ = new Vector3(plyLocalPos.x, (playerStoryConfig_.CharpterId - 1) * cellHeight + plyLocalPos.y, plyLocalPos.z);
		}

		betterScroll.MoveTo(hotPosInAll_.y);
		
		// Cloud, glow and head are placed after a frame so the MoveTo has taken effect.
		StartCoroutine(DelayInit());
	}

	IEnumerator DelayInit()
	{
		//等一帧，保证滑动生效
		yield return 1;
		
		// InitPassCloud must run before InitHead, because it adds half the fly-away time to
		// passStoryAniTime, which DelayPassStoryAni then waits on.
		InitPassCloud();
		InitBobo();
		InitHead();
	}
	
    #region 过关动画
    public bool IsPlayPassAni
    {
        get { return IsPlayPassAni_; }
        set { IsPlayPassAni_ = value; }
    }
	void InitBobo()
	{
		parHotGuangbo.transform.localPosition = hotPosInAll_;
		parHotGuangbo.bReset = true;
	}

	void InitPassCloud()
	{
		//过关后气泡初始化
		bool bIsEnd = hotStoryConfig_.ChapterConfig.IsEndChapter();
		passCloudCtrler.SetIsEnd(bIsEnd);
		// The cloud is anchored at the top edge of the hot chapter's cell, chapter id times
		// cellHeight.
		passCloudCtrler.SetPos(hotStoryConfig_.CharpterId*(cellHeight));
		//播放过关动画
		if(IsPlayPassAni&&playerStoryConfig_.IsEndOfChapter()){
			passCloudCtrler.SetPos(playerStoryConfig_.CharpterId*(cellHeight));
			float dt = passCloudCtrler.PlayExamPassAni();
			// The head movement starts halfway through the cloud's fly-away animation.
			passStoryAniTime += dt/2;
			StartCoroutine(ResetPassCloud(dt));
		}
		passCloudCtrler.gameObject.SetActive(true);
	}
	
	IEnumerator ResetPassCloud(float dt)
	{
		yield return new WaitForSeconds(dt);
		//过关后气泡初始化
		passCloudCtrler.SetPos(hotStoryConfig_.CharpterId*(cellHeight));
		//气泡响铃铛动画
		passCloudCtrler.PlayNormalAni();
	}

	void InitHead()
	{
        HeadPicHelper.Set(head.transform.FindChild("HeadBorder/Obj").gameObject);
        if (PlayerInfo.GetInstance().HeadPic != null)
        {
            HeadPicHelper.SetLevelIcon(head.transform.FindChild("HeadBorder/small").GetComponent<UISprite>());
        }
        else {
            head.transform.FindChild("HeadBorder/small").gameObject.SetActive(false);
        }
		// The head moves only when a pass animation was requested, the player's button was found,
		// and the player's story differs from the hot story.
		bool bPlayPassAni = plyObj_ != null && !bPlayerIsHot_ && IsPlayPassAni;
		Vector3 startPos = bPlayPassAni?plyPosInAll_:hotPosInAll_;
		head.transform.localPosition = startPos;
		//播放过关动画中的 小人移动
		if(bPlayPassAni)StartCoroutine(DelayPassStoryAni());
	}
    void TipDeblockDekaron()
    {
        int chapterId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;
        int storyId = LevelManager.GetInstance().GetHotStoryConfig().Id;
        // Encodes chapter and story as 100 * chapter + story, so chapter 1 story 9 gives 109, and
        // chapter 4 story 9 gives 409.
        int num = 100 * chapterId + storyId;
        if (num == 109)
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_mole_deblock_tip.ToString()));
        }
        else if (num == 118)
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_ballute_deblock_tip.ToString()));
        }
        else if (num == 127)
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_flybird_deblock_tip.ToString()));
        }
        else if (num == 209)
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_quiz_deblock_tip.ToString()));
            }
        else if (num == 409)
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_link_deblock_tip.ToString()));
        }
    }
	//播放过关动画移动动作 延迟后再播下一个星星动画
	IEnumerator DelayPassStoryAni()
	{
		yield return new WaitForSeconds(passStoryAniTime);
		ChapterBtn hotBtn = hotObj_.GetComponent<ChapterBtn>();
		// The hot button's animation length sets the delay before the head starts moving.
		float aniTime = hotBtn.PlayHotAni();
		StartCoroutine(HeadRun(aniTime));
	}

	IEnumerator HeadRun(float dt)
	{
		yield return new WaitForSeconds(dt);
		AudioManager.GetInstance().PlayClipAtCamera("levelunlock");
		// Tweens the head over one second from its start position to the hot button's map
		// position.
		HOTween.To(head.transform, 1.0f, new TweenParms().Prop("localPosition", hotPosInAll_)); 
	}
    #endregion

	UnityEngine.GameObject AddChapter(GameObject wiget, int index)
	{
		Debug.Log("[AddChapter ------------- ]"+index);
		// Returns the pre-placed cell object for the scroller index; the index must be within
		// objs.
		return objs[index];
	}
	void UpdateFunc(GameObject go, int index)
	{
		Debug.Log("[UpdateChapter ------------- ]"+index);
		// Scroller indices are zero-based while chapter ids start at 1, hence index + 1.
		ChapterConfig chapterConfig = LevelManager.GetInstance().GetCharpterConfig(index + 1);
		ChapterItem chapter = go.GetComponent<ChapterItem>();
		if (chapter == null)
		{
			return;
		}
		chapter.Init(chapterConfig, hotStoryConfig_);
        chapterList_.Add(chapter);
		
		//重复的也会走
		if (index + 1 == hotStoryConfig_.CharpterId)
		{
			FocusIsHot();
		}
	}

	void DelFunc(GameObject go, int index)
	{
        ChapterItem chapter = go.GetComponent<ChapterItem>();
        // Removing the recycled cell keeps GetChapterItem limited to cells currently shown.
        chapterList_.Remove(chapter);
		UIManager.GetInstance().UnloadUnusedAssets();
	}
	
    /// <summary>
    /// Does a linear search of the visible cells by chapter id, returning null if the chapter's
    /// cell is not currently shown.
    /// </summary>
    private ChapterItem GetChapterItem(int id)
	{
		foreach (var info in chapterList_)
		{
			if (info.ID == id)
			{
				return info;
			}
		}
		return null;
	}
}
