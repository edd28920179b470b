/*
 * Loads the second-level chapter panel prefab and fills its grid with one ChapterSecondItem per
 * story config. The title comes from the first config's id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterSecondPanel : MonoBehaviour 
{
	private static string GUI_PATH = "Chapter/ChapterSecondPanel";
	public UIGrid itemGrid;
	public GameObject itemPre;
	public UILabel titleLab;
	private List<StoryConfig> configList_ = new List<StoryConfig>();
	
	public static ChapterSecondPanel Create(List<StoryConfig> config)
	{
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
		ChapterSecondPanel panel = go.GetComponent<ChapterSecondPanel>();
		panel.Init(config);
		return panel;
	}
	
	private void Init(List<StoryConfig> config)
	{
		configList_ = config;
		// Reads configList_[0], so the list must hold at least one config; story id 0 is titled as
		// stage 1.
		titleLab.text = "第"+(configList_[0].Id+1) + "关";
		foreach (var item in configList_)
		{
            GameObject go = NGUITools.AddChild(itemGrid.gameObject, itemPre);
            go.SetActive(true);
            go.GetComponent<ChapterSecondItem>().Init(item);
		}
		// Asks the grid to lay out the newly added children on its next update.
		itemGrid.repositionNow = true;
	}
}
