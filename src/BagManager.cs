/*
 * Keeps the player's bag. Awake loads the item config and creates one BagCell per entry, keyed by
 * ID; a later duplicate ID replaces the earlier one. LoadJson then fills counts from the player's
 * save file, or from the config's starting counts when there is no save. Save writes every item's
 * id and num back. The save file name includes PlayerInfo's GpId, so LoadJson and Save need the
 * player to be known.
 */
using UnityEngine;
using System.Collections.Generic;

public class BagManager : MonoBehaviour {
	
	
	private static BagManager instance_;
	
	//背包中的元素字典
	Dictionary<int,BagCell> bagData_ = new Dictionary<int,BagCell>();		/** 物品列表 */
	Dictionary<int,BagCellConfig> bagConfigData_ = new Dictionary<int,BagCellConfig> ();		/** 物品配制文件 */
	
	private static string LOG_PATH = "bagLog_";	/** 背包信息保存路径配制文件*/
	private static string CONFIG_PATH = "GameConfigBagConfig";	/** 物品数据文件路径*/

	void Awake ()
	{
		instance_ = this;
		LoadConfig ();
	}
	
	public static BagManager GetInstance ()
	{
		return instance_;
	}
    
	private string FilePath{
		get
		{
			return LOG_PATH+PlayerInfo.GetInstance().GpId;
		}
	}
	
	public void LoadConfig(){
		MiniJson.JsonValue json = HTUtility.LoadJsonConfig (CONFIG_PATH); 
		
		MiniJson.JsonValue array = json.Get ("root");
		
		for(int i=0;i<array.GetLength();++i)
		{
			BagCellConfig config = new BagCellConfig();
			config.Load(array.Get (i));
			
			BagCell cell = new BagCell(config);
			bagData_[cell.ID] = cell;
			bagConfigData_[cell.ID] = config;
		}			
	}
    
	public void LoadJson(){

		MiniJson.JsonValue json = HTUtility.ReadJsonFromFile(FilePath);
		
		// First run: starting counts are set without saving per item, then written once.
		if(json==null||json.IsNull ()){
			foreach (var v in bagData_.Values) {
				v.NumNotSave = bagConfigData_[v.ID].Num;
			}
			Save ();
			return ;
		}

		
		MiniJson.JsonValue array = json.Get("root");
		
		for(int i=0;i<array.GetLength();++i){
			
			int type = array.Get(i).Get("id").GetInt();
			// Saved IDs absent from the config are dropped, and config items missing from the save
			// keep a count of zero. Each Num assignment saves the whole bag again.
			if(bagData_.ContainsKey(type)){			
				bagData_[type].Num = array.Get(i).Get("num").GetInt();
			}
		}
	}
	
	public void Save(){
		
		MiniJson.JsonValue json = MiniJson.JsonValue.Object();
		MiniJson.JsonValue array = MiniJson.JsonValue.Array();
		foreach (var v in bagData_.Values) {
			array.Add(v.ToJson());
		}		
		json.Add("root",array);
		HTUtility.WriteJsonToFile(json, FilePath);
	}
	
	/// <summary>
	/// 通过类型获取物品
	/// </summary>
	/// <returns>The bag cell list.</returns>
	public BagCell GetBagCellByID(BagType type)
	{
		BagCell cell = null;
		// Logs and returns null when the ID is unknown.
		if(!bagData_.TryGetValue ((int)type, out cell))
		{
			Debug.Log ("Error at BagManager GetBagCellByID ");
		}		
		return cell;
	}
	
	/// <summary>
	/// 获得某物品的组别ID
	/// </summary>
	/// <returns>The bag cell group I.</returns>
	/// <param name="type">Type.</param>
	public BagGroupType GetBagCellGroupType(BagType type)
	{
		BagCell cell =GetBagCellByID(type);
		if(cell!=null)
		{
			return (BagGroupType)cell.GroupID;
		}
		return BagGroupType.NONE;
	}
	
}
