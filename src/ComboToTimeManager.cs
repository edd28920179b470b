/*
 * Loads the combo config file once on first use, mapping each top-level key (a game mode) to a
 * ComboToTimeConfig. It then returns the entry for a requested mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboToTimeManager {

	//要读取的文件。
	private const string FILE_PATH = "ComboToTimeConfig";

	//游戏模式和配制 的 映射
	Dictionary<string,ComboToTimeConfig> configMap_ = new Dictionary<string, ComboToTimeConfig>();

		
	private ComboToTimeManager ()
	{
	}
	
	//实例。
	private static ComboToTimeManager instance_ = null;
	public static ComboToTimeManager Instance()
	{
		if(instance_==null) instance_ = new ComboToTimeManager();
		return instance_;		
	}
	
	//初始化数据
	private void InitDataConfig()
	{
		MiniJson.JsonValue json = HTUtility.LoadJsonConfig(FILE_PATH);
						
		string[] keySet = json.GetKeys();
		
		foreach(string strKey in keySet)
		{
			MiniJson.JsonValue modeJson = json.Get(strKey);
			
			ComboToTimeConfig config = new ComboToTimeConfig();
			config.Load(modeJson);
			
			configMap_[strKey] = config;
		}
		
	}	
	
	//通过游戏的模式得到
	public ComboToTimeConfig GetConfigByModel(string gameModel)
	{				
		// Loads on first use. A file with no keys leaves the map empty, so the file is read again
		// on each call.
		if(configMap_.Count<=0){
			InitDataConfig ();
		}
		
		ComboToTimeConfig config = null;
		if(configMap_.TryGetValue (gameModel,out config))
		{
			return config;
		}
		// Unknown modes are logged and give null.
		Debug.Log(gameModel+"找不到对应值！");
		return null;		
	}
}
