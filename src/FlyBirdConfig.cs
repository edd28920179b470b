/*
 * One FlyBird level, read by Load from the id, challenge, difficulty, totalPhraseCountInLevel,
 * cellScore, space, speed, uppower, uptime and gravity keys. Challenge and Difficulty choose the
 * phrases; Space is the distance between pillars and Speed how fast they come; Uppower, Uptime and
 * Gravity move the bird.
 */
using UnityEngine;
using MiniJson;

public class FlyBirdConfig
{
	private int level_;
	private int challenge_;
	private int difficulty_;
	private int totalPhraseCountInLevel_;
	private int cellScore_;
	private int space_;
	private float speed_;
	private float uppower_;
	private float uptime_;
	private float gravity_;

	public FlyBirdConfig()
	{
	}

	public void Load(JsonValue json)
	{
		level_ = json.Get("id").GetInt();
		challenge_ = json.Get("challenge").GetInt();
		difficulty_ = json.Get("difficulty").GetInt();
		totalPhraseCountInLevel_ = json.Get("totalPhraseCountInLevel").GetInt();
		cellScore_ = json.Get("cellScore").GetInt();
		space_ = json.Get("space").GetInt();
		speed_ = json.Get("speed").GetFloat();
		uppower_ = json.Get("uppower").GetFloat();
		uptime_ = json.Get("uptime").GetFloat();
		gravity_ = json.Get("gravity").GetFloat();
	}

	public int Level
	{
		get { return level_; }
	}

	public int Challenge
	{
		get { return challenge_; }
	}

	public int Difficulty
	{
		get { return difficulty_; }
	}

	public int TotalPhraseCountInLevel
	{
		get { return totalPhraseCountInLevel_; }
	}

	public int CellScore
	{
		get { return cellScore_; }
	}

	public int Space
	{
		get { return space_; }
	}

	public float Speed
	{
		get { return speed_; }
	}

	public float Uppower
	{
		get { return uppower_; }
	}

	public float Uptime
	{
		get { return uptime_; }
	}

	public float Gravity
	{
		get { return gravity_; }
	}
}
