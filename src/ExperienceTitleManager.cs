/*
 * Loads the experience title table on first use and gives the title a chapter has earned: the
 * entry of that chapter, or else of the nearest chapter below it (the first entry below them
 * all), so a chapter the table doesn't list still gets a title.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class ExperienceTitleManager
{
	const string CONFIG_PATH = "GameConfigExperienceTitle";

	private static ExperienceTitleManager instance_ = null;

	private List<ExperienceTitleConfig> configList_ = new List<ExperienceTitleConfig>();

	private ExperienceTitleManager()
	{
	}

	public static ExperienceTitleManager Instance()
	{
		if (instance_ == null)
		{
			instance_ = new ExperienceTitleManager();
		}
		return instance_;
	}

	private void InitConfig()
	{
		JsonValue list = HTUtility.LoadJsonConfig(CONFIG_PATH).Get("root");
		for (int i = 0; i < list.GetLength(); i++)
		{
			ExperienceTitleConfig config = new ExperienceTitleConfig();
			config.Load(list.Get(i));
			configList_.Add(config);
		}
		configList_.Sort((x, y) => x.ID.CompareTo(y.ID));
	}

	public ExperienceTitleConfig GetConfigForId(int chapterId)
	{
		if (configList_.Count <= 0)
		{
			InitConfig();
		}
		ExperienceTitleConfig config = configList_[0];
		foreach (ExperienceTitleConfig item in configList_)
		{
			if (item.ID <= chapterId)
			{
				config = item;
			}
		}
		return config;
	}

	/// <summary>
	/// The title (and head) of the grade a chapter has reached.
	/// </summary>
	public ExperienceTitleConfig GetConfigForLevel(int chapterId)
	{
		return GetConfigForId(chapterId);
	}
}
