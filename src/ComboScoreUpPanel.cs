/*
 * Fills a progress mask: the clip offset moves by the share of sections reached out of the maximum
 * set in Create, and the panel destroys itself when full.
 */
using UnityEngine;

public class ComboScoreUpPanel : MonoBehaviour 
{
    private const string UI_PATH = "Widgets/ComboScoreUpPanel";

    public UIPanel maskPanel;
    public Vector2 maxOffset;

    private int maxSectionNum_;
    private int curSectionNum_;

    public static ComboScoreUpPanel Create(GameObject parent,int maxSectionNum)
    {
        GameObject obj = NGUITools.AddChild(parent, (GameObject)Resources.Load(UI_PATH));
        ComboScoreUpPanel panel = obj.GetComponent<ComboScoreUpPanel>();
        panel.maxSectionNum_ = maxSectionNum;
        return panel;
    }

    public void UpState(int sectionNum)
    {
        if (sectionNum == curSectionNum_)
        {
            return;
        }
        curSectionNum_ = sectionNum;
        // Example: max 4, section 2 gives 0.5, so half of maxOffset; section 4 gives 1 and ends
        // the panel. A repeated section number returns early.
        float factor = (float)curSectionNum_/maxSectionNum_;
        maskPanel.clipOffset = factor * maxOffset;
        if (factor >= 1)
        {
            End();
        }
    }

    public void End()
    {
        Destroy(gameObject);
    }
}
