/*
 * Shows a single story button in the second-level chapter list. Its background and click behaviour
 * depend on how the story compares with the hot story: done, current, or locked. A locked button
 * hides its number and shows a tip in place of starting the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterSecondItem : MonoBehaviour 
{
	/// <summary>
	/// Sprite names for done, current and locked stories, indexed by the comparison result plus
	/// one.
	/// </summary>
	private string[] chapterBgSpr_ = {"guanqia_btn_wancheng", "guanqia_btn_jinxing", "guanqia_btn_weikaiqi"};
	public UISprite chapterBg;
	public UIButton chapterBtn;
	public UILabel chapterNum;
	private StoryConfig storyConfig_;
	private StoryConfig nextConfig_;
	
	public void Init(StoryConfig storyConfig)
	{
		storyConfig_ = storyConfig;
		nextConfig_ = LevelManager.GetInstance().GetHotStoryConfig();
		EventDelegate.Add(chapterBtn.onClick, OnPlay);
		//显示不同的星级
		int cmp = storyConfig_.SecondCompare(nextConfig_);				
		//当前关小于配置
		if (cmp == -1)
		{	
			SetSprite(chapterBgSpr_[0]);
		}
		//当前关等于配置
		if (cmp == 0)
		{	
			SetSprite(chapterBgSpr_[1]);
		}
		//当前关大于配置
		if (cmp == 1)
		{
			// A locked story loses its OnPlay handler, so clicking only shows the locked tip.
			SetSprite(chapterBgSpr_[2]);
			chapterNum.gameObject.SetActive(false);
			EventDelegate.Add(chapterBtn.onClick, () => WeakTipController.Create("关卡锁定中"));
			EventDelegate.Remove(chapterBtn.onClick, OnPlay);
		}
		// Index is zero-based, so the first story is labelled 1.
		chapterNum.text = (storyConfig.Index + 1).ToString();
	}
	
	private void SetSprite(string sprName)
	{
		chapterBg.spriteName = sprName;
		chapterBtn.normalSprite = sprName;
	}

	public void OnPlay()
	{
		LevelManager.GetInstance().PlayGame(storyConfig_);
	}
}
