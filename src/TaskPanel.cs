/*
 * Builds the task window. Awake fills objs[0] with one item per daily task and objs[1] with one
 * per achievement from TaskManager's tables, then shows the first tab. titles and objs are
 * parallel arrays, so clicking titles[i] activates objs[i] and restyles every tab button.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIComponent))]
public class TaskPanel : MonoBehaviour
{
    const string GUI_PATH = "Task/TaskPanel";

    public GameObject[]  titles;
    public GameObject[] objs;
    public GameObject preItem;
    private int curIndex_ = 0;
    UIComponent uicomponent_;
    public static TaskPanel Create()
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        return go.GetComponent<TaskPanel>();
    }

    void Awake()
    {
        uicomponent_ = GetComponent<UIComponent>();
        AddItems(objs[0], TaskManager.GetInstance().GetDayTaskData());
        AddItems(objs[1], TaskManager.GetInstance().GetAchieveData());
        ChgIndex(curIndex_);
    }

    void AddItems(GameObject view, Dictionary<int, TaskConfig> data)
    {
        foreach (TaskConfig config in data.Values)
        {
            // Each copy of the template item is named task_ plus the config ID and initialised
            // with that config.
            GameObject item = NGUITools.AddChild(view, preItem);
            item.name = "task_" + config.ID;
            item.SetActive(true);
            item.GetComponent<TaskItem>().Init(config);
        }
    }

    public void ChgIndex(int index)
    {
        curIndex_ = index;
        ChgTitle(index);
        ChgObjs(index);
    }
    void OnClicked(GameObject go)
    {
        int index = 0;
        for (int i = 0; i < titles.Length; i++)
        {
            // A click on an object that is not one of the titles leaves index at 0, so the first
            // tab is shown.
            index = go==titles[i]?i:index;
        }
        ChgIndex(index);
    }
    void ChgTitle(int index)
    {
        for (int i = 0; i < titles.Length; i++)
        {
            GameObject item = titles[i];
            if (i == index)
            {
                UIButton button = item.GetComponent<UIButton>();
                // The button is reset to Normal immediately before its sprite changes, so the new
                // sprite shows at once.
                button.SetState(UIButtonColor.State.Normal, true);
                button.normalSprite = "btn_tabe1";
                item.transform.Find("Label").GetComponent<UILabel>().color = Color.white;
            }
            else
            {
                UIButton button = item.GetComponent<UIButton>();
                button.SetState(UIButtonColor.State.Normal, true);
                button.normalSprite = "btn_tabe2";
                // Unselected tabs use the btn_tabe2 sprite and a warm label colour of (254, 220,
                // 145) out of 255.
                item.transform.Find("Label").GetComponent<UILabel>().color = new Color(254f/255, 220f/255, 145f/255);
            }
        }
    }
    void ChgObjs(int index)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            GameObject go = objs[i];
            if (i == index)
            {
                go.SetActive(true);
            }
            else
            {
                go.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Closing goes through UIComponent.End rather than destroying the object directly.
    /// </summary>
    void OnClose()
    {
        uicomponent_.End();
    }
}
