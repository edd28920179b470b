/*
 * Loads the rules panel prefab and hands the contest JSON to its MatchRulesContr. After half a
 * second it fades that content to full alpha over another half second.
 */
using UnityEngine;
using System.Collections;
using MiniJson;

public class MatchRulesPanel : MonoBehaviour
{
    public MatchRulesContr rulesContr;
    static string GUI_PATH = "Match/MatchRulesPanel";

    public static MatchRulesPanel Create(JsonValue json)
    {
        var go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        var panel = go.GetComponent<MatchRulesPanel>();
        panel.Init(json);
        return panel;
    }

    void Init(JsonValue json)
    {
        rulesContr.Load(json);
        StartCoroutine(WaitOpenAni());
    }

    IEnumerator WaitOpenAni()
    {
        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(rulesContr.gameObject, 0.5f, 1f);
    }
}
