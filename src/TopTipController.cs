/*
 * Shows a text tip whose background slides down, holds, slides back up and then destroys itself.
 * Create builds one under the UI anchor at once, while CreateAuto passes the text to TipHelper.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class TopTipController : MonoBehaviour {

    static string GUI_PATH = "Widgets/TopTipPanel";

    public UISprite sptBG;
    public BJLabel bjLabel;
    public float showTime = 2.0f;
    public float moveTime = 0.3f;
    public float moveSpace = 100.0f;

    UIPanel uipanel_;

    public static void CreateAuto(string content)
    {
        TipHelper.PushTopTip(content);
    }

    public static TopTipController Create(string content)
    {
        GameObject baseObj = NGUITools.AddChild(UIManager.GetInstance().anchor.gameObject, (GameObject)Resources.Load(GUI_PATH));
        NGUITools.AdjustDepth(baseObj, 110);
        TopTipController component = baseObj.GetComponent<TopTipController>();
        // Init runs right after instantiation, before Start begins the animation.
        component.Init(content);

        return component;
    }

    public void Init(string content)
    {
        bjLabel.text = content;
    }

	void Start () {
        uipanel_ = gameObject.GetComponent<UIPanel>();

        StartCoroutine(PlayAni());
	}
    /// <summary>
    /// With the defaults the tip moves in for 0.3 s, holds for 2 s and moves out for 0.3 s, so the
    /// depth tween to 90 spans the whole 2.6 s.
    /// </summary>
    IEnumerator PlayAni()
    {
        //sort upper
        HOTween.To(uipanel_, moveTime * 2 + showTime, new TweenParms().Prop("depth", 90));

        // The true flag makes the moves relative, so the background goes down by moveSpace and
        // later back up by the same amount.
        HOTween.To(sptBG.transform, moveTime,
                    new TweenParms()
                        .Prop("localPosition", new Vector3(0, -moveSpace, 0), true)
        );

        yield return new WaitForSeconds(moveTime + showTime);

        HOTween.To(sptBG.transform, moveTime,
                    new TweenParms()
                        .Prop("localPosition", new Vector3(0, moveSpace, 0), true)
                        .OnComplete(End)
        );
    }

    void End()
    {
        Destroy(gameObject);
    }



}
