/*
 * A help panel whose only action is closing. Create instantiates the prefab, and Init points the
 * OK button straight at End on the UIComponent of the same object.
 */
using UnityEngine;

public class GameHelpPanel : MonoBehaviour
{
    /// <summary>
    /// 面板的路径
    /// </summary>
    private const string PANEL_PATH = "GUI/GameHelpPanel";

    /// <summary>
    /// 确定按钮
    /// </summary>
    public UIButton okBtn;

    /// <summary>
    /// 面板的管理器
    /// </summary>
    private UIComponent component_;
    
    public static GameHelpPanel Create()
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        GameHelpPanel contr = go.GetComponent<GameHelpPanel>();
        contr.Init();
        return contr;
    }

    private void Init()
    {
        component_ = GetComponent<UIComponent>();

        // component_ must be looked up before this line, because component_.End binds the delegate
        // to that specific component instance.
        EventDelegate.Add(okBtn.onClick, component_.End);
    }
}
