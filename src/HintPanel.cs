/*
 * Opens a hint panel from a path the caller supplies; its OK button ends the panel. A null or
 * empty path only logs a message and returns null, so callers have to check the result.
 */
using UnityEngine;

public class HintPanel : MonoBehaviour
{
    #region 成员变量

    public UIButton okBtn;

    private UIComponent component_;

    #endregion

    #region 创建函数

    public static HintPanel Create(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            Debug.Log("~~~~未找到对应UI!");
            return null;
        }
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(path));
        HintPanel contr = go.GetComponent<HintPanel>();
        contr.Init();
        return contr;
    }

    #endregion

    #region 初始化

    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        // component_ must be looked up first, because component_.End binds the delegate to that
        // component.
        EventDelegate.Add(okBtn.onClick, component_.End);
    }

    #endregion
}
