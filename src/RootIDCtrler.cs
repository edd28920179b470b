/*
 * Maps an integer root ID to opening the matching screen and keeps navigation history through
 * UIManager. GoBackPreviousRoot opens the ID returned by UIManager's previous-root lookup, and
 * GoMainPanel clears the history before opening the main panel.
 */
using UnityEngine;

public class RootIDCtrler
{
    public static void CreatePanelByID(int id)
    {
        // Any integer casts to the enum, so values without a named member fall through to the
        // default log.
        var rootId = (RootIDEnum)id;
        // NONE is rejected early with an error log and opens nothing.
        if (rootId == RootIDEnum.NONE)
        {
            Debug.Log("Error at  RootIDCtrler.CreatePanelByID . errorRootId is " + id);
            return;
        }

        switch (rootId)
        {
            
            case RootIDEnum.MainPanel:
                MainPanel.Create();
                break;
            case RootIDEnum.LevelPanel:
                // The chapter panel is rebuilt from the story LevelManager currently holds.
                var storyData=LevelManager.GetInstance().CurStoryConfig;
                LevelManager.GetInstance().CreateChapterPanelWithAni(storyData);
                break;
            case RootIDEnum.DekaronPanel:
                DekaronPanel.Create();
                break;
            case RootIDEnum.PKPanel:
                PKPanel.Create();
                break;
            case RootIDEnum.ClassicalIdiomStoriesPanel:
                ClassicalIdiomStoriesPanel.Create();
                break;
            case RootIDEnum.MatchPanel:
                MatchPanel.Create();
                break;
            case RootIDEnum.GuessPanel:
                break;
            case RootIDEnum.QuizPanel:
                break;
            case RootIDEnum.BallutePanel:
                break;
            case RootIDEnum.MolePanel:
                break;
            case RootIDEnum.FlyBirdPanel:
                break;
            case RootIDEnum.LinkPanel:
                // Relaunches the game for the current story config instead of creating a panel.
                LevelManager.GetInstance().PlayGame(LevelManager.GetInstance().CurStoryConfig);
                break;
            case RootIDEnum.MatchRankPanel:
                MatchRankPanel.Create();
                break;
            default:
                Debug.Log("该ID所对应的面板不存在："+id);
                break;
        }

    }

    public static void GoBackPreviousRoot()
    {
        var id = UIManager.GetInstance().GetPreRootIdRemove();
        CreatePanelByID(id);
    }

    public static void GoMainPanel()
    {
        // Clearing the history first means a later GoBackPreviousRoot cannot return to screens
        // opened before the main panel.
        UIManager.GetInstance().ClearRootIdList();
        CreatePanelByID((int)RootIDEnum.MainPanel);
    }
}
