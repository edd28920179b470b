/*
 * Bag item that adds a cost from its config and saves the whole bag through BagManager after every
 * change to its count.
 */
using UnityEngine;

/// <summary>
/// 背包格的值。
/// </summary>
public class BagCell : BagCellBase {

	private int cost_;
	

	public BagCell(BagCellConfig config)
	{
		this.id_=config.ID;
		this.groupID_=config.GroupID;		
		this.cost_=config.Cost;
	}

	public int Cost{
		get{return cost_;}
	}
	
	/// <summary>
	/// Sets the count without saving, for bulk updates that end with a single Save.
	/// </summary>
	public int NumNotSave{
		get{ return num_; } 
		set{ num_ = value; } 
	}

	public override int Num{
		get{ return num_; } 
		set{ num_ = value; BagManager.GetInstance().Save(); } 
	}

	public override void AddNum(int value)
	{
		if (value<=0) return;
		
		num_+=value;
		BagManager.GetInstance().Save();
	}
	
	public override void DecNum(int value)
	{
		if (value<=0) return;
		
		num_-=value;		
		num_=Mathf.Max(num_,0);
		
		BagManager.GetInstance().Save();
	}
}
