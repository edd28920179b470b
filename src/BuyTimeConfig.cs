/*
 * Stores a count and two integer arrays, times and coin costs, which Load fills from a JSON object
 * and getter properties expose.
 */
using UnityEngine;

public class BuyTimeConfig
{
    private int count_;
    private int[] times_;
    private int[] costCoin_;

    public BuyTimeConfig()
    {
    }

    public void Load(MiniJson.JsonValue json)
    {
        // A missing or JSON-null value leaves all fields unchanged, so an instance that was never
        // loaded keeps count 0 and null arrays.
        if (json == null || json.IsNull())
        {
            return;
        }

        count_ = json.Get("count").GetInt();
        MyMathf.ParseJsonIntArray(out times_, json.Get("times"));
        MyMathf.ParseJsonIntArray(out costCoin_, json.Get("costCoin"));

    }

    public int Count{get{return count_;}}
    public int[] Times{get{return times_;}}
    public int[] CostCoin{get{return costCoin_;}}


}
