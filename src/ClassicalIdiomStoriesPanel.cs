/*
 * Runs the idiom calendar. Each day of a month can unlock one randomly chosen story from the
 * PhraseStory config. Unlocked days, used ids and the first month are kept in a per-user JSON
 * file. Create calls Init, which loads the config, reads the saved time, rebuilds state from the
 * file, fills a 42-cell grid and wires the month and share buttons. Clicking a cell sets SelItem
 * and shows either the story or an unlock button. Unlocking charges coins unless the day is free,
 * picks an unused config, stores its id in the month's array and saves the file at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using MiniJson;

/// <summary> 成语帝国 </summary>
public class ClassicalIdiomStoriesPanel : MonoBehaviour
{
    /// <summary> 资源路径 </summary>
    private static string GUI_PATH = "GUI/ClassicalIdiomStoriesPanel";
    /// <summary> 表路径 </summary>
    private const string CONFIG_PATH = "PhraseStory";
    /// <summary> 存档路径 </summary>
    private const string DATA_PATH = "PhraseStoryLog_";
    /// <summary> 标题 </summary>
    public UILabel titleLb;
    /// <summary> 底板 </summary>
    public UIScrollView sView;
    /// <summary> 女说 </summary>
    public UILabel girlLab;
    /// <summary> 男说 </summary>
    public UILabel boyLab;
    /// <summary> talk对象 </summary>
    public GameObject talkObj;
    /// <summary> story对象 </summary>
    public UILabel storyLb;
    /// <summary> 开启按钮 </summary>
    public UIButton centerBtn;
    /// <summary> 开启按钮标签 </summary>
    public BJLabel centerLb;
    /// <summary> 日历网格 </summary>
    public GameObject centerGrid;
    /// <summary> 左按钮 </summary>
    public UIButton lBtn;
    /// <summary> 右按钮 </summary>
    public UIButton rBtn;
    /// <summary> 年标签 </summary>
    public UILabel yearLb;
    /// <summary> 月标签 </summary>
    public UILabel monthLb;
    /// <summary> 单项模板 </summary>
    public GameObject itemObj;
    /// <summary> 分享按钮 </summary>
    public UIButton sharaBtn;
    /// <summary> 上一次上传变化的时间 </summary>
    private long LogUploadTime_;
    /// <summary> 开启时间 </summary>
    private string createTime_;
    /// <summary> 当前显示的月 </summary>
    private DateTime curShowTime_;
    /// <summary> 上一个选中对象 </summary>
    private ClassicalIdiomCenterItem selItem_;
    /// <summary> 已开启的每个月份的成语存储 </summary>
    private System.Collections.Generic.Dictionary<string, int[]> itemsStateDic_ = new System.Collections.Generic.Dictionary<string, int[]>();
    /// <summary> 所有配置项 </summary>
    private System.Collections.Generic.Dictionary<int, ClassicalIdiomStoryConfig> configDic_ = new System.Collections.Generic.Dictionary<int, ClassicalIdiomStoryConfig>();
    /// <summary> 已用过的config的id </summary>
    private List<int> usedConfigIdList_ = new List<int>();
    /// <summary> 未用过的config的id </summary>
    private List<int> remainingConfigIdList_ = new List<int>();
    /// <summary> 每项 </summary>
    private List<ClassicalIdiomCenterItem> itemsList_ = new List<ClassicalIdiomCenterItem>();
    /// <summary> 现在时间 </summary>
    private DateTime dtNow_ = new DateTime();
    /// <summary> 开启所需成语币 </summary>
    private int idiomCoin_ = 30;

    /// <summary> dataPath </summary>
    private string DataPath { get { return DATA_PATH + PlayerInfo.GetInstance().UserId; } }
    /// <summary> 当前选中项 </summary>
    public ClassicalIdiomCenterItem SelItem
    {
        // Moves the highlight: the old selection's hotSpt is hidden and the new one's shown.
        // Assigning the current item again does nothing, and null only clears the highlight.
        set
        {
            if (selItem_ == value)
            {
                return;
            }

            if (selItem_ != null)
            {
                selItem_.hotSpt.gameObject.SetActive(false);
            }

            selItem_ = value;
            if (selItem_ != null)
            {
                selItem_.hotSpt.gameObject.SetActive(true);
            }
        }
    }

    #region 启动与初始化
    public static ClassicalIdiomStoriesPanel Create()
    {
        GameObject shell = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        ClassicalIdiomStoriesPanel panel = shell.GetComponent<ClassicalIdiomStoriesPanel>();
        panel.Init();

        return panel;
    }

    private void Init()
    {
        // The config must load first, because SetConfigIdArray and SetItemContr inside InitUI look
        // ids up in configDic_.
        InitConfig();
        SetLogUploadTime();
        InitUI();
        SetShareBtn();

        //底板
        girlLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_gril_say.ToString());
        boyLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_boy_say.ToString());
    }

    private void InitConfig()
    {
        JsonValue configJson = HTUtility.LoadJsonConfig(CONFIG_PATH);
        JsonValue json = configJson.Get("root");
        for (int i = 0; i < json.GetLength(); i++)
        {
            //读表
            JsonValue obj = json.Get(i);
            ClassicalIdiomStoryConfig config = new ClassicalIdiomStoryConfig();
            config.Init(obj);
            // Rows with the same id overwrite each other, so the last row wins.
            configDic_[config.id] = config;
        }  
    }

    private void SetLogUploadTime()
    {
        JsonValue logJson = HTUtility.ReadJsonFromFile(DataPath);
        // A missing, null or empty log file means nothing has been saved yet, so the time starts
        // at 0.
        if (logJson == null || logJson.IsNull() || logJson.GetLength() == 0)
        {
            LogUploadTime_ = 0;
        }
        else
        {
            LogUploadTime_ = logJson.Get("time").GetLong();
        }

        Debug.Log("~~~~~~~~~~~~~~~~SetLogUploadTime   " + LogUploadTime_);
    }

    /// <summary>
    /// 初始化UI
    /// </summary>
    private void InitUI()
    {
        InitData();
        SetConfigIdArray();
        SetCenterGridItems();
        SetCenterGridBtn();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        // dtNow_ starts as the default DateTime and is filled from the clock only once. The rest
        // of the panel judges "today" from this snapshot.
        if (dtNow_ == new DateTime())
        {
            dtNow_ = DateTime.Now;
        }

        curShowTime_ = dtNow_;
        JsonValue logJson = HTUtility.ReadJsonFromFile(DataPath);
        if (logJson == null || logJson.IsNull() || logJson.GetLength() == 0)
        {
            // First run: the creation month is stored as year, underscore, month, which OnLBtn
            // splits later. An all -1 array for the current month is written to disk straight
            // away.
            createTime_ = dtNow_.Year + "_" + dtNow_.Month;
            AddNowTimeToStateDic();
        }
        else
        {
            // Rebuilds every saved month's array and the used-id list from the file. createTime
            // keeps the value written on the first run.
            JsonValue json = logJson.Get("data");
            string[] keys = json.GetKeys();
            foreach (string key in keys)
            {
                JsonValue obj = json.Get(key);
                int[] status = new int[obj.GetLength()];
                for (int i = 0; i < obj.GetLength(); i++)
                {
                    status[i] = obj.Get(i).GetInt();
                }
                itemsStateDic_[key] = status;
            }

            JsonValue usedConfigIdList = logJson.Get("used");
            for (int i = 0; i < usedConfigIdList.GetLength(); i++)
            {
                usedConfigIdList_.Add(usedConfigIdList.Get(i).GetInt());
            }
            
            createTime_ = logJson.Get("createTime").GetString();
        }
    }

    /// <summary>
    /// 将当前时间加入itemsStateDic_
    /// </summary>
    private void AddNowTimeToStateDic(DateTime time = new DateTime())
    {
        // The default DateTime acts as a marker for the current month.
        DateTime monthTime = time == new DateTime() ? dtNow_ : time;
        int dayNum = DateTime.DaysInMonth(monthTime.Year, monthTime.Month);

        // The key is the year followed directly by the month, with no separator or padding, the
        // same form SetCenterGridItems and GetRemainingConfig build. The array gets one -1 per
        // day, for example 30 entries for a 30-day month. -1 marks an unopened day, and any other
        // value is the config id shown that day.
        string itemsKey = monthTime.Year + string.Empty + monthTime.Month;
        int[] itemStates = new int[dayNum];
        for (int i = 0; i < dayNum; i++)
        {
            itemStates[i] = -1;
        }
        itemsStateDic_[itemsKey] = itemStates;

        SaveLog();
    }

    private void SetConfigIdArray()
    {
        // Ids already in the saved used list are left out, so stories are not repeated until every
        // id has been handed out.
        foreach (int id in configDic_.Keys)
        {
            if (!usedConfigIdList_.Contains(id))
            {
                remainingConfigIdList_.Add(id);
            }
        }
    }

    /// <summary>
    /// 获取剩余的config
    /// </summary>
    private ClassicalIdiomStoryConfig GetRemainingConfig()
    {
        ClassicalIdiomStoryConfig config = null;
        // Once every id has been used, the pool is refilled with all ids, so stories start to
        // repeat and usedConfigIdList_ gains ids a second time.
        if (remainingConfigIdList_.Count == 0)
        {
            remainingConfigIdList_.AddRange(configDic_.Keys);
        }
        // Unity's integer Random.Range excludes the upper bound, so index always falls inside the
        // list.
        int index = UnityEngine.Random.Range(0, remainingConfigIdList_.Count);
        int id = remainingConfigIdList_[index];

        // Writes to the month currently displayed, at the selected cell's day minus one. selItem_
        // must be set and its DayNum must be at least 1.
        string itemsKey = curShowTime_.Year + string.Empty + curShowTime_.Month;
        int[] itemStates = itemsStateDic_[itemsKey];
        itemStates[selItem_.DayNum - 1] = id;
        itemsStateDic_[itemsKey] = itemStates;

        remainingConfigIdList_.Remove(id);
        usedConfigIdList_.Add(id);
        config = configDic_[id];

        //存储
        long time = HTUtility.DateTimeToUnixTime(DateTime.Now);
        LogUploadTime_ = time;
        SaveLog();
        return config;
    }
    #endregion

    #region 按钮
    /// <summary>
    /// 中间部分按钮的初始化
    /// </summary>
    private void SetCenterGridBtn()
    {
        EventDelegate.Add(lBtn.onClick, OnLBtn);
        EventDelegate.Add(rBtn.onClick, OnRBtn);
    }

    /// <summary>
    /// 刷新中间部分phrase和滚动栏
    /// </summary>
    private void FreshSViewAndCenterBtn()
    {
        // Goes back to the talk view with nothing selected and the unlock button hidden.
        ShowTalk();
        SelItem = null;
        centerBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void SetBuyBtn()
    {
        centerBtn.gameObject.SetActive(true);

        // Free days show the learn caption and paid days show the coin cost through GetIdiomCoin.
        // The button starts transparent and fades in over half a second.
        if (selItem_ != null && selItem_.Free)
        {
            centerBtn.GetComponent<UISprite>().alpha = 0;
            centerLb.text = "学习";
            TweenAlpha.Begin(centerBtn.gameObject, 0.5f, 1);
        }
        else
        {
            GetIdiomCoin();
        }

        // SetBuyBtnAfter removes this handler again when an opened story is selected.
        EventDelegate.Add(centerBtn.onClick, SendBuyStory);
    }

    public void SetBuyBtnAfter()
    {
        EventDelegate.Remove(centerBtn.onClick, SendBuyStory);
        centerBtn.gameObject.SetActive(false);
    }
    #endregion

    #region 购买
    private void SendBuyStory()
    {
        // No request is sent here: the unlock runs directly, with a null reply passed in.
        DownloadSuccess(null);
    }

    /// <summary>
    /// 开启所选项
    /// </summary>
    private void DownloadSuccess(JsonValue json)
    {
        // The selected cell's Free flag picks the branch: free days open at once, and all other
        // days go through the coin check.
        if (selItem_ != null && selItem_.Free)
        {
            ShowStoryAndUpload();
        }
        else
        {
            DeductionCoin();
        }
    }

    /// <summary>
    /// 按钮配置
    /// </summary>
    private void GetIdiomCoin()
    {
        centerBtn.GetComponent<UISprite>().alpha = 0;
        centerLb.text = idiomCoin_ +"/0|";
        TweenAlpha.Begin(centerBtn.gameObject, 0.5f, 1);
    }

    /// <summary>
    /// 扣除开启成语币
    /// </summary>
    private void DeductionCoin()
    {
        // Needs at least idiomCoin_ coins, 30 by default. With 29 the no-coin handler runs and
        // nothing opens. With 30 or more, DecCoin is called with the cost, the coin display is
        // refreshed and the story opens.
        if (PlayerInfo.GetInstance().Coin >= idiomCoin_)
        {
            TopTipController.Create("已扣除学费" + idiomCoin_ + "/0|");
            PlayerInfo.GetInstance().DecCoin(idiomCoin_);
            CoinBtnWidget.GetInstance().RefreshCoinText();
            ShowStoryAndUpload();
        }
        else
        {
            NetSendFailManager.Instance().DisposeFailInfo(NetSendFailManager.NO_COIN);
        }
    }

    private void ShowStoryAndUpload()
    {
        SetBuyStory();
    }

    private void SetBuyStory()
    {
        // GetRemainingConfig records the id and saves before the cell is redrawn. SetOpenItem with
        // 0 keeps the day number in the superscript, and SelectStory then hides the unlock button
        // and shows the text.
        ClassicalIdiomStoryConfig config = GetRemainingConfig();
        selItem_.SetOpenItem(config, 0);
        selItem_.SelectStory();
    }
    #endregion

    #region 分享
    /// <summary>
    /// 设置分享按钮
    /// </summary>
    public void SetShareBtn()
    {
        bool shareOff = PlatformSpecificContr.Instance().ShareOff;
        // When sharing is off the button is hidden and never wired.
        if (shareOff)
        {
            sharaBtn.gameObject.SetActive(false);
        }
        else
        {
            sharaBtn.gameObject.SetActive(true);
            EventDelegate.Add(sharaBtn.onClick, OnShareBtnClick);
        }
    }

    /// <summary>
    /// 弹出面板
    /// </summary>
    private void OnShareBtnClick()
    {
        SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_stories.ToString()));
    }
    #endregion

    #region 切换底板
    public void ShowStory(ClassicalIdiomStoryConfig config)
    {
        titleLb.text = config.name;
        // Two ideographic spaces indent the first line of the story text.
        storyLb.text = "　　" + config.story;
        storyLb.gameObject.SetActive(true);
        talkObj.gameObject.SetActive(false);
        // Scrolls the view back to its start for the new text.
        sView.ResetPosition();
    }

    public void ShowTalk()
    {
        titleLb.text = "成语学堂";
        storyLb.text = "　　";
        // A free selection switches both dialogue lines to the free wording; otherwise the default
        // lines, the same ones Init sets, are used.
        if (selItem_ != null && selItem_.Free)
        {
            girlLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_free_gril_say.ToString());
            boyLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_free_boy_say.ToString());
        }
        else
        {
            girlLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_gril_say.ToString());
            boyLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_boy_say.ToString());
        }
        storyLb.gameObject.SetActive(false);
        talkObj.gameObject.SetActive(true);
        sView.ResetPosition();
    }
    #endregion

    #region 中间网格
    /// <summary> 设置时间内定日期对应的成语 </summary>
    private void SetCenterGridItems(DateTime time = new DateTime())
    {
        #region 计算时间
        DateTime dtmNow;
        DateTime beginTime;
        int monthDays;
        int dayOfWeek;
        //true代表当前月(首次创建)
        bool nowSign = false;

        // InitUI is the only caller without an argument, and that call creates the 42 cells. The
        // month buttons pass a date, and those calls reuse the existing cells from itemsList_.
        if (time == new DateTime())
        {
            dtmNow = dtNow_;
            nowSign = true;
        }
        else
        {
            dtmNow = time;
            nowSign = false;
        }

        // beginTime is the first day of the shown month. DayOfWeek counts Sunday as 0, so its
        // value is the number of blank cells before day 1.
        beginTime = dtmNow.AddDays(1 - dtmNow.Day);
        monthDays = DateTime.DaysInMonth(dtmNow.Year, dtmNow.Month);
        dayOfWeek = (int)beginTime.DayOfWeek;

        yearLb.text = dtmNow.Year + "年";
        monthLb.text = dtmNow.Month + "月";
        #endregion

        #region 添加或取出每项
        //从itemsStateDic_中获取key
        string itemsKey = dtmNow.Year + string.Empty + dtmNow.Month;
        Debug.Log("itemsKey is ~~~~~~~~~~~~~~~~~~~~~~~~~~~" + itemsKey);
        // A month never visited before gets an all -1 array that is saved at once.
        if (!itemsStateDic_.ContainsKey(itemsKey))
        {
            //有的就取出来，没的就创建并存储一个
            AddNowTimeToStateDic(dtmNow);
        }

        //当月项具体信息
        int[] itemArr = itemsStateDic_[itemsKey];
        #endregion

        #region 遍历添加对象填入信息
        // 42 cells cover six weeks of seven days. index starts at minus the weekday of the 1st.
        // Example: if the 1st is a Wednesday (3), cells 0 to 2 get indexes -3 to -1 and stay
        // blank, and cell 3 is day 1.
        int index = -dayOfWeek;
        for (int i = 0; i < 42; i++)
        {
            DateTime itemDate = beginTime.AddDays(index);
            ClassicalIdiomCenterItem itemContr = null;

            //如果是创建项要先创建
            if (nowSign)
            {
                GameObject item = NGUITools.AddChild(centerGrid, itemObj);
                item.name = "Item_" + i;
                itemContr = item.GetComponent<ClassicalIdiomCenterItem>();
                itemsList_.Add(itemContr);
                item.SetActive(true);
            }
            else
            {
                itemContr = itemsList_[i];
            }

            if (index >= 0 && index < monthDays)
            {
                // In earlier months every day is either opened or a paid unlock; none is free or
                // locked.
                if (dtmNow.Year < dtNow_.Year || dtmNow.Month < dtNow_.Month)
                {
                    SetItemContr(itemContr, itemDate, itemArr);
                }
                else
                {
                    // In the current month, index + 1 is the day number. With today being the
                    // 10th, days 8 to 10 are free, days 1 to 7 are paid and days 11 onward are
                    // locked. With today being the 2nd, only days 1 and 2 are free.
                    if (index + 1 >= dtNow_.Day -2 && index + 1 <= dtNow_.Day)
                    {
                        //当前日期及前2天都可以免费开启
                        Debug.Log("今天可以免费开启   " + (index + 1));
                        SetItemContr(itemContr, itemDate, itemArr, true);
                    }
                    else
                    {
                        // Reaching this branch with index below today's day means the day lies
                        // before the free window.
                        if (index < dtNow_.Day)
                        {
                            SetItemContr(itemContr, itemDate, itemArr);
                        }
                        else
                        {
                            itemContr.SetCantOpenItem(itemDate.Day);
                        }
                    }
                }
            }
            else
            {
                itemContr.SetNullItem();
            }

            ++index;
        }

        // Lays the cells out again after their contents changed.
        centerGrid.GetComponent<UIGrid>().Reposition();
        #endregion
    }

    /// <summary>
    /// 判断各项状态
    /// </summary>
    private void SetItemContr(ClassicalIdiomCenterItem itemContr, DateTime curDateTime, int[] itemsArr, bool free = false)
    {
        int day = curDateTime.Day;
        int itemState = itemsArr[day - 1];
        ClassicalIdiomStoryConfig itemConfig = null;
        if (itemState == -1)
        {
            itemContr.SetCanOpenItem(day, free);
        }
        else
        {
            // A stored id that is missing from configDic_ throws here, so saved ids must match the
            // loaded config.
            itemConfig = configDic_[itemState];
            itemContr.SetOpenItem(itemConfig, day);
        }

        //设置状态
        if (curDateTime.Year == dtNow_.Year && curDateTime.Month == dtNow_.Month)
        {
            if (day == dtNow_.Day)
            {
                itemContr.SetHotState();
            }
        }
        else
        {
            if(day == 1)
            {
                itemContr.SetHotState();
            }
        }
    }

    #region 左右按钮
    /// <summary>
    /// 左按钮
    /// </summary>
    private void OnLBtn()
    {
        string[] createTimeArr = createTime_.Split('_');
        int creYear = int.Parse(createTimeArr[0]);
        int creMonth = int.Parse(createTimeArr[1]);
        // Going back is allowed down to and including the creation month saved in createTime_.
        DateTime time = curShowTime_.AddMonths(-1);

        if (time.Year > creYear || (time.Year == creYear && time.Month >= creMonth))
        {
            curShowTime_ = time;
            SetCenterGridItems(curShowTime_);
        }
    }

    /// <summary>
    /// 右按钮
    /// </summary>
    private void OnRBtn()
    {
        DateTime time = curShowTime_.AddMonths(1);
        // Going forward stops at the current month.
        if (time.Year < dtNow_.Year || (time.Year == dtNow_.Year && time.Month <= dtNow_.Month))
        {
            curShowTime_ = time;
            SetCenterGridItems(curShowTime_);
        }
    }
    #endregion
    #endregion

    #region 存储
    /// <summary>
    /// 存储Log
    /// </summary>
    private void SaveLog()
    {
        // Writes the full state: "data" holds each month's array under its key, "used" holds the
        // id list, and "createTime" and "time" are added too. InitData and SetLogUploadTime read
        // the same fields back.
        JsonValue logJson = JsonValue.Object();
        JsonValue jsonDic = JsonValue.Object();
        foreach (var kp in itemsStateDic_)
        {
            JsonValue json = JsonValue.Array();
            foreach (int state in kp.Value)
            {
                json.Add(state);
            }
            jsonDic.Add(kp.Key, json);
        }
        logJson.Add("data", jsonDic);

        JsonValue usedConfigIdArr = JsonValue.Array();
        foreach (int id in usedConfigIdList_)
        {
            usedConfigIdArr.Add(id);
        }
        logJson.Add("used", usedConfigIdArr);

        logJson.Add("createTime", createTime_);
        logJson.Add("time", LogUploadTime_);

        HTUtility.WriteJsonToFile(logJson, DataPath);
    }
    #endregion
}
