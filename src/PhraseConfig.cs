/*
 * One idiom of the phrase table, read by Load from the id, name, mean and from keys: its text,
 * what it means and where it comes from.
 */
using UnityEngine;
using MiniJson;

public class PhraseConfig
{
	private int id_;
	private string name_ = string.Empty;
	private string mean_ = string.Empty;
	private string from_ = string.Empty;

	public PhraseConfig()
	{
	}

	public void Load(JsonValue json)
	{
		id_ = json.Get("id").GetInt();
		name_ = json.Get("name").GetString();
		mean_ = json.Get("mean").GetString();
		from_ = json.Get("from").GetString();
	}

	public int ID
	{
		get { return id_; }
	}

	public string Name
	{
		get { return name_; }
	}

	public string Mean
	{
		get { return mean_; }
	}

	public string From
	{
		get { return from_; }
	}
}
