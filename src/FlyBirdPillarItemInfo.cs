/*
 * Pairs a block's character with the id of the phrase it came from, which IsNext compares against
 * the queue front.
 */
using System;

using UnityEngine;

public class FlyBirdPillarItemInfo
{
	public int ID 
	{ 
		get { return id_; } 
		set { id_ = value; }
	}
	
	public string Char
	{
		get { return char_; }
		set { char_ = value; }
	}

	private int id_;
	private string char_ = string.Empty;
	
	public void Init(string word, MoleInfo info)
	{
		id_ = info.ID;
		char_ = word;
	}
}
