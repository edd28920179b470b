/*
 * Adds a mask overlay prefab under the UIManager anchor and exposes its background sprite and
 * panel depth. IsBgShow maps true and false to alpha 1 and 0, and reads as shown whenever alpha is
 * not exactly zero.
 */
using UnityEngine;

public class MaskLayer : MonoBehaviour
{
    private static string GUI_PATH = "Widgets/MaskLayer";

    public UISprite sptMaskBg;

    public static MaskLayer Create()
    {
        GameObject obj = NGUITools.AddChild(UIManager.GetInstance().anchor.gameObject, (GameObject)Resources.Load(GUI_PATH));
        return obj.GetComponent<MaskLayer>();
    }

    public bool IsBgShow
    {
        get
        {
            return sptMaskBg.alpha != 0.0f;
        }
        set
        {
            if (value)
            {
                sptMaskBg.alpha = 1.0f;
            }
            else
            {
                sptMaskBg.alpha = 0.0f;
            }
        }
    }

    public void ResetDepth(int depth)
    {
        // Assumes a UIPanel sits on the mask's root object; this depth decides its draw order
        // against other panels.
        gameObject.GetComponent<UIPanel>().depth = depth;
    }

    public void SetBgSpriteName(string name)
    {
        sptMaskBg.spriteName = name;
    }
}
