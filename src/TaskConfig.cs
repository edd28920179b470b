/*
 * One achievement or daily task, read by Load from the id and values keys. ID is a TaskType (or
 * DayTaskType) value; values holds the progress each star needs, in rising order, so a daily task
 * with values [3] earns its one star at a progress of 3. TaskManager fills in the player's
 * progress (CurValue) and the stars already rewarded (CoinStar).
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class TaskConfig
{
	private int id_;
	private List<int> values_ = new List<int>();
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
	}

	public int ID
	{
		get { return id_; }
	}

	public TaskSumPoint Point
	{
		set { point_ = value; }
	}

	public int CoinStar
	{
		set { coinStar_ = value; }
	}

	public int CurValue
	{
		set { curValue_ = value; }
	}

	public int CurStar
	{
		get { return JudgeValue(curValue_); }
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
