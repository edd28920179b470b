/*
 * Loads the store table on first demand, each item parsed by StoreConfig.LoadJson and keyed by
 * its id.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class StoreManager
{
	const string CONFIG_PATH = "GameConfigStore";

	private static StoreManager instance_ = null;

	private Dictionary<int, StoreConfig> storeData_ = new Dictionary<int, StoreConfig>();

	private StoreManager()
	{
	}

	public static StoreManager GetInstance()
	{
		if (instance_ == null)
		{
			instance_ = new StoreManager();
		}
		return instance_;
	}

	public Dictionary<int, StoreConfig> GetStoreData()
	{
		if (storeData_.Count <= 0)
		{
			JsonValue list = HTUtility.LoadJsonConfig(CONFIG_PATH).Get("root");
			for (int i = 0; i < list.GetLength(); i++)
			{
				StoreConfig config = new StoreConfig();
				config.LoadJson(list.Get(i));
				storeData_[config.ID] = config;
			}
		}
		return storeData_;
	}
}
