/*
 * Base bag item that holds an ID, group, count and an optional operation and data string. It is
 * built either from a config entry or from a JSON record. Count changes here only touch memory;
 * BagCell overrides them to also save. Name and Desc resolve localized text in two steps through
 * LanguageManager.
 */
using UnityEngine;

/// <summary>
/// 背包格基类的值。
/// </summary>
public class BagCellBase {


	protected int id_;		/** 物品的ID */
	protected int groupID_=-1;	/** 物品的组别ID */
	private BagOpe bagOpe_;	/** 返回信息的状态 */
	
	private string data_;
	
	protected int num_;		/** 物品的数量 */
	
	protected static string ICON_NAME_FORMAT = "/{0}|";
	
	
	public BagCellBase(){}

	public BagCellBase(BagCellConfig config)
	{
		this.id_=config.ID;
		this.groupID_=config.GroupID;
	}

	public BagCellBase(MiniJson.JsonValue json)
	{
		id_ = json.Get ("id").GetInt ();
		// The group comes from BagManager's loaded config, not from the record, so BagManager must
		// exist with its config loaded; an unknown ID gives BagGroupType.NONE.
		groupID_=(int)BagManager.GetInstance().GetBagCellGroupType((BagType)id_);
		// System.Enum.Parse throws when the ope text matches no BagOpe name.
		bagOpe_ = (BagOpe)System.Enum.Parse (typeof(BagOpe), json.Get ("ope").GetString ());
		num_ = json.Get ("num").GetInt ();
		data_ = json.Get ("data").GetString ();
	}

	/// <summary>
	/// Only id and num are written, which is the shape BagManager.Save stores and LoadJson reads
	/// back.
	/// </summary>
	public MiniJson.JsonValue ToJson ()
	{
		MiniJson.JsonValue json = MiniJson.JsonValue.Object ();
		json.Add ("id",id_);
		json.Add("num",num_);

		return json;
	}
	
	public int ID {
		get { return id_; }
	}


	public BagType Type{
		get{ return (BagType)id_;}
	}
		
	public int GroupID{
		get{ return groupID_;}
	}
	
	public string Data {
		get{ return data_; }
		set{ data_ = value; }
	}

	public BagOpe BagOpe {
		get{ return bagOpe_; }
		set{ bagOpe_ = value; }
	}
	
	public virtual int Num{
		get{ return num_; } 
		set{ num_ = value; } 
	}

	public virtual void AddNum(int value)
	{
		if (value<=0) return;
		
		num_+=value;
	}
	
	public virtual void DecNum(int value)
	{
		if (value<=0) return;
		
		num_-=value;		
		// Clamps at zero: a count of 3 with DecNum(5) leaves 0.
		num_=Mathf.Max(num_,0);
	}
	
	/// <summary>
	/// 得到物品名称
	/// </summary>
	/// <value>The name.</value>
	public string Name {
		get{ 			
			// The localized bagcell_name text is a format pattern; it is filled with id_ and the
			// result is looked up again as a key.
			string key = LanguageManager.GetInstance ().GetText (LanguageBagKey.bagcell_name.ToString()); 
			string name = string.Format (key,id_);	
			return LanguageManager.GetInstance ().GetText (name); 
		}
	}
	
	/// <summary>
	/// 得到物品描述
	/// </summary>
	/// <value>The desc.</value>
	public string Desc {
		get{ 
			string key = LanguageManager.GetInstance().GetText(LanguageBagKey.bagcell_desc.ToString()); 
			string desc = string.Format(key,id_);			
			return LanguageManager.GetInstance().GetText(desc); 
		}
	}
	
	
	/// <summary>
	/// 得到物品spriteName
	/// </summary>
	/// <value>The spriteName.</value>
	public string SpriteName {
		get{ return id_.ToString(); }
	}
	
	/// <summary>
	/// 得到物品icon名称名称
	/// </summary>
	/// <value>The name.</value>
	public string IconName {
		// An id of 5 gives "/5|".
		get{ return string.Format(ICON_NAME_FORMAT,id_); }
	}
}
