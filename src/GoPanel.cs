/*
 * Shows a "go" panel. Create instantiates the prefab at the scene root and keeps a callback. On
 * Start, two coroutines run side by side. One plays the "ready" clip after half a second and plays
 * "go" when that clip finishes. The other waits for the length of the GoAni clip, invokes the
 * callback with null and ends the panel through its UIComponent.
 */
using UnityEngine;
using System.Collections;

public class GoPanel : MonoBehaviour 
{
    private static string GUI_GO_PATH = "Widgets/GoPanel";

    public UISprite wingBg;
    private Animation animation_;
    /// <summary>
    /// This is static, so each panel's Awake overwrites it, and End is called on the component of
    /// whichever panel woke last.
    /// </summary>
    private static UIComponent component_;
    
    private UIEventListener.VoidDelegate goFunc_;

    public static GoPanel Create(UIEventListener.VoidDelegate goFunc)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load(GUI_GO_PATH));
        GoPanel goPanel = obj.GetComponent<GoPanel>();
        goPanel.goFunc_ = goFunc;

        return goPanel;
    }
    
    void Awake()
    {
        component_ = GetComponent<UIComponent>();
        animation_ = wingBg.GetComponent<Animation>();
    }

	// Use this for initialization
	void Start ()
    {
        StartCoroutine(PlaySound());
        StartCoroutine(DelayDestory());
	}

    IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(0.5f);
        AudioManager.GetInstance().PlayClipAtCamera("ready", 
            delegate()
            {
                AudioManager.GetInstance().PlayClipAtCamera("go", null);
            }
        );
    }

    IEnumerator DelayDestory()
    {
        // The wait equals the length of the wing animation, so the callback fires as that
        // animation ends.
        yield return new WaitForSeconds(animation_["GoAni"].length);
        if (goFunc_ != null)
        {
            goFunc_(null);
        }
        component_.End();
    }
}
