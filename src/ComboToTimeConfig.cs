/*
 * Holds one game mode's addTime and subTime values and scales a score by combo length.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboToTimeConfig {

	private int addTime_;
	private int subTime_;
	
	public const int K=12;
	
	public ComboToTimeConfig()
	{
	}

	public int AddTime {
		get {
			return addTime_;
		}
	}
	
	public int SubTime {
		get {
			return subTime_;
		}
	}	
	
	Dictionary<string,int> comboRangeMap_ = new Dictionary<string, int>();

	public void Load (MiniJson.JsonValue json)
	{
		addTime_ = json.Get ("addTime").GetInt ();
		subTime_ = json.Get ("subTime").GetInt ();
	}

	public int GetComboProportionAddScore(int maxComboNum, int corScore)
	{
		// The bonus share is combo/(combo+K), rounded up. Combo 12 with a score of 100 gives 50,
		// combo 36 gives 75, and combo 0 gives 0.
		float share = maxComboNum/(float)(maxComboNum+K);
		return ( Mathf.CeilToInt(share * corScore));
	}
}
