/*
 * Test panel whose button, wired up in Awake, opens an info dialog showing a fixed greeting text.
 */
using UnityEngine;
[RequireComponent(typeof(UIComponent))]
public class TestBasePanel : MonoBehaviour {

    public UIButton clickBtn;
    private static string START_PANEL_PATH = "StartPanel";
	// Use this for initialization
    void Awake()
    {
        EventDelegate.Add(clickBtn.onClick, OnClick);
    }

    void OnClick()
    {
        ConfirmDlg.CreateInfo(null, "hello world");
    }
}
