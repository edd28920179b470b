/// <summary>
/// 关卡数据的上传新数据的管理类
/// </summary>
/// 
using System.Collections
    ;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Keeps per-player log files named by prefix plus GpId: one written for upload, and one cache of
/// data not yet uploaded. Instance creates the single manager on first use.
/// </summary>
public class LevelDataLogManager
{

    private const string LEVEL_DATA_PATH = "leveldataLog_";//上传给服务器的log日志
    private const string LEVEL_DATA_CACHE_PATH = "leveldataCacheLog_";//缓存下来的log数据日志

    private LevelDataLogManager()
    {
    }
    private static LevelDataLogManager instance_ = null;
    public static LevelDataLogManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new LevelDataLogManager();
        }
        return instance_;

    }

    /// <summary>
    /// 把json保存到文本中
    /// </summary>
    /// <param name="json"></param>
    public void WriteJsonToFile(MiniJson.JsonValue json)
    {
        HTUtility.WriteJsonToFile(json, LEVEL_DATA_PATH + PlayerInfo.GetInstance().GpId);
    }
    /// <summary>
    /// 把本地上次没上传的缓存的数据读到内存中
    /// </summary>
    public MiniJson.JsonValue ReadCacheFileToJson()
    {
        MiniJson.JsonValue json = MiniJson.JsonValue.Object();
        string filepath = LEVEL_DATA_CACHE_PATH + PlayerInfo.GetInstance().GpId;
        // Checks for the .bjs file under the writable path; when it is absent the empty object
        // above is returned, so callers can always add to the result.
        string fileName = string.Format("{0}.bjs", filepath);
        string path = HTUtility.GetWritablePath(fileName);
        if (File.Exists(path))
        {
            json = HTUtility.ReadJsonFromFile(LEVEL_DATA_CACHE_PATH + PlayerInfo.GetInstance().GpId);
        }
        return json;
    }

    /// <summary>
    /// 保存缓存到文件
    /// </summary>
    /// <param name="json"></param>
    public void SaveCache(MiniJson.JsonValue json)
    {
        HTUtility.WriteJsonToFile(json, LEVEL_DATA_CACHE_PATH + PlayerInfo.GetInstance().GpId);
    }

    /// <summary>
    /// 把新添加的数据添加到文件的后面
    /// </summary>
    public void AddDataToFile(string key, List<string> value)
    {
        // Read-modify-write of the whole cache file: each call loads it, adds the key with the
        // strings as an array and writes it all back.
        MiniJson.JsonValue json = ReadCacheFileToJson();
        MiniJson.JsonValue list = MiniJson.JsonValue.Array();
        foreach (string item in value)
        {
            list.Add(item);
        }
        json.Add(key, list);
        SaveCache(json);
    }

    /// <summary>
    /// 清理缓存
    /// </summary>
    public void Clear()
    {
        // Overwrites the cache with an empty object rather than deleting the file.
        MiniJson.JsonValue json = MiniJson.JsonValue.Object();
        SaveCache(json);
    }
}
