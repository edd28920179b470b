/*
 * Maps score ranges written as "min,max" strings to their evaluation and coin reward, as loaded
 * from a JSON array.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class TranscriptContrastConfig
{
    //某个范围值对应的奖励与评价
    Dictionary<string, TranscriptContrast> rangeDict = new Dictionary<string, TranscriptContrast>();

    public void Load(JsonValue json)
    {
        for (int i = 0; i < json.GetLength(); i++)
        {
            JsonValue v = json.Get(i);
            TranscriptContrast info = new TranscriptContrast();
            info.RewardCoin = v.Get("rewardCoin").GetInt();
            info.Evaluate = v.Get("evaluate").GetString();
            // A repeated range string replaces the earlier entry.
            rangeDict[v.Get("range").GetString()] = info;
        }
    }
    //获取分值所在范围对应的奖励与评价
    public TranscriptContrast GetRangeValue(int value)
    {
        TranscriptContrast contr = null;
        foreach (var v in rangeDict)
        {
            string str = v.Key;
            string[] strArr = str.Split(',');
            int[] minAndMax = new int[strArr.Length];
            minAndMax[0] = int.Parse(strArr[0]);
            minAndMax[1] = int.Parse(strArr[1]);
            if (value <= minAndMax[1] && value >= minAndMax[0])
            {
                contr = v.Value;
            }
        }
        return contr;
    }

}
