/*
 * Fills the rules panel labels from one contest's JSON. The begin and end times are shown as
 * given, and the game type number becomes mode text through its MatchType name. The reward list is
 * split at commas into lines, and the rule text breaks after each "。". Load must be called,
 * because it stores the JSON before filling.
 */
using System;
using UnityEngine;
using System.Collections;
using MiniJson;

public class MatchRulesContr : MonoBehaviour
{

    public UIScrollView scrollView;
    public UILabel startTimeLb;
    public UILabel endTimeLb;
    public UILabel matchType;
    public UILabel rulesLb;
    public UILabel rewardLb;

    JsonValue matchJson_;

    public void Load(JsonValue json)
    {
        matchJson_ = json;
        Init();
    }

    void Init()
    {
        SetRulesInfo();
    }

    void SetRulesInfo()
    {
        string beginTime = matchJson_.Get("beginTime").GetString();
        string endTime = matchJson_.Get("endTime").GetString();
        int gameType = matchJson_.Get("gameType").GetInt();
        string rule = matchJson_.Get("rule").GetString();
        string rewardInfo = matchJson_.Get("rewardInfo").GetString();

        startTimeLb.text = beginTime;
        endTimeLb.text = endTime;
        // The number is turned into its MatchType member name before the text lookup; a number
        // with no member gives a null name.
        matchType.text = PKCreateGameManager.Instance().GetModelText(Enum.GetName(typeof(MatchType), gameType));
        rewardLb.text = rewardInfo.Replace(",", "\n");
        rulesLb.text = rule.Replace("。", "。\n");

        if (scrollView != null)
            StartCoroutine("LastUpdate");
    }

    IEnumerator LastUpdate()
    {
        yield return new WaitForSeconds(0.1f);
        scrollView.ResetPosition();
    }

}
