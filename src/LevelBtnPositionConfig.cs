/*
 * Holds a map from each key of a JSON object to the list of strings in that key's array value.
 * Init fills it and PositionsListDic reads it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelBtnPositionConfig : MonoBehaviour
{
	private Dictionary<string, List<string>> positionsListDic_ = new Dictionary<string, List<string>> ();
    public LevelBtnPositionConfig()
    {
    }

    public Dictionary<string, List<string>> PositionsListDic
	{
        get { return positionsListDic_;}
    }

    public void Init(MiniJson.JsonValue json)
    {
		int len = json.GetLength();

		string[] keys = json.GetKeys();     

		for (int i = 0; i < len;++i) {
			MiniJson.JsonValue positionsJson = json.Get (keys[i]);
			List<string> positionsInfo = new List<string>();
			int count = positionsJson.GetLength();
			for (int j=0;j <count;++j) {
				string pos = positionsJson.Get(j).GetString();
				positionsInfo.Add(pos);
			}
			// Dictionary.Add throws if the key already exists, so a second Init on the same
			// instance fails at the first repeated key.
			positionsListDic_.Add(keys[i],positionsInfo);
		}
	}
}
