/*
 * Instantiates the feedback panel prefab from Resources and returns its component. Awake refreshes
 * the title and headline text pairs as the instance is created.
 */
using UnityEngine;

#region interface

#endregion

public class FeedbackPanelContr : MonoBehaviour
{
    #region 成员变量

    public BtnTextPair title;
    public TitleTextPair headline;

    #endregion

    #region 创建

    private static string GUI_PATH = "BaseUI/FeedbackPanel";
    public static FeedbackPanelContr Create()
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        // For an active prefab, Awake runs inside Instantiate, so both pairs are already refreshed
        // when Create returns.
        return go.GetComponent<FeedbackPanelContr>();
    }

    #endregion

    #region 初始化

    private void Awake()
    {
        title.Refresh();
        headline.Refresh();
    }

    #endregion
}
