/*
 * Spawns a floating "+Ns" or "-Ns" label under a parent object, green for gains and red for
 * losses, and animates it between positions read from a TweenTimeHelper on that parent. Create
 * instantiates the prefab and stores the value and the parent. It then calls SetLabStyle, which
 * formats the label and runs SetBeginPos to start the tweens, so parent_ must be set before that
 * call. End destroys the instance.
 */
using UnityEngine;

public class ComboShowTimePanel : MonoBehaviour 
{
    private static string UI_PATH = "Widgets/ComboShowTimePanel";

    public UILabel lab;
    private GameObject parent_;
    private int timeVal_ = 12;
    private Color32 addColor_ = new Color32(61, 188, 0, 255);
    private Color32 subColor_ = new Color32(252, 91, 91, 255);

    public static ComboShowTimePanel Create(GameObject parent, int timeVal)
    {
        GameObject obj = NGUITools.AddChild(parent, (GameObject)Resources.Load(UI_PATH));
        ComboShowTimePanel bonusShow = obj.GetComponent<ComboShowTimePanel>();
        bonusShow.timeVal_ = timeVal;
        bonusShow.parent_ = parent;
        // Must come after the parent_ assignment, because SetBeginPos reads the TweenTimeHelper
        // from parent_.
        bonusShow.SetLabStyle();
        return bonusShow;
    }

    private void SetLabStyle()
    {
        // Example: 5 gives "+5s" in green; -3 gives "-3s" in red, with the minus sign coming from
        // the number itself; 0 hides the label, but the tweens are still set up.
        if (timeVal_ > 0)
        {
            lab.text = "+" + timeVal_ + "s";
            lab.color = addColor_;
        }
        else if (timeVal_ < 0)
        {
            lab.text = timeVal_ + "s";
            lab.color = subColor_;
        }
        else
        {
            lab.gameObject.SetActive(false);
        }

        SetBeginPos();
    }

    private void SetBeginPos()
    {
        TweenPosition twP = lab.GetComponent<TweenPosition>();
        TweenScale  twS= lab.GetComponent<TweenScale>();
        TweenTimeHelper ttH = parent_.GetComponent<TweenTimeHelper>();
        lab.transform.localPosition = ttH.FromLocalPosition;
        twP.from = ttH.FromLocalPosition;
        twP.to = ttH.ToLocalPosition; 
        twP.enabled = true;
        twS.enabled = true;
    }

    public void End()
    {
        Destroy(gameObject);
    }
}
