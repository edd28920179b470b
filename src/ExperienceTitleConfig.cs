/*
 * One rank title of the experience table, read by Load from the id, level, title and head keys:
 * the chapter that earns it, its grade, its name and the head sprite shown with it.
 */
using UnityEngine;
using MiniJson;

public class ExperienceTitleConfig
{
	private int id_;
	private int level_;
	private string title_ = string.Empty;
	private string head_ = string.Empty;

	public ExperienceTitleConfig()
	{
	}

	public void Load(JsonValue json)
	{
		id_ = json.Get("id").GetInt();
		level_ = json.Get("level").GetInt();
		title_ = json.Get("title").GetString();
		head_ = json.Get("head").GetString();
	}

	public int ID
	{
		get { return id_; }
	}

	public int Level
	{
		get { return level_; }
	}

	public string Title
	{
		get { return title_; }
	}

	public string Head
	{
		get { return head_; }
	}
}
