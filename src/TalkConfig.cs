/*
 * One dialogue of the talk table, built from the array under its AchieveTalkType name: each line
 * is an object with the name of who speaks and the content said. TalkPanel shows the lines in
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class TalkConfig
{
	private List<string> names_ = new List<string>();
	private List<string> contents_ = new List<string>();

	public TalkConfig(JsonValue json)
	{
		for (int i = 0; i < json.GetLength(); i++)
		{
			JsonValue line = json.Get(i);
			names_.Add(line.Get("name").GetString());
			contents_.Add(line.Get("content").GetString());
		}
	}

	public int Count
	{
		get { return contents_.Count; }
	}

	public string GetName(int index)
	{
		return names_[index];
	}

	public string GetContent(int index)
	{
		return contents_[index];
	}
}
