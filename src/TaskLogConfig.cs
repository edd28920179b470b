/*
 * Holds one task-log entry (id, name, value, coin-star count) and converts it from and to JSON.
 */
using UnityEngine;
using MiniJson;

public class TaskLogConfig
{
    private int id_;

    public int ID
    {
        get { return id_; }
        set { id_ = value; }
    }

    private string name_;

    public string Name
    {
        get { return name_; }
        set { name_ = value; }
    }

    private int value_;

    public int Value
    {
        get { return value_; }
        set { value_ = value; }
    }

    private int coinStar_;

    public int CoinStar
    {
        get { return coinStar_; }
        set { coinStar_ = value; }
    }

    public TaskLogConfig()
    {
    }

    /// <summary>
    /// Reads id, value and coinStar only. Name is not loaded here but is written by ToJson, so it
    /// must be set through the property.
    /// </summary>
    public void Load(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        value_ = json.Get("value").GetInt();
        coinStar_ = json.Get("coinStar").GetInt();
    }

    public JsonValue ToJson()
    {
        JsonValue o = JsonValue.Object();
        o.Add("id", id_);
        o.Add("name", name_);
        o.Add("value", value_);
        o.Add("coinStar", coinStar_);
        return o;
    }
}
