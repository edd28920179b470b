/*
 * Keeps a per-player list of JSON result records, each holding type, evaluation, chapter, story
 * and level. Each record is saved to a file whose name is the prefix plus the player's GpId.
 * LoadJson reads that file back into the list, and Save writes the list as {"root": [...]}.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class TranscriptLogManager : MonoBehaviour
{


    private static TranscriptLogManager instance_;

    /// <summary>
    /// Depends on PlayerInfo's GpId, so it must be known before any load or save.
    /// </summary>
    private string FilePath
    {
        get
        {
            return LOG_PATH + PlayerInfo.GetInstance().GpId;
        }
    }
    private List<JsonValue> data_ = new List<JsonValue>();

    void Awake()
    {
        instance_ = this;
    }

    public static TranscriptLogManager GetInstance()
    {
        return instance_;
    }

    /// <summary>
    /// Builds one record, appends it and writes the whole file at once.
    /// </summary>
    public void LoadLog(GameType type, string evaluate,int chapter,int story,int level)
    {
        JsonValue json = JsonValue.Object();
        json.Add("type", (int)type);
        json.Add("evaluate", evaluate);
        json.Add(NetUtility.CHAPTER, chapter);
        json.Add(NetUtility.STORY, story);
        json.Add("level", level);
        data_.Add(json);
        Save();
    }


    const string LOG_PATH = "transcriptLog_";

    /// <summary>
    /// Only logs. RequestSuccess and RequestFail are not wired to any request in this class.
    /// </summary>
    public void Request()
    {
        Debug.Log("[TranscriptLogManager]Request");
    }

    void RequestSuccess(JsonValue json)
    {
        ClearLog();
    }

    void RequestFail(JsonValue json)
    {

    }
    /// <summary>
    /// Writes an empty root array and also clears the level-data log.
    /// </summary>
    public void ClearLog()
    {
        data_.Clear();
        Save();

        LevelDataLogManager.Instance().Clear();
    }
    /// <summary>
    /// Returns a new array holding the same record objects.
    /// </summary>
    public JsonValue GetLog()
    {
        JsonValue json = JsonValue.Array();
        foreach (JsonValue v in data_)
        {
            json.Add(v);
        }
        return json;
    }

    public void LoadJson()
    {
        // Cleared first, so a missing or null file leaves an empty list.
        data_.Clear();
        JsonValue json = HTUtility.ReadJsonFromFile(FilePath);
        if (json == null || json.IsNull())
        {
            return;
        }
        JsonValue list = json.Get("root");
        for (int i = 0; i < list.GetLength(); i++)
        {
            JsonValue v = list.Get(i);
            data_.Add(v);
        }
    }
    public void Save()
    {
        JsonValue json = JsonValue.Object();
        JsonValue array = JsonValue.Array();
        foreach (JsonValue v in data_)
        {
            array.Add(v);
        }
        json.Add("root", array);
        HTUtility.WriteJsonToFile(json, FilePath);
    }




}
