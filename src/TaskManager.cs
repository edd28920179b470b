/*
 * Loads the daily task, achievement and dialogue tables in Awake and serves as a scene singleton.
 * UpdateTask writes a new value into the shared TaskLog, compares the star count JudgeValue gives
 * with the config's CurStar, and queues a TaskNotify for each newly earned step. NofityNew drains
 * that queue one item every two seconds, calling every delegate registered through AddNotify.
 * ProgressTask reloads the log, copies its values into every config, registers the tip and counter
 * handlers once, and starts the per-minute play-time counter once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJson;

public class TaskManager : MonoBehaviour
{
    const string TALK_CONFIG_PATH = "TalkConfig";

    private static TaskManager instance_;

    private Dictionary<int, TaskConfig> taskData_ = new Dictionary<int, TaskConfig>();
    static string TASK_CONFIG_PATH = "GameConfigTask";
    private Dictionary<int, TaskConfig> achieveData_ = new Dictionary<int, TaskConfig>();
    static string Achieve_CONFIG_PATH = "GameConfigAchieve";
    private Dictionary<string, TalkConfig> TalksMap_ = new Dictionary<string, TalkConfig>();

    /// <summary>
    /// The one TaskLog that every read and write in this class goes through.
    /// </summary>
    private TaskLog logCache_ = new TaskLog();

    /// <summary>
    /// Set while a NofityNew loop is running, so that a second call returns instead of draining the
    /// queue in parallel.
    /// </summary>
    private bool bNotifying = false;
    private Queue<TaskNotify> notifyQueue_ = new Queue<TaskNotify>();
    List<NotifyDelegate> nofityFuncList_ = new List<NotifyDelegate>();

    void Awake()
    {
        // The instance is set before the tables load, so other objects' Start code can use
        // GetInstance.
        instance_ = this;
        LoadTaskConfig();
        LoadAchieveConfig();
        LoadTalksConfig();
        Debug.Log("[TaskManager] Load ------------------------------------");
    }

    public static TaskManager GetInstance()
    {
        return instance_;
    }
    /// <summary>
    /// 任务表
    /// </summary>
    private void LoadTaskConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(TASK_CONFIG_PATH);
        JsonValue list = json.Get("root");
        for (int i = 0; i < list.GetLength(); i++)
        {
            TaskConfig config = new TaskConfig();
            config.Load(list.Get(i));
            config.Point = TaskSumPoint.DayTask;

            // Entries are keyed by ID, so a repeated ID keeps the last row. Every row here is
            // tagged as a daily task.
            taskData_[config.ID] = config;
        }
    }
    /// <summary>
    /// 成就表
    /// </summary>
    private void LoadAchieveConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(Achieve_CONFIG_PATH);
        JsonValue list = json.Get("root");
        for (int i = 0; i < list.GetLength(); i++)
        {
            TaskConfig config = new TaskConfig();
            config.Load(list.Get(i));
            config.Point = TaskSumPoint.Achieve;
            achieveData_[config.ID] = config;
        }
    }
    /// <summary>
    /// 对话表
    /// </summary>
    private void LoadTalksConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(TALK_CONFIG_PATH);
        string[] keys = json.GetKeys();
        foreach (string k in keys)
        {
            JsonValue v = json.Get(k);

            TalkConfig talk = new TalkConfig(v);
            // Keys are the JSON object's keys, which GetTalkConfig looks up by AchieveTalkType
            // name.
            TalksMap_[k] = talk;
        }
    }

    public Dictionary<int, TaskConfig> GetAchieveData()
    {
        return achieveData_;
    }
    public Dictionary<int, TaskConfig> GetDayTaskData()
    {
        return taskData_;
    }
    public TaskLog GetLog()
    {
        return logCache_;
    }
    /// <summary>
    /// 刷新任务进度
    /// </summary>
    public void ProgressTask()
    {
        logCache_.Read();

        foreach (TaskConfig config in achieveData_.Values)
        {
            // Achievement IDs are used directly as TaskType values to index the log.
            TaskType type = (TaskType)config.ID;
            config.CoinStar = logCache_.GetTotalCoinStar(type);
            config.CurValue = logCache_.GetTotalValue(type);
            //更新已完成成就数量
            finishedTaskNum_ = config.IsCanRecieve ? finishedTaskNum_+1: finishedTaskNum_;
        }

        foreach (TaskConfig config in taskData_.Values)
        {
            // Daily task IDs are cast to DayTaskType to read the daily part of the log.
            DayTaskType type = (DayTaskType)config.ID;
            config.CoinStar = logCache_.GetDayTaskCoinStar(type);
            config.CurValue = logCache_.GetDayTaskValue(type);
            //更新已完成任务数量
            finishedTaskNum_ = config.IsCanRecieve ? finishedTaskNum_ + 1 : finishedTaskNum_;
        }
        // The guard makes the two handlers register on the first call only; later calls just
        // refresh values.
        if (bAddNotify)
        {
            AddNotify((point, type, value) =>
                {
                    if (point == TaskSumPoint.Achieve)
                    {
                        string achieveKey = string.Format(LanguageManager.GetInstance().GetText(LanguageTaskKey.task_achieve_name.ToString()), (int)type);
                        string nameAchieve = LanguageManager.GetInstance().GetText(achieveKey);
                        // value is a zero-based star index, so + 1 shows the star number.
                        TopTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageTaskKey.task_notify_achieve.ToString()), nameAchieve, value + 1));
                    }
                    else
                    {
                        string taskKey = string.Format(LanguageManager.GetInstance().GetText(LanguageTaskKey.task_daytask_name.ToString()), (int)type);
                        string nameTask = LanguageManager.GetInstance().GetText(taskKey);
                        TopTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageTaskKey.task_notify_daytask.ToString()), nameTask));
                    }
                    AudioManager.GetInstance().PlayClipAtCamera("questcomplete");
                });
            AddNotify((point, type, value) =>
                {
                    ++finishedTaskNum_;
                });
            bAddNotify = false;
        }

        // Starts the play-time counter on the first call only.
        if (startTime)
        {
            StartCoroutine("SumGameTimePass");
            startTime = false;
        }

    }
    bool bAddNotify = true;
    bool startTime = true;
    int nowTime = 0;
    /// <summary>
    /// After every 60 s, adds 1 to the GameTime total and starts a fresh copy of itself, so the
    /// count runs for as long as this object is active.
    /// </summary>
    IEnumerator SumGameTimePass()
    {
        yield return new WaitForSeconds(60f);
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~时间统计！" + ++nowTime);
        UpdateTaskAdd(TaskType.GameTime, 1);
        StartCoroutine(SumGameTimePass());
    }

    /// <summary>
    /// Adds to the stored total. For example, a stored 4 plus 1 becomes a call to UpdateTask with
    /// 5.
    /// </summary>
    public void UpdateTaskAdd(TaskType type, int addValue)
    {
        int score = logCache_.GetTotalValue(type);
        score += addValue;
        UpdateTask(type, score, false);
    }

    public delegate void TaskNumChgDelegate(int value);

    /// <summary>
    /// 通知 回调委托
    /// </summary>
    /// <param name="point"></param>
    /// <param name="type">任务类型</param>
    /// <param name="value">通知第几颗</param>
    public delegate void NotifyDelegate(TaskSumPoint point, TaskType type, int value);

    /// <summary>
    /// 获取任务数量
    /// </summary>
    public int FinishedTaskNum
    {
        // Recomputed on every read by counting configs whose reward can be claimed across both
        // tables. It does not use finishedTaskNum_.
        get
        {
            int count = 0;
            foreach (TaskConfig item in achieveData_.Values)
            {
                count = item.IsCanRecieve ? count + 1 : count;
            }
            foreach (TaskConfig item in taskData_.Values)
            {
                count = item.IsCanRecieve ? count + 1 : count;
            }
            return count;
        }
    }
    /// <summary>
    /// 已经完成任务数量
    /// </summary>
    private int finishedTaskNum_;

    /// <summary>
    /// 更新任务并通知
    /// </summary>
    public void UpdateTask(TaskType type, int value, bool force = false)
    {
        // Without force, only a value strictly above the stored total gets through. For example, a
        // stored 5 with a new 5 returns here.
        if (!force && logCache_.GetTotalValue(type) >= value)
        {
            Debug.Log("XX" + logCache_.GetTotalValue(type));
            return;
        }
        logCache_.SetValue(type, value);

        TaskConfig achieveConfig = GetAchieveConfig(type);
        if (achieveConfig != null)
        {
            int newAchieve = achieveConfig.JudgeValue(value);
            if (newAchieve != achieveConfig.CurStar)
            {
                // Queues one notice per newly reached star. For example, CurStar 1 and newAchieve
                // 3 queue indexes 1 and 2. A lower star count queues nothing.
                for (int i = achieveConfig.CurStar; i < newAchieve; i++)
                {
                    Debug.Log("XX" + i);
                    notifyQueue_.Enqueue(new TaskNotify(TaskSumPoint.Achieve, type, i));
                }
            }
            achieveConfig.CurValue = value;
        }

        // The achievement type is cast to DayTaskType, so a daily task is matched only when it
        // shares that numeric ID.
        TaskConfig dayTaskConfig = GetTaskConfig((DayTaskType)type);
        if (dayTaskConfig != null)
        {
            int dayValue = logCache_.GetDayTaskValue((DayTaskType)type);
            int dayStar = dayTaskConfig.JudgeValue(dayValue);
            if (dayStar != dayTaskConfig.CurStar)
            {
                // Daily tasks send a single notice with value 0 when their star count changes to 1
                // or more.
                if (dayStar >= 1)
                {
                    notifyQueue_.Enqueue(new TaskNotify(TaskSumPoint.DayTask, type, 0));
                }
            }
            dayTaskConfig.CurValue = dayValue;
        }

        // Started after every update; the bNotifying guard keeps only one loop draining the queue.
        StartCoroutine(NofityNew());
    }
    /// <summary>
    /// 添加通知
    /// </summary>
    /// <param name="func"></param>
    public void AddNotify(NotifyDelegate func)
    {
        nofityFuncList_.Add(func);
    }
    /// <summary>
    /// 去掉通知
    /// </summary>
    /// <param name="func"></param>
    public void RemoveNotify(NotifyDelegate func)
    {
        // The break matters: removing from the list while foreach keeps going over it would throw
        // on the next step. Only the first matching delegate is removed.
        foreach (NotifyDelegate notify in nofityFuncList_)
        {
            if (notify == func)
            {
                nofityFuncList_.Remove(notify);
                break;
            }
        }
    }

    IEnumerator NofityNew()
    {
        if (bNotifying)
        {
            yield break;
        }
        bNotifying = true;
        // Items queued while this loop waits are picked up by the same loop. Each item is followed
        // by a 2 s pause before the next.
        while (notifyQueue_.Count != 0)
        {
            TaskNotify notify = notifyQueue_.Dequeue();
            foreach (NotifyDelegate func in nofityFuncList_)
            {
                if (func != null)
                {
                    func(notify.point, notify.type, notify.value);
                }
            }
            yield return new WaitForSeconds(2);
        }
        bNotifying = false;
    }

    public TaskConfig GetAchieveConfig(TaskType type)
    {
        TaskConfig config = null;
        // Returns null for an unknown type after logging it, so callers must check.
        if (!achieveData_.TryGetValue((int)type, out config))
        {
            Debug.Log("TaskManager GetAchieveConfig Error " + type.ToString());
        }
        return config;
    }
    public TaskConfig GetTaskConfig(DayTaskType type)
    {
        TaskConfig config = null;
        if (!taskData_.TryGetValue((int)type, out config))
        {
            Debug.Log("TaskManager GetTaskConfig Error " + type.ToString());
        }
        return config;
    }

    public TalkConfig GetTalkConfig(AchieveTalkType type)
    {
        TalkConfig config = null;
        if (!TalksMap_.TryGetValue(type.ToString(), out config))
        {
            Debug.Log("TaskManager GetTalkConfig Error " + type.ToString());
        }
        return config;
    }

    public void TextTalkPlay(AchieveTalkType type, UIEventListener.VoidDelegate callFunc = null)
    {
        int value = logCache_.GetTotalValue((TaskType)type);
        // Shows the dialogue only when the total for that type is exactly 1, the first occurrence.
        // Otherwise the callback runs at once with null.
        if (value == 1)
        {
            TalkConfig config = GetTalkConfig(type);
            TalkPanel.Create(config, callFunc);
        }
        else
        {
            if (callFunc != null)
            {
                callFunc(null);
            }
        }
    }
}

/// <summary>
/// One queued notice. value is the star index for achievements and 0 for daily tasks.
/// </summary>
public class TaskNotify
{
    public TaskSumPoint point;
    public TaskType type;
    public int value;

    public TaskNotify(TaskSumPoint pt, TaskType tp, int vl)
    {
        point = pt;
        type = tp;
        value = vl;
    }
}
