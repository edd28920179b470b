/*
 * The player's task progress: the total value of every TaskType, and today's value of each daily
 * task, with the stars already rewarded. Read loads it from the save file taskLog_<GpId>, and
 * every SetValue and SetCoinStar writes it back. Today's values start again from zero on a new day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class TaskLog
{
	const string LOG_PATH = "taskLog_";

	private Dictionary<int, TaskLogConfig> totalLog_ = new Dictionary<int, TaskLogConfig>();
	private Dictionary<int, TaskLogConfig> dayLog_ = new Dictionary<int, TaskLogConfig>();
	private string day_ = string.Empty;
	private bool isRead_ = false;

	public TaskLog()
	{
	}

	private string FilePath
	{
		get { return LOG_PATH + PlayerInfo.GetInstance().GpId; }
	}

	private static string Today
	{
		get { return DateTime.Now.ToString("yyyy-MM-dd"); }
	}

	public void Read()
	{
		isRead_ = true;
		totalLog_.Clear();
		dayLog_.Clear();
		day_ = Today;

		JsonValue json = HTUtility.ReadJsonFromFile(FilePath);
		if (json == null || json.IsNull())
		{
			return;
		}
		LoadList(json.Get("total"), totalLog_);
		if (json.Get("day").TryGetString(string.Empty) == day_)
		{
			LoadList(json.Get("dayTask"), dayLog_);
		}
	}

	/// <summary>
	/// No request in the game serves a task log, so the save file is its only copy: after a sync
	/// the log is written under the player's synced id, the way SwitchLog moves the other logs.
	/// </summary>
	public void Download()
	{
		Debug.Log("[TaskLog]Download");
		Save();
	}

	public int GetTotalCoinStar(TaskType type)
	{
		NewDay();
		TaskLogConfig log = null;
		return totalLog_.TryGetValue((int)type, out log) ? log.CoinStar : 0;
	}

	public int GetTotalValue(TaskType type)
	{
		NewDay();
		TaskLogConfig log = null;
		return totalLog_.TryGetValue((int)type, out log) ? log.Value : 0;
	}

	public int GetDayTaskCoinStar(DayTaskType type)
	{
		NewDay();
		TaskLogConfig log = null;
		return dayLog_.TryGetValue((int)type, out log) ? log.CoinStar : 0;
	}

	public int GetDayTaskValue(DayTaskType type)
	{
		NewDay();
		TaskLogConfig log = null;
		return dayLog_.TryGetValue((int)type, out log) ? log.Value : 0;
	}

	/// <summary>
	/// Sets the total of type; what it grows by is added to today's value.
	/// </summary>
	public void SetValue(TaskType type, int value)
	{
		NewDay();
		TaskLogConfig total = GetLog(totalLog_, type);
		int add = value - total.Value;
		total.Value = value;
		if (add > 0)
		{
			GetLog(dayLog_, type).Value += add;
		}
		Save();
	}

	/// <summary>
	/// Keeps the stars rewarded: an achievement's in the total, a daily task's in today's log.
	/// </summary>
	public void SetCoinStar(TaskSumPoint point, TaskType type, int star)
	{
		NewDay();
		GetLog(point == TaskSumPoint.Achieve ? totalLog_ : dayLog_, type).CoinStar = star;
		Save();
	}

	/// <summary>
	/// Reads the log if nothing has yet, so an early change doesn't overwrite the saved log, and
	/// starts today's values again on a new day.
	/// </summary>
	private void NewDay()
	{
		if (!isRead_)
		{
			Read();
		}
		if (day_ != Today)
		{
			day_ = Today;
			dayLog_.Clear();
		}
	}

	private TaskLogConfig GetLog(Dictionary<int, TaskLogConfig> dict, TaskType type)
	{
		TaskLogConfig log = null;
		if (!dict.TryGetValue((int)type, out log))
		{
			log = new TaskLogConfig();
			log.ID = (int)type;
			log.Name = type.ToString();
			dict[log.ID] = log;
		}
		return log;
	}

	private void LoadList(JsonValue list, Dictionary<int, TaskLogConfig> dict)
	{
		for (int i = 0; i < list.GetLength(); i++)
		{
			TaskLogConfig log = new TaskLogConfig();
			log.Load(list.Get(i));
			log.Name = ((TaskType)log.ID).ToString();
			dict[log.ID] = log;
		}
	}

	private void Save()
	{
		JsonValue json = JsonValue.Object();
		json.Add("day", day_);
		json.Add("total", ToJson(totalLog_));
		json.Add("dayTask", ToJson(dayLog_));
		HTUtility.WriteJsonToFile(json, FilePath);
	}

	private JsonValue ToJson(Dictionary<int, TaskLogConfig> dict)
	{
		JsonValue array = JsonValue.Array();
		foreach (TaskLogConfig log in dict.Values)
		{
			array.Add(log.ToJson());
		}
		return array;
	}
}
