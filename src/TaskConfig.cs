/*
 * One achievement or daily task, read by Load from the id, values and rewards keys. ID is a TaskType (or
 * DayTaskType) value; values holds the progress each star needs, in rising order, so a daily task
 * with values [3] earns its one star at a progress of 3; rewards holds the coins each star pays.
 * TaskManager fills in the player's progress (CurValue) and the stars already rewarded (CoinStar).
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class TaskConfig
{
	private int id_;
	private List<int> values_ = new List<int>();
	private List<int> rewards_ = new List<int>();
	private TaskSumPoint point_;
	private int coinStar_;
	private int curValue_;

	public TaskConfig()
	{
	}

	public void Load(JsonValue json)
	{
		id_ = json.Get("id").GetInt();
		JsonValue values = json.Get("values");
		for (int i = 0; i < values.GetLength(); i++)
		{
			values_.Add(values.Get(i).GetInt());
		}
		JsonValue rewards = json.Get("rewards");
		for (int i = 0; i < rewards.GetLength(); i++)
		{
			rewards_.Add(rewards.Get(i).GetInt());
		}
	}

	public int ID
	{
		get { return id_; }
	}

	public TaskSumPoint Point
	{
		get { return point_; }
		set { point_ = value; }
	}

	public int CoinStar
	{
		get { return coinStar_; }
		set { coinStar_ = value; }
	}

	public int CurValue
	{
		get { return curValue_; }
		set { curValue_ = value; }
	}

	public int CurStar
	{
		get { return JudgeValue(curValue_); }
	}

	public int MaxStar
	{
		get { return values_.Count; }
	}

	/// <summary>
	/// The progress the next star needs (the last star's once all are reached).
	/// </summary>
	public int NextValue
	{
		get { return values_[Mathf.Min(CurStar, values_.Count - 1)]; }
	}

	/// <summary>
	/// The coins that the stars after those rewarded, up to star, pay.
	/// </summary>
	public int GetReward(int star)
	{
		int coins = 0;
		for (int i = coinStar_; i < star && i < rewards_.Count; i++)
		{
			coins += rewards_[i];
		}
		return coins;
	}

	/// <summary>
	/// A star is reached but its reward not yet taken.
	/// </summary>
	public bool IsCanRecieve
	{
		get { return CurStar > coinStar_; }
	}

	/// <summary>
	/// The number of stars a progress of value reaches.
	/// </summary>
	public int JudgeValue(int value)
	{
		int star = 0;
		foreach (int v in values_)
		{
			if (value >= v)
			{
				star++;
			}
		}
		return star;
	}
}
