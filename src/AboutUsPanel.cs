/*
 * Shows the about panel: Init hooks the OK button to close the panel, writes the version label and
 * chooses which disclaimer to show.
 */
using System;
using MiniJson;
using UnityEngine;

public class AboutUsPanel : MonoBehaviour
{
    private const string PANEL_PATH = "GUI/AboutUsPanel";
    private string VERSION_FORMAT = "v{0}.{1}{2}b{3}";
    public UILabel versionLb;
    public GameObject dis;
    public GameObject smsDis;
    public UIButton okBtn;

    private UIComponent component_;

    public static AboutUsPanel Create()
    {
        GameObject ga = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        AboutUsPanel panel = ga.GetComponent<AboutUsPanel>();
        panel.Init();
        return panel;
    }

    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        EventDelegate.Add(okBtn.onClick, component_.End);
        VersionInfo();
        SetDisclaimer();
    }

    private void VersionInfo()
    {
        Debug.Log("System.DateTime.Now.Ticks is " + System.DateTime.Now.Ticks);
        JsonValue bulidInfoJson = HTUtility.LoadJsonConfig("BuildInfo");
        // The build time is read as DateTime ticks from the BuildInfo config.
        DateTime updateTime = new DateTime(bulidInfoJson.Get("ticks").GetLong());
        // The version is the fixed "2.0.0", then the build's month and day without padding, then
        // "b" and buildNum plus one, e.g. buildNum 41 gives "b42".
        string versionStr = string.Format(VERSION_FORMAT, "2.0.0", updateTime.Month, updateTime.Day, bulidInfoJson.Get("buildNum").GetInt() + 1);
        versionLb.text = versionStr;
    }


    private void SetDisclaimer()
    {
        // Always false here, so the general disclaimer shows and the SMS one stays hidden.
        bool isShowSMSDis = false;
        smsDis.SetActive(isShowSMSDis);
        dis.SetActive(!isShowSMSDis);
    }
}
