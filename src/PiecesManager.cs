/*
 * The chapter exams: how many questions a chapter's exam asks (its gross) and how many right
 * answers pass it, loaded on first use from the pieces table's id, examGross and examPassNum keys.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class PiecesManager
{
	const string CONFIG_PATH = "GameConfigPieces";

	private static Dictionary<int, int> examGross_ = new Dictionary<int, int>();
	private static Dictionary<int, int> examPassNum_ = new Dictionary<int, int>();

	private static void InitConfig()
	{
		JsonValue list = HTUtility.LoadJsonConfig(CONFIG_PATH).Get("root");
		for (int i = 0; i < list.GetLength(); i++)
		{
			JsonValue item = list.Get(i);
			int id = item.Get("id").GetInt();
			examGross_[id] = item.Get("examGross").GetInt();
			examPassNum_[id] = item.Get("examPassNum").GetInt();
		}
	}

	public static int GetExamGross(int chapterId)
	{
		if (examGross_.Count <= 0)
		{
			InitConfig();
		}
		int num = 0;
		examGross_.TryGetValue(chapterId, out num);
		return num;
	}

	public static int GetExamPassNum(int chapterId)
	{
		if (examPassNum_.Count <= 0)
		{
			InitConfig();
		}
		int num = 0;
		examPassNum_.TryGetValue(chapterId, out num);
		return num;
	}
}
