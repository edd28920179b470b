/*
 * Builds the challenge list. Create stores the mainTo flag and calls Init, which subscribes to the
 * OnResume event and clones one group per game type. Each group is told whether data requests have
 * failed. With mainTo the groups are refreshed at once; otherwise they wait for the rank and
 * physical-data requests to call back. Groups flagged UncolliderAble have their play and ranking
 * colliders switched off, and OnResume switches them off again.
 */
using System.Collections.Generic;
using MiniJson;
using UnityEngine;

/// <summary>
/// 答题面板
/// </summary>
public class DekaronPanel : MonoBehaviour
{
    private static string GUI_PATH = "BaseUI/DekaronPanel";

    /// <summary> 列表 </summary>
    public UITable table;
    /// <summary> 单个过关 </summary>
    public DekaronsOnceGroup group;

    private UIComponent component_;
    private bool mainTo_;
    /// <summary> 按钮间隔距离 </summary>
    private float padY = 11;
    /// <summary> 请求失败标志 </summary>
    private bool failSend_ = true;
    private List<DekaronsOnceGroup> onceGropList_ = new List<DekaronsOnceGroup>();
    private List<Collider> offColliders_ = new List<Collider>();

    /// <summary>
    /// 开启面板
    /// </summary>
    public static DekaronPanel Create(bool mainTo = false)
    {
        GameObject shell = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        DekaronPanel panel = shell.GetComponent<DekaronPanel>();
        panel.mainTo_ = mainTo;
        panel.Init();
        return panel;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        // The instance id is the listener key for this panel's OnResume handler.
        component_.AddEventListener("OnResume", OnResume, GetInstanceID().ToString());
        SetGroups();
    }

    /// <summary>
    /// 生成子项
    /// </summary>
    private void SetGroups()
    {
        // 65 cast to char is 'A', so the clones are named A_, B_, C_ and so on, followed by the
        // type, in enum order.
        int keyNum = 65;
        // The template is active only while cloning and is switched off afterwards, so only the
        // clones stay visible.
        group.active = true;
        foreach (GameType type in System.Enum.GetValues(typeof(GameType)))
        {
            // These three types get no group.
            if (type == GameType.ImageGuess || type == GameType.NULL || type == GameType.Exam)
            {
                continue;
            }
            GameObject child = NGUITools.AddChild(table.gameObject, group.gameObject);
            child.name = (char)keyNum + "_" + type.ToString();
            DekaronsOnceGroup onceGroup = child.GetComponent<DekaronsOnceGroup>();
            onceGropList_.Add(onceGroup);
            // failSend_ is still true here, so every group starts in the failed state. It changes
            // only when the mainTo branch or the rank success callback sets it to false.
            onceGroup.Init(type, failSend_);
            OffOnceGropBtnsCollider(onceGroup);
            child.SetActive(true);
            keyNum++;
        }
        group.active = false;

        table.padding.y = padY * (AdjustScreen.length / 960);
        table.padding = Vector2.zero;

        table.Reposition();

        // With mainTo no requests are sent, and the groups are refreshed straight away as if both
        // requests had succeeded.
        if (mainTo_)
        {
            failSend_ = false;
            foreach (var i in onceGropList_)
            {
                i.SetInfoText(failSend_);
                if (!i.UncolliderAble)
                {
                    i.SetPhysicalInfo();
                }
            }
        }
        else
        {
            // These are two independent requests. The rank callback updates the info text, the
            // physical callback updates physical info, and each failure only shows the no-network
            // tip.
            RankDataManager.Instance().DataIsFull(RankDataSuccessSend, RankDataFailSend);
            PowerDataManager.GetInstance().SendPhysical(PhysicalDataSuccessSend, PhysicalDataFailSend);
        }
    }

    /// <summary>
    /// 请求更新成功
    /// </summary>
    private void RankDataSuccessSend()
    {
        failSend_ = false;
        foreach (var i in onceGropList_)
        {
            i.SetInfoText(failSend_);
        }
    }

    /// <summary>
    /// 请求更新失败
    /// </summary>
    private void RankDataFailSend()
    {
        TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.tips_noNet.ToString()));
    }

    private void PhysicalDataSuccessSend()
    {
        foreach (var i in onceGropList_)
        {
            // Groups flagged UncolliderAble get no physical info.
            if (!i.UncolliderAble)
            {
                i.SetPhysicalInfo();
            }
        }
    }

    private void PhysicalDataFailSend()
    {
        TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.tips_noNet.ToString()));
    }

    /// <summary>
    /// 关闭跳入按钮的碰撞器
    /// </summary>
    private void OffOnceGropBtnsCollider(DekaronsOnceGroup onceGroup)
    {
        if (onceGroup.UncolliderAble)
        {
            // Both colliders are stored so that OnResume can disable them again.
            Collider playCol = onceGroup.playBtn.GetComponent<Collider>();
            Collider openCol = onceGroup.openRankingBtn.GetComponent<Collider>();
            playCol.enabled = false;
            openCol.enabled = false;
            offColliders_.Add(playCol);
            offColliders_.Add(openCol);
        }
    }

    private void OnResume(GameObject go)
    {
        OffCollidersActive();
    }

    /// <summary>
    /// 关闭跳入按钮的碰撞器
    /// </summary>
    private void OffCollidersActive()
    {
        // For each stored collider, its object is turned off, the collider disabled, and the
        // object turned back on.
        foreach (var col in offColliders_)
        {
            col.gameObject.SetActive(false);
            col.enabled = false;
            col.gameObject.SetActive(true);
        }
    }
}
