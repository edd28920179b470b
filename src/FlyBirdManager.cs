/*
 * Loads the FlyBird config on first demand: the "root" array of levels, keyed by level id, and the
 * "range" array (the MoleRangeConfig shape), which gives how many characters a pillar offers.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class FlyBirdManager
{
	const string CONFIG_PATH = "GameConfigFlyBird";

	private static FlyBirdManager instance_ = null;

	private Dictionary<int, FlyBirdConfig> levelData_ = new Dictionary<int, FlyBirdConfig>();
	private MoleRangeConfig rangeConfig_;

	private FlyBirdManager()
	{
	}

	public static FlyBirdManager GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new FlyBirdManager();
		}
		return instance_;
	}

	private void InitConfig()
	{
		JsonValue json = HTUtility.LoadJsonConfig(CONFIG_PATH);
		JsonValue list = json.Get("root");
		for (int i = 0; i < list.GetLength(); i++)
		{
			FlyBirdConfig config = new FlyBirdConfig();
			config.Load(list.Get(i));
			levelData_[config.Level] = config;
		}

		rangeConfig_ = new MoleRangeConfig();
		rangeConfig_.Load(json.Get("range"));
	}

	public FlyBirdConfig GetLevelConfig(int level)
	{
		if (levelData_.Count <= 0)
		{
			InitConfig();
		}
		FlyBirdConfig config = null;
		if (!levelData_.TryGetValue(level, out config))
		{
			Debug.Log("FlyBirdManager GetLevelConfig Error : " + level + " level Config not found!");
		}
		return config;
	}

	public MoleRangeConfig GetRangeConfig()
	{
		if (rangeConfig_ == null)
		{
			InitConfig();
		}
		return rangeConfig_;
	}
}
