/*
 * Loads a JSON config of canned SDK replies and serves them by command name, standing in for
 * platform responses when running locally.
 */
using UnityEngine;
using MiniJson;
using System.Collections.Generic;

public class QQSDKLocalReflect
{
    private static QQSDKLocalReflect instance_;
    private static string CONFIG_PATH = "GameConfigLocalSDK";
    private Dictionary<string, JsonValue> data_ = new Dictionary<string, JsonValue>();

    public static QQSDKLocalReflect GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new QQSDKLocalReflect();
        }
        return instance_;
    }

    /// <summary>
    /// Each root entry is stored under its "command" string, and a later entry with the same
    /// command replaces an earlier one. This must run before GetCommandLocal can find any entry.
    /// </summary>
    public void LoadConfig()
    {
        Debug.Log("[QQSDK QQSDKLocalReflect.LoadConfig]");
		JsonValue json = HTUtility.LoadJsonConfig( CONFIG_PATH );
		JsonValue root = json.Get("root");
		for(int i=0; i<root.GetLength(); ++i)
		{
			JsonValue command = root.Get(i);
			string commandType = command.Get("command").GetString();
			data_[commandType] = command;
		}
    }

    /// <summary>
    /// Serializes the whole stored entry, including its "command" field, back into a JSON string
    /// for SDKCallbackContr.
    /// </summary>
    public string GetCommandLocal(string command)
    {
        string jsonString;
        JsonValue json = null;

        if (!data_.TryGetValue(command, out json))
        {
        }
        jsonString = JsonUtility.ToString(json);
        Debug.Log("[QQSDK QQSDKLocalReflect.GetCommandLocal][Key]" + command + "[string]" + jsonString);
        return jsonString;
    }
}
