/*
 * Shows a PK level number and title styled by PKLevelColorManager; by default it fills itself from
 * PlayerInfo on Awake, and owners such as PKCreateUnitContr call SetPKInfo again after the values
 * change.
 */
using UnityEngine;

/// <summary>
/// PK等级显示控件
/// </summary>
public class PKLevelWidget : MonoBehaviour
{
    public UISprite levelBG;
    public UILabel levelNum;
    public UILabel levelName;

    private int levelNum_;
    private string levelName_;
    private PKLevelColorConfig colorConfig_;

    public bool isAwakeRefresh = true;

    private void Awake()
    {
        if (isAwakeRefresh)
        {
            SetPKInfo();
        }
    }

    /// <summary>
    /// 刷新数据显示
    /// </summary>
    public void SetPKInfo(int levelInt = -1, string levelNameStr = null)
    {
        // -1 and null mean "use PlayerInfo", so a level of -1 cannot be passed explicitly.
        levelNum_ = levelInt == -1 ? PlayerInfo.GetInstance().PkLevel : levelInt;  //外部数据
        levelName_ = levelNameStr == null ? PlayerInfo.GetInstance().PkLevelName : levelNameStr;  //外部数据
        colorConfig_ = PKLevelColorManager.Instance().GetConfigByLevel(levelNum_);
        levelBG.spriteName = colorConfig_.SpriteName;
        levelNum.text = string.Empty + levelNum_;
        levelNum.effectColor = colorConfig_.LevelOutLineColor;
        levelName.text = levelName_;
        levelName.color = colorConfig_.LevelNameColor;
    }

}
