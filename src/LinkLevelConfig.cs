/*
 * One Link level, read by Load from the id, challenge, difficulty, gameTimeLength and cellScore
 * keys. LinkManager keys it by ID; Difficulty picks the phrases the level plays.
 */
using UnityEngine;
using MiniJson;

public class LinkLevelConfig
{
	private int id_;
	private int challenge_;
	private int difficulty_;
	private int gameTimeLength_;
	private int cellScore_;

	public LinkLevelConfig()
	{
	}

	public void Load(JsonValue json)
	{
		id_ = json.Get("id").GetInt();
		challenge_ = json.Get("challenge").GetInt();
		difficulty_ = json.Get("difficulty").GetInt();
		gameTimeLength_ = json.Get("gameTimeLength").GetInt();
		cellScore_ = json.Get("cellScore").GetInt();
	}

	public int ID
	{
		get { return id_; }
	}

	public int Difficulty
	{
		get { return difficulty_; }
	}

	public int GameTimeLength
	{
		get { return gameTimeLength_; }
	}

	public int CellScore
	{
		get { return cellScore_; }
	}
}
