/*
 * Builds the level-selection scroll panel. SetLevelButtons clones one button per story over named
 * placeholders, unlocks the stories the player has reached and picks a highlighted hot button.
 * SetRestrictGo then tweens the head marker to that button and sets the scroll range around its
 * chapter, and InitHead places the particle effect on it. ccChapterId_, ccStoryId_ and curHotBtn_
 * are written by SetLevelButtons and read by the later steps, so Init must keep its order.
 * Clicking an unlocked button parses chapter and story from its name and starts that story.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
[RequireComponent (typeof (ScrollPanelRestrict))]

// 关卡面板逻辑
public class LevelPanel : MonoBehaviour
{
    // level 选择按钮名称
    public const string LEVEL_BUTTON_NAME = "Level_";
    // chapter 章节名称
    public const string CHAPTER_NAME = "Chapter_";
    public const char SPLIT_NAME = '_';
    public const char SPLIT_POSITION = ',';
    public const string LEVEL_BTN_ON = "level_btn_on";

    static string GUI_PATH = "BaseUI/LevelPanel";

	private int ccChapterId_;
	private int ccStoryId_;
	private ScrollPanelRestrict scrollPanelRestrict_;
	private GameObject curHotBtn_;
    private UIComponent component_;
	
    public GameObject levelBtnMode;
	public GameObject head;
    public PassCloudCtrler passCloudCtrler;
	public ParticleRenderDepth parHotGuangbo;

	// 关卡按钮列表
    private List<GameObject> levelBtnObjects_ = new List<GameObject>();

    public static LevelPanel Create()
    {
        GameObject panel = Instantiate(Resources.Load(GUI_PATH)) as GameObject;
        LevelPanel component = panel.GetComponent<LevelPanel>();
        component.Init();
        return component;
    }

    private void Awake()
	{
		scrollPanelRestrict_ = GetComponent<ScrollPanelRestrict>();
        component_ = GetComponent<UIComponent>();
        component_.AddEventListener("OnResume", OnResume, GetInstanceID().ToString());
	}

	public void Init()
	{
		// 添加按钮
		SetLevelButtons();
		// 设置限制参数
		SetRestrictGo();
        InitPassCloud();
        InitHead();
	}

    public void InitPassCloud()
    {
        bool isEnd = false;
        StoryConfig storyConfig = LevelManager.GetInstance().GetPlayerStoryConfig();

        if (storyConfig != null)
        {
            isEnd = storyConfig.ChapterConfig.IsEndChapter();
        }

        passCloudCtrler.SetIsEnd(isEnd);
        // The cloud position grows linearly with the current chapter id; for example, chapter 2
        // gives 4548.
        passCloudCtrler.SetPos(PlayerInfo.GetInstance().CurChapterId * 2274);
    }

    public void InitHead()
    {
        HeadPicHelper.Set(head.transform.Find("Obj").gameObject);

        // Reparents the particles beside the hot button so they share its local coordinates.
        // curHotBtn_ must already be set by SetLevelButtons.
        parHotGuangbo.transform.parent = curHotBtn_.transform.parent;
        parHotGuangbo.transform.localPosition = curHotBtn_.transform.localPosition;
        parHotGuangbo.bReset = true;

        if (PlayerInfo.GetInstance().HeadPic != null) 
        {
            HeadPicHelper.SetLevelIcon(head.transform.FindChild("small").GetComponent<UISprite>());
        }
        
        StartCoroutine(DelayShowPar());
    }

    private IEnumerator DelayShowPar()
    {
        yield return 1;

        parHotGuangbo.bRestart = true;
    }

	/**
     * 创建Level选择按钮
     * */
	private void SetLevelButtons()
	{
        // Chapters are looked up by keys 1 to Count, so the config must hold consecutive ids
        // starting at 1.
        Dictionary<int, ChapterConfig> storyConfigs = LevelManager.GetInstance().NormalModeConfigs;
        int chapterId = PlayerInfo.GetInstance().CurChapterId;
        int storyIndex = PlayerInfo.GetInstance().CurLevelIndex;
		
        int curLevelCount = 1;
		int chapCount = storyConfigs.Count;
		bool isRestrictChapter = false;
        for (int i = 1; i <= chapCount; i++)
        {
            ChapterConfig conf = storyConfigs[i];

			int storyCount = conf.GetSecondStoryCount();

			// j = -1 is a virtual slot before the first story. If the player's CurLevelIndex is -1
			// in this chapter, isRestrictChapter is set so that the chapter's first real button
			// becomes the hot one.
			for(int j= -1; j <storyCount;j++) {
				if(j == -1) {
					if(i == chapterId && j == storyIndex) {
						isRestrictChapter = true;
						continue;
					}
				} else {
					// Buttons are named Level_<chapter>_<story>, such as Level_2_3, and
					// OnSelectBtnClickHandler depends on this format.
					string chapterName = string.Empty + i + SPLIT_NAME + j;
					string btnName = LEVEL_BUTTON_NAME + chapterName;
					
					GameObject chapterObj = GameObject.Find(CHAPTER_NAME + i);
					
					GameObject go = NGUITools.AddChild(chapterObj, levelBtnMode);
					levelBtnObjects_.Add(go);
					go.SetActive(true);
					// This lookup runs before the clone is renamed, so it finds the existing
					// placeholder with this name. The clone copies its position and the
					// placeholder is destroyed further down.
					GameObject objDemo = GameObject.Find(btnName);
					go.name = btnName;
					Transform goTrans = go.transform;
					goTrans.localScale = Vector3.one;
					goTrans.localPosition = objDemo.transform.localPosition;
					
					SelectBtn btn = go.GetComponent<SelectBtn>();    //关卡选择按钮
					
					string storyId = conf.GetStory(j).Id.ToString();
					GameType storyType = conf.GetStory (j).Type;
					
					btn.SetIconSprite(storyType);
					
					if(storyType == GameType.Exam) {
						btn.SetLabelText(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_level_btn_exam.ToString()));
						            
						// Exam buttons in earlier chapters lose their collider. The unlock branch
						// below adds a click handler but does not turn the collider back on.
						if (i < chapterId)
						{
							btn.SetColliderActive(false);
						}
						
						btn.SetSprite("level_btn_exam");	//改变按钮图标
						btn.iconSpr.gameObject.SetActive(false);
						UISprite sprite = go.GetComponent<UISprite>();
						sprite.MakePixelPerfect();
					} else {
						// curLevelCount also advances on exam buttons, so numbering skips them. If
						// Level_1_2 is an exam, Level_1_3 shows 4.
						btn.SetLabelText(string.Empty + curLevelCount);
					}
					
					// 设置按钮逻辑
					if(go != null) {
						// A button is unlocked if it is in an earlier chapter, or in the current
						// chapter up to and including CurLevelIndex. With chapter 2 and index 3,
						// Level_2_3 is clickable and Level_2_4 is not, unless it becomes the hot
						// button below.
						if(i < chapterId || (i == chapterId && j <= storyIndex)) {
							EventDelegate.Add(go.GetComponent<UIButton>().onClick, OnSelectBtnClickHandler);
							btn.SetLabelActive(true);
						}else {
							btn.SetColliderActive(false);
						}
					}
					
					// 设置限制参数
					if(isRestrictChapter) {
						ccChapterId_ = i;
						ccStoryId_ = j;
						
						curHotBtn_ = go;
						
						EventDelegate.Add(go.GetComponent<UIButton>().onClick, OnSelectBtnClickHandler);
						btn.SetColliderActive(true);
						btn.SetLabelActive(true);
						
						UIButton btnComponent = go.GetComponent<UIButton>();
						btnComponent.normalSprite = LEVEL_BTN_ON;
						
						isRestrictChapter = false;
					}
					
					if(i == chapterId && j == storyIndex) {
						// 玩家所在的按钮先作热点，后面还有按钮时由下一个替换（最后一关时就是它）
						ccChapterId_ = i;
						ccStoryId_ = j;
						curHotBtn_ = go;
						GameObject chapTab = GameObject.Find(CHAPTER_NAME + chapterId);
						float width = chapTab.GetComponent<UITexture>().width;
						float bheight = levelBtnMode.GetComponent<UISprite>().height;
						float y = chapTab.transform.localPosition.y;
						float y1 = goTrans.localPosition.y;
						float y2 = y + y1;
						// Places the head half a chapter width left of the button and half a
						// button height above it, using the chapter's y plus the button's local y.
						head.transform.localPosition = new Vector3(goTrans.localPosition.x - width / 2, y2 + bheight / 2, 0);

                        isRestrictChapter = true;
					}            
					
					btn.RefreshMe();
					Destroy(objDemo);
					
					curLevelCount++;
				}
			}
        }  
	}

    private IEnumerator HeadTween(Vector3 end)
    {
        // Waits 0.7 s, then tweens for 1 s. The head therefore starts at the player's own button
        // and then moves to the hot button.
        yield return new WaitForSeconds(0.7f);
        HOTween.To(head.transform, 1f, "localPosition", end);
    }
    
	// 设置拖拽范围及初始位置
	// 设置RollView拖拽范围及初始位置
	private void SetRestrictGo()
	{
		GameObject chapTab = GameObject.Find(CHAPTER_NAME + ccChapterId_);				// 章节按钮对象
		// 用于计算G偏移buttonGo用于设置拖拽范围
		float width = chapTab.GetComponent<UITexture>().width;			// 章节的宽度
		float bheight = levelBtnMode.GetComponent<UISprite>().height;	// 按钮的高度
		float y = chapTab.transform.localPosition.y;					// 当前章节的y坐标起点
		float y1 = curHotBtn_.transform.localPosition.y;		// 当前Btn的y坐标
		float y2 = y + y1;												// 当前Btn坐标y = 当前章节坐标y+按钮的y坐标
		
		// 设置pin标记图
		Vector3 headPoint = new Vector3(curHotBtn_.transform.localPosition.x - width / 2, y2 + bheight / 2, 0);

        StartCoroutine(HeadTween(headPoint));
		
		// 获取拖拽Panel长度及章节结束点y坐标
		float height = chapTab.GetComponent<UITexture>().height;				// 当前章节的长度
		float chapEndY = y + height;											// 当前章节的结束点y坐标
		
        // 计算拖拽Panel的拖拽范围
        int roolHeight = AdjustScreen.length;
        // Integer division happens before the float conversion: a screen length of 1136 gives
        // (1280 - 1136) / 2 = 72.
        float surplus = (1280 - roolHeight) / 2;
        // 拖拽范围上下限
        float startY = y - surplus + y1 - bheight;
        float endY = startY + roolHeight;

        // 少于最小拖拽距离
		if(startY < y - surplus) {
			startY = y - surplus;
		// 大于最大拖拽距离
		} else if(endY > chapEndY) {
			startY = chapEndY - roolHeight;
		} 
		
		// 设置上下层弹回
		int marginY = 200;
		// This is the upper limit that ScrollPanelRestrict.Update enforces, placed 200 beyond the
		// chapter's last full screen. In the example it is 2000 - 1136 - 72 + 200 = 992.
		scrollPanelRestrict_.restrictY = chapEndY - roolHeight - surplus + marginY;
		scrollPanelRestrict_.GoY(startY);
	}
	
	private void BtnsDestory()
	{
		// 销毁添加的button
		foreach (GameObject go in levelBtnObjects_)
		{
			// Destroys every cloned button right away; the list is then emptied.
			DestroyImmediate(go);
		}
		levelBtnObjects_.Clear();
	}

    private void OnResume(GameObject go)
    {
    }

	// 按钮单击
	private void OnSelectBtnClickHandler()
	{
		// A name such as Level_2_3 splits into Level, 2 and 3, which gives chapter 2 and story
		// index 3 for the lookup.
		var str = UIButton.current.name.Split(SPLIT_NAME);
		StoryConfig storyConfig = LevelManager.GetInstance().GetEasyStory(int.Parse(str[1]), int.Parse(str[2]), 0);
		LevelManager.GetInstance().PlayGame(storyConfig);
	}
}
