/*
 * Builds one chapter page by swapping each placeholder child for a button prefab chosen by exam
 * and hot state. Each button keeps its placeholder's name and position, so GetChapterBtnObj can
 * find the buttons by chapter and story id.
 */
using System;
using UnityEngine;

public class ChapterItem : MonoBehaviour
{
    public int depth;

    public static string NameFormat = "Level_{0}_{1}";

    public GameObject norBtn;

    public GameObject examBtn;

    public GameObject norHotBtn;

    public GameObject examHotBtn;

    private ChapterConfig config_;

    private int id_;

    public int ID
    {
        get { return id_; }
    }

    public void Init(ChapterConfig config, StoryConfig hotConfig)
    {
        config_ = config;

        id_ = config_.Id;

        var background = GetComponent<UITexture>();
        background.depth = depth;

        foreach (var storyConfig in config_.GetStorys())
        {
            var name = String.Format(NameFormat, id_, storyConfig.Id);
            // Requires a child named, for example, Level_3_4 for chapter 3, story 4;
            // DestroyImmediate removes it at once, so only the new button carries that name.
            var placeHolder = transform.Find(name).gameObject;
            var localPosition = placeHolder.transform.localPosition;
			DestroyImmediate(placeHolder);

			var isExam = storyConfig.IsEndOfChapter();
        	var isHot = storyConfig.Compare(hotConfig) == 0;
			var btnObj = isExam ? examBtn : norBtn;
            // Hot stories swap in the hot variant of the chosen prefab.
            btnObj = isHot && btnObj == norBtn ? norHotBtn : btnObj;
            btnObj = isHot && btnObj == examBtn ? examHotBtn : btnObj;
            var btn = NGUITools.AddChild(this.gameObject, btnObj);
            btn.transform.localPosition = localPosition;
            btn.name = name;
            // All four prefabs must carry ChapterBtn.
            btn.GetComponent<ChapterBtn>().Init(storyConfig, hotConfig);
        }
    }

	/// <summary>
	/// 得到当前章节的某一关按钮
	/// </summary>
	/// <returns>The chapter button object.</returns>
	/// <param name="storyID">Story ID.</param>
	public GameObject GetChapterBtnObj(int storyID)
	{
		var trans = this.transform.Find(string.Format(NameFormat, ID, storyID));
		if (trans == null)
		{
			return null;
		}
		return trans.gameObject;
		
	}

}
