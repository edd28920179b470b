/*
 * Fills the UILabel on this object with one player value, chosen by the type field, once in Awake.
 * The static setters can also be called on any label. Most of them read PlayerInfo, while Level
 * looks up the title configured for the player's current chapter.
 */
using UnityEngine;

public class NameHelper : MonoBehaviour
{
    public enum NameHelperType
    {
        Name,       //名字
        Level,      //等级
        PKLevel,    //PK等级
        PKLevelName,//PK等级
        PKCrownNum, //王冠数量
        MatchUpNum, //匹配信物数量
    }

    public NameHelperType type;


    /// <summary>
    /// Runs once, so the label does not follow later changes to the player data unless a setter is
    /// called again.
    /// </summary>
    void Awake()
    {
        UILabel uiLb = GetComponent<UILabel>();
        switch (type)
        {
            case NameHelperType.Name:
                SetName(uiLb);
                break;
            case NameHelperType.Level:
                SetLevel(uiLb);
                break;
            case NameHelperType.PKLevel:
                SetPKLevel(uiLb);
                break;
            case NameHelperType.PKLevelName:
                SetPKLevelName(uiLb);
                break;
            case NameHelperType.PKCrownNum:
                SetPKCrownNum(uiLb);
                break;
            case NameHelperType.MatchUpNum:
                SetMatchUpNum(uiLb);
                break;
            default:
                break;

        }
    }

    public static void SetName(UILabel uiLb)
    {
        uiLb.text = PlayerInfo.GetInstance().Name;
    }

    public static void SetLevel(UILabel uiLb)
    {
        uiLb.text = ExperienceTitleManager.Instance().GetConfigForLevel(PlayerInfo.GetInstance().CurChapterId).Title;
    }

    public static void SetPKLevel(UILabel uiLb)
    {
        // Prefixing string.Empty turns the number into text; for example, 7 becomes "7".
        uiLb.text = string.Empty + PlayerInfo.GetInstance().PkLevel;
    }

    public static void SetPKLevelName(UILabel uiLb)
    {
        uiLb.text = PlayerInfo.GetInstance().PkLevelName;
    }

    public static void SetPKCrownNum(UILabel uiLb)
    {
        uiLb.text = string.Empty + PlayerInfo.GetInstance().PkCrownNum;
    }

    public static void SetMatchUpNum(UILabel uiLb)
    {
        // Shows the count over a fixed 10; for example, 3 becomes "3/10".
        uiLb.text = PlayerInfo.GetInstance().MatchUpNum + "/10";
    }
}
