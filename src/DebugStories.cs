/*
 * Debug panel that reads the current player's story log file and shows its creation year and month
 * in two inputs, or deactivates itself when no log exists.
 */
using UnityEngine;
using MiniJson;

public class DebugStories : MonoBehaviour {

    private const string STORIES_DATA_PATH = "PhraseStoryLog_";

    public UIInput                      yieldInpt;
    public UIInput                      monthInpt;
    public UIButton                     setBtn;
    public UIButton                     removeBtn;

    private JsonValue                   logJson_;
    private string                      createYear_;
    private string                      createMonth_;

    private string StoriesDataPath
    {
        get
        {
            // One log file per player, named by the prefix followed by GpId.
            return STORIES_DATA_PATH + PlayerInfo.GetInstance().GpId;
        }
    }

	// Use this for initialization
	void Start () {
        GetStoriesCreateTime();
        AddBtnsListener();
	}

    private void AddBtnsListener()
    {
        EventDelegate.Add(setBtn.onClick, SetCreateTime);
        EventDelegate.Add(removeBtn.onClick, RemoveStoriesData);
    }

    private void SetCreateTime()
    {
        logJson_.Add("createTime", yieldInpt.value + "_" + monthInpt.value);
        HTUtility.WriteJsonToFile(logJson_, StoriesDataPath);
    }

    private void RemoveStoriesData()
    {
        HTUtility.RemoveFile(HTUtility.GetWritablePath(StoriesDataPath + ".bjs"));
    }

    private void GetStoriesCreateTime()
    {
        logJson_ = HTUtility.ReadJsonFromFile(StoriesDataPath);
        if(logJson_ == null || logJson_.IsNull() || logJson_.GetLength() == 0)
        {
            // A missing, null or empty log hides the whole panel and leaves the fields unset.
            gameObject.SetActive(false);
            return;
        }
        string time = logJson_.Get("createTime").GetString();
        // createTime must split on '_' into at least two parts: the first is taken as the year and
        // the second as the month.
        string[] dateTime = time.Split('_');
        createYear_ = dateTime[0];
        createMonth_ = dateTime[1];

        yieldInpt.value = createYear_;
        yieldInpt.defaultText = createYear_;
        monthInpt.value = createMonth_;
        monthInpt.defaultText = createMonth_;
    }

}
