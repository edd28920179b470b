/*
 * Plays the rolling game-type picker. ScrollAtTarget springs the panel to a preset position,
 * ShowTarget highlights the chosen entry and plays the fade animation, and after a 1.5 second hold
 * the caller's callback runs. Create only instantiates the panel; nothing moves until
 * ScrollAtTarget is called.
 */
using UnityEngine;
using System.Collections;

public class RanLookPanel : MonoBehaviour
{
    private static string GUI_PATH = "PK/RanLookPanel";

    public UIPanel scrollPanel;
    public UIGrid grid;
    public UILabel title;
    public Animation widgetAnim;
    public PKRanLookUnit[] contents;

    /// <summary>
    /// Scroll positions per game type, indexed the same way as contents.
    /// </summary>
    public Vector3[] targetArr = new Vector3[3];
    private SpringPanel.OnFinished onFinished_;

    private int index_;

    public static RanLookPanel Create()
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        return go.GetComponent<RanLookPanel>();
    }

    /// <summary>
    /// 滚动至之前选中的pk类型
    /// </summary>
    public void ScrollAtTarget(int index, SpringPanel.OnFinished onFinished)
    {
        index_ = index;
        // An index at or beyond the length of targetArr leaves the panel still, and the callback
        // is never called.
        if (index_ < targetArr.Length)
        {
            Vector3 targetVector = targetArr[index_];
            // Spring strength 2; ShowTarget runs when the spring settles.
            SpringPanel sprPanel = SpringPanel.Begin(scrollPanel.cachedGameObject, targetVector, 2);
            onFinished_ = onFinished;
            sprPanel.onFinished = ShowTarget;

            AudioManager.GetInstance().PlayClipAtCamera("findoponent");
        }
    }

    //显示已选中
    private void ShowTarget()
    {
        title.text = "选中游戏类型";
        // contents must have an entry for index_.
        PKRanLookUnit chosenUnit = contents[index_];
        
        widgetAnim.gameObject.SetActive(true);
        widgetAnim.Play("WidgetAlphaTo");

        Vector4 targetColor = new Vector4((float)248 / 255, (float)200 / 255, (float)227 / 255,1.0f);
        chosenUnit.contentLabel.color   = targetColor;

        StartCoroutine(Holding());
    }

    private IEnumerator Holding()
    {
        // Keeps the highlighted choice on screen for 1.5 seconds before handing control back.
        yield return new WaitForSeconds(1.5f);

        if (onFinished_ != null)
        {
            onFinished_();
        }
    }
}

/// <summary>
/// Pairs a game type name with its number.
/// </summary>
public struct LastRanTypeInfo
{
    public string typeStr;
    public int typeNum;

    public LastRanTypeInfo(string typeStr, int typeNum)
    {
        this.typeStr = typeStr;
        this.typeNum = typeNum;
    }
}
