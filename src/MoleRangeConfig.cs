/*
 * A weighted random table keyed by number ranges. Load reads each entry's "range" string and its
 * list of Value/Weight pairs, and sums the weights per range. GetRangeValue finds the ranges that
 * contain the input and draws a value with probability proportional to its weight.
 */
using System.Collections.Generic;
using MiniJson;
using UnityEngine;

public class MoleRangeConfig
{
    private class RangeConfig
    {
        public int totalWeight;
        public Dictionary<int, int> dict = new Dictionary<int, int>();
    }

    private Dictionary<string, RangeConfig> rangeDict = new Dictionary<string, RangeConfig>();

    public MoleRangeConfig()
    {
    }

    public void Load(JsonValue json)
    {

        for (int i = 0; i < json.GetLength(); i++)
        {
            var it = json.Get(i);
            RangeConfig rangeConfig = new RangeConfig();
            // A range string is used as the key, so a later entry with the same string replaces
            // the earlier one.
            rangeDict[it.Get("range").GetString()] = rangeConfig;

            var rv = it.Get("rangeValue");
            for (int j = 0; j < rv.GetLength(); j++)
            {
                var s = rv.Get(j);
                rangeConfig.dict[s.Get("Value").GetInt()] = s.Get("Weight").GetInt();
                rangeConfig.totalWeight += s.Get("Weight").GetInt();
            }
        }
    }

    public int GetRangeValue(int value)
    {
        int res = -1;
        foreach (var kv in rangeDict)
        {
            string str = kv.Key;
            string[] ss = str.Split(',');
            int[] range = new int[ss.Length];
            // The key must split into at least two comma parts, and both bounds are inclusive. The
            // key is parsed again on every call.
            range[0] = int.Parse(ss[0]);
            range[1] = int.Parse(ss[1]);
            if (value <= range[1] && value >= range[0])
            {
                var v = kv.Value;
                // Example: values {5: weight 1, 7: weight 3} give a total of 4, and random falls
                // in 0–3. A draw of 0 picks 5, and 1 to 3 pick 7.
                int random = UnityEngine.Random.Range(0, v.totalWeight);
                int anotherTotal = 0;
                foreach (var item in v.dict)
                {
                    var weight = item.Value + anotherTotal;
                    if (random >= anotherTotal && random < weight)
                    {
                        res = item.Key;
                        break;
                    }
                    anotherTotal += item.Value;
                }
            }
        }
        // Returns -1 when no range contains the value. When several ranges contain it, the draw
        // from the last match is returned.
        return res;
    }
}
