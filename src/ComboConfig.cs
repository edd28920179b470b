/*
 * One level of a combo bar, read by Load from the id, count, add and degen keys of a config's
 * "combo" array. ID numbers the level from 1, Count is the combos the level needs, Add the bonus
 * it gives, and Degen the seconds before the bar decays.
 */
using UnityEngine;
using MiniJson;

public class ComboConfig
{
	private int id_;
	private int count_;
	private float add_;
	private int degen_;

	public ComboConfig()
	{
	}

	public void Load(JsonValue json)
	{
		id_ = json.Get("id").GetInt();
		count_ = json.Get("count").GetInt();
		add_ = json.Get("add").GetFloat();
		degen_ = json.Get("degen").GetInt();
	}

	public int ID
	{
		get { return id_; }
	}

	public int Count
	{
		get { return count_; }
	}

	public float Add
	{
		get { return add_; }
	}

	public int Degen
	{
		get { return degen_; }
	}
}
