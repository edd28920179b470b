/*
 * Holds one item entry from the bag config file, read by Load from the id, groupID, num and cost
 * keys. Num is the starting count used when a player has no saved bag.
 */
using UnityEngine;

public class BagCellConfig{


	private int id_;

	private int groupID_;

	private int num_;

	private int cost_;

	public BagCellConfig()
	{
	}

	public void Load (MiniJson.JsonValue json)
	{
		id_ = json. Get ("id").GetInt ();
		groupID_ = json. Get ("groupID").GetInt ();
		num_ = json.Get ("num").GetInt ();
		cost_ = json.Get("cost").GetInt();
	}

	public int ID {
		get{ return id_;}
	}
	
	public int GroupID{
		get{ return groupID_;}
	}
	
	public int Num{
		get{ return num_; }
	}

	public int Cost{
		get{ return cost_;}
	}
}
