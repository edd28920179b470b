/*
 * Runs a combo meter. Each successful hit moves the slider up one step, and a failure resets it to
 * the first ComboConfig. An idle timer steps it back down. Filling every step of the current
 * config moves to the next config, raises the level and calls levelUpFunc with the config's Add
 * value. Decay coroutines remember the step and level they began with and stop once either has
 * changed or the step is zero, so only the newest one acts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BalluteBar : MonoBehaviour
{
    public UISlider uislider;
    public UISprite uiSprite;
    public BalluteBarAni ani;

    int curStep_ = 0;
    int curStepMax_ = 0;
    int curLevel_ = 0;
    bool enabled_ = true;
    public UIEventListener.FloatDelegate levelUpFunc;
    ComboConfig curConfig_ = null;
    List<ComboConfig> configList_ = null;

    void Awake ()
    {
    }

    public void SetEnabled(bool value)
    {
        gameObject.active = value;
        enabled_ = value;
    }

    public void Init(List<ComboConfig> list)
    {
        configList_ = list;
        if (configList_ == null || configList_.Count == 0)
        {
            Debug.Log("无法找到Comb配件文件");
            return;
        }

        curConfig_ = configList_[0];
        curStep_ = 0;
        curStepMax_ = curConfig_.Count;
        ChgBarValue();
    }

    public void UpdateBar(bool success)
    {
        if(!enabled_) return;

        if(success)
        {
            curStep_++;
            ChgBarValue();
            // Every success starts a fresh decay chain. Older chains quit at their next check
            // because curStep_ no longer matches their copy.
            StartCoroutine(AutoDownBar(curStep_, curLevel_));
        }
        else
        {
            curStep_ = 0;
            curLevel_ = 0;
            curConfig_ = configList_[0];
            curStepMax_ = curConfig_.Count;
            ChgBarValue();
        }
    }

    public float GetSliderValue()
    {
        return uislider.sliderValue;
    }

    IEnumerator AutoDownBar(int curStep, int curLevel)
    {
        ani.IsStop = true;
        // Waits Degen minus 3 seconds, then blinks for 3 seconds before dropping a step. For
        // example, Degen 8 gives 5 quiet seconds and then 3 seconds of blinking.
        yield return new WaitForSeconds(curConfig_.Degen - 3);
        if (curStep != curStep_ || curStep_ == 0 || curLevel != curLevel_)
        {
            yield break;
        }
        ani.PlayNow();
        yield return new WaitForSeconds(3);
        if (curStep != curStep_ || curStep_ == 0 || curLevel != curLevel_)
        {
            yield break;
        }
        ani.IsStop = true;
        curStep_--;
        ChgBarValue();
        StartCoroutine(AutoDownBar(curStep_, curLevel_));
    }

    void ChgBarValue()
    {
        curStep_ = Mathf.Clamp(curStep_, 0, curStepMax_);
        // The step is clamped to 0..curStepMax_ first. With Count 5 and step 3 the slider shows
        // 0.6.
        float value = curStep_ * 1.0f / curStepMax_;
        uislider.sliderValue = value;
        uiSprite.color = BalluteFactory.GetInstance().GetComboColor(curLevel_);
        if(curStep_ == curStepMax_)
        {
            StartCoroutine(UpCombLevel());
        }
    }

    IEnumerator UpCombLevel()
    {
        ani.IsStop = true;
        // Zeroing the step before the wait makes any pending decay chain exit at its next check.
        curStep_ = 0;
        yield return new WaitForSeconds(0.5f);

        int index = curConfig_.ID;
        curLevel_ = Mathf.Max(curLevel_, curConfig_.ID);
        if(index >= configList_.Count)
        {
            yield break;
        }

        if(levelUpFunc != null)
        {
            levelUpFunc(gameObject, curConfig_.Add);
        }

        // The entry at index ID is taken as the next config, so a config whose ID reaches the list
        // count ends the climb above.
        curConfig_ = configList_[curConfig_.ID];
        curStep_ = 0;
        curStepMax_ = curConfig_.Count;
        ChgBarValue();
    }
}
