/*
 * Drives one cell of the idiom-story calendar. The parent panel puts each cell into one of four
 * states: opened, openable (free or paid), locked or blank. The state sets the labels, colour and
 * button enabled flag, and picks which select method a click calls. Each select method makes the
 * cell the panel's selection and asks the panel for either the story or the unlock prompt.
 * SetHotState replays the last select method chosen, so the panel can select a cell without a
 * click.
 */
using UnityEngine;
using MiniJson;

/// <summary> 成语帝国每日成语单项 </summary>
public class ClassicalIdiomCenterItem : MonoBehaviour
{
    /// <summary> 父亲 </summary>
    public ClassicalIdiomStoriesPanel parPanel;
    /// <summary> 每项成语 </summary>
    public UIButton itemBtn;
    /// <summary> 选中效果 </summary>
    public UISprite hotSpt;
    /// <summary> 文字 </summary>
    public UILabel openLb;
    /// <summary> 文字 </summary>
    public UILabel superscriptLb;
    /// <summary> 已开启及免费开启的颜色 </summary>
    private Color32 openColor_ = new Color32(61, 188, 0, 255);
    /// <summary> 需付费开启的颜色 </summary>
    private Color32 offColor_ = new Color32(134, 81, 0, 255);
    /// <summary> 未开启的颜色 </summary>
    private Color32 cantOpenColor_ = new Color32(191, 175, 192, 255);

    /// <summary> 单项内容 </summary>
    private ClassicalIdiomStoryConfig config_;
    /// <summary> 自身日期 </summary>
    private int dayNum_;
    /// <summary> 是否可免费开启 </summary>
    private bool free_;
    /// <summary> 选择状态委托 </summary>
    private EventDelegate.Callback hotStateCall_;

    /// <summary> 自身日期 </summary>
    public int DayNum { get { return dayNum_; } }
    /// <summary> 是否可免费开启 </summary>
    public bool Free { get { return free_; } set { free_ = value; } }

    # region 生成项
    /// <summary>
    /// 已开启项
    /// </summary>
    public void SetOpenItem(ClassicalIdiomStoryConfig config, int num = 0)
    {
        config_ = config;
        dayNum_ = num;

        //数字
        if (num == 0)
        {
            superscriptLb.text = openLb.text;
        }
        else
        {
            superscriptLb.text = string.Empty + num;
        }
        superscriptLb.gameObject.SetActive(true);

        // Substring(0, 1) needs the config name to have at least one character.
        openLb.text = config_.name.Substring(0, 1);
        openLb.color = openColor_;
        openLb.gameObject.SetActive(true);
        
        // Moves the click from the paid-unlock handler to SelectStory, so later clicks show the
        // story instead of the unlock prompt.
        EventDelegate.Remove(itemBtn.onClick, SelectOpenStory);
        EventDelegate.Add(itemBtn.onClick, SelectStory);
        itemBtn.isEnabled = true;

        hotStateCall_ = SelectStory;
    }

    /// <summary>
    /// 可开启项
    /// </summary>
    public void SetCanOpenItem(int num, bool free)
    {
        dayNum_ = num;
        free_ = free;
        superscriptLb.gameObject.SetActive(false);
        openLb.text = string.Empty + num;
        openLb.gameObject.SetActive(true);
        itemBtn.isEnabled = true;

        // Free cells get the opened colour and paid cells the brown colour. Both lead to SetBuyBtn
        // and ShowTalk, and the panel reads Free to decide whether to charge.
        if (free_)
        {
            openLb.color = openColor_;
            EventDelegate.Remove(itemBtn.onClick, SelectStory);
            EventDelegate.Add(itemBtn.onClick, SelectFreeStory);
            hotStateCall_ = SelectFreeStory;
        }
        else
        {
            openLb.color = offColor_;
            EventDelegate.Remove(itemBtn.onClick, SelectStory);
            EventDelegate.Add(itemBtn.onClick, SelectOpenStory);
            hotStateCall_ = SelectOpenStory;
        }
    }

    /// <summary>
    /// 不可开启项
    /// </summary>
    public void SetCantOpenItem(int num)
    {
        dayNum_ = num;
        superscriptLb.gameObject.SetActive(false);
        openLb.text = string.Empty + num;
        openLb.color = cantOpenColor_;
        openLb.gameObject.SetActive(true);
        // Locked cells keep showing the day number but cannot be clicked.
        itemBtn.isEnabled = false;
    }

    /// <summary>
    /// 空白项
    /// </summary>
    public void SetNullItem()
    {
        superscriptLb.gameObject.SetActive(false);
        openLb.gameObject.SetActive(false);
        // Blank cells pad the grid before and after the month and show nothing.
        itemBtn.isEnabled = false;
    }
     
    /// <summary>
    /// 选择已开启项
    /// </summary>
    public void SelectStory()
    {
        parPanel.SelItem = this;
        // Hides the unlock button before the story text is shown.
        parPanel.SetBuyBtnAfter();
        parPanel.ShowStory(config_);
    }

    /// <summary>
    /// 选择可开启项
    /// </summary>
    public void SelectOpenStory()
    {
        parPanel.SelItem = this;
        parPanel.SetBuyBtn();
        parPanel.ShowTalk();
    }

    /// <summary>
    /// 选择免费开启项
    /// </summary>
    public void SelectFreeStory()
    {
        parPanel.SelItem = this;
        parPanel.SetBuyBtn();
        parPanel.ShowTalk();
    }

    /// <summary>
    /// 设置选择状态
    /// </summary>
    public void SetHotState()
    {
        // Null on a fresh cell until SetOpenItem or SetCanOpenItem assigns a select method.
        if (hotStateCall_ != null)
        {
            hotStateCall_();
        }
    }
    #endregion
}
