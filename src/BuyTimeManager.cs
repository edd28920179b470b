/*
 * Holds one BuyTimeConfig per GameType name, loaded from a JSON config on the first GetConfig
 * call, and exposes a static instance that is set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuyTimeManager : MonoBehaviour {

	static string CONFIG_PATH = "GameConfigBuyTime";

	static BuyTimeManager instance_;

	public void InitConfig()
	{
		var json =  HTUtility.LoadJsonConfig(CONFIG_PATH);
		
		var root = json.Get("root");

		// One entry per GameType member name, so later lookups go through type.ToString().
		foreach (var en in Enum.GetNames(typeof(GameType)))
		{
			BuyTimeConfig config = new BuyTimeConfig();
			config.Load(root.Get(en));
			dict_[en] = config;
		}
	}

	public BuyTimeConfig GetConfig(GameType type)
	{
		if (dict_.Count == 0)
		{
			InitConfig();
		}

		BuyTimeConfig config = null;
		// A missing type is logged and yields null.
		if (!dict_.TryGetValue(type.ToString(), out config))
		{
			Debug.Log("Error : BuyTimeManager GetConfig " + type.ToString());
		}

		return config;
	}

	public int GetFirstTime(GameType type)
	{
		return GetConfig(type).Times[0];
	}

	public int GetFirstCostCoin(GameType type)
	{
		return GetConfig(type).CostCoin[0];
	}

	Dictionary<string, BuyTimeConfig> dict_ = new Dictionary<string, BuyTimeConfig>();

	void Awake()
	{
		instance_ = this;
	}

	public static BuyTimeManager GetInstance()
	{
		return instance_;
	}

	
}
