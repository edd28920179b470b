/*
 * Drives a segmented combo progress bar: sorted combo levels each split into steps, with every
 * (level, step) pair mapped to a slider fraction. UpdateBar is the entry point; success advances a
 * step and failure resets everything. ChgBarValue settles the state after each change, stepping
 * the level up or down when the step overflows or underflows, tweening the slider and raising the
 * level callbacks. Filling the last level enters a timed fever state that holds the bar full until
 * it expires or a failure resets it. Init must run before any update, since the step table and
 * current config are built there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ProgressBar : MonoBehaviour
{
    public UISlider uislider;
    public GameObject preFlagPoint;
    public ParticleSystem comboFerverPar;
    public ParticleSystem comboNormalPar;
    public UISprite sptFerverBorder;
    public int baseEmissRate = 2;

    public UIEventListener.FloatDelegate levelUpFunc;
    public UIEventListener.FloatDelegate downFunc;
    public UIEventListener.FloatDelegate ferverFunc;

    private int curStep_=0;
    private int curStepMax_;
    private int curLevel_=0;
    private bool IsFerverState_ = false;
    private int ferverCount_ = 0;
    private float curFloatValue_;
    private bool enabled_ = true;

    private Dictionary<KeyValuePair<int, int>, float> floatValuesDict_ = new Dictionary<KeyValuePair<int, int>, float>();
    private Tweener aniTweener_;
    private ParticlePlayer manpinPlayer_;
    private bool bStop_;
    public void OnSliderChg(float value)
    {
        // Scales normal particle emission linearly with the slider fraction: with base 2, value
        // 0.5 gives 2 × 1.5 = 3.
        comboNormalPar.emissionRate = baseEmissRate * (1+value);
    }
    void Awake()
    {
        
    }

	void Start () 
    {
	}
    //火热状态等待的时候是否关闭计时器
    public bool IsStopTime
    {
        get
        {
            // Pauses the fever countdown in FerverState while true.
            return bStop_;
        }
        set
        {
            bStop_ = value;
            if (manpinPlayer_ != null)
                manpinPlayer_.IsStop = value;
        }
    }
    public void SetEnabled(bool  value)
    {
        // Hiding the bar also kills any running slider tween so it cannot keep animating while
        // inactive.
        gameObject.SetActive(value);
        enabled_ = value;
        if (!enabled_)
            StopAni();
    }
    ComboConfig curConfig_;
    #region ComboStuffs
    //初始化
    List<ComboConfig> configList_;
	public void Init (List<ComboConfig> list) 
    {
        configList_ = list;
        // An empty or missing list leaves the bar uninitialised, and later updates that index
        // configList_ would fail.
        if (configList_ == null || configList_.Count == 0)
        {
            Debug.Log("无法找到Comb配件文件");
            return;
        }
        // Order matters: levels are sorted by ID before the current level is read and before
        // fractions are assigned, so level index equals rank by ID.
        SortList();
        GetCurValue();
        ProgressValues();
        InitFlag(configList_.Count);
        ChgBarValue();
	}
    //列表排序
    public void SortList()
    {
        configList_.Sort((x, y) =>
        {
            if (x.ID > y.ID) return 1;
            else if (x.ID < y.ID) return -1;
            return 0;
        });
    }
    //取Comb的当前设置
    public void GetCurValue()
    {
        // Loads the config for curLevel_ and restarts its step count; curStepMax_ is the number of
        // successes needed to fill the level.
        curConfig_ = configList_[curLevel_];
        curStep_ = 0;
        curStepMax_ = curConfig_.Count;
    }
    //在槽等级之间分配百分比显示
    public void ProgressValues()
    {
        // Each level gets an equal share of the bar, divided again evenly among its steps. With
        // two levels of 3 and 2 steps, level 0 maps to 0, 0.167 and 0.333 and level 1 maps to 0.5
        // and 0.75.
        float perLevelValue = 1f / configList_.Count;
        for (int j = 0; j < configList_.Count; j++)
        {
            ComboConfig config = configList_[j];
            float perValue = 1.0f / config.Count;
            for (int j1 = 0; j1 < config.Count; j1++)
            {
                float value = j1 * perValue * perLevelValue + j * perLevelValue;
                floatValuesDict_[new KeyValuePair<int, int>(j, j1)] = value;
            }
        }
        // Key (Count, 0) is the fever position: GoInFerver sets the level to Count and the step to
        // 0, so ChgBarValue looks up 1 here.
        floatValuesDict_[new KeyValuePair<int, int>(configList_.Count, 0)] = 1;
    }
    //下降取当前百分比
    public float GetPreviousFloatValue()
    {
        // Scans the values in the dictionary's enumeration order. It returns the value just before
        // the first exact match of curFloatValue_, or 0 when there is no match or the match comes
        // first.
        List<float> floatValueList = new List<float>(floatValuesDict_.Values);
        for (int j = 0; j < floatValueList.Count; j++)
        {
            if (curFloatValue_ == floatValueList[j] && j != 0)
            {
                return floatValueList[j - 1];
            }
        }
        return 0;
    }
    #endregion


    //节点标记
    public void InitFlag(int value)
    {
        float width = 1f / value;
        preFlagPoint.SetActive(true);
        // Creates value-1 dividers between segments; for 4 levels the offsets are 0.25, 0.5 and
        // 0.75.
        for (int j = 1; j <= value - 1; j++)
        {
            GameObject obj = NGUITools.AddChild(gameObject, preFlagPoint);
            UIAnchor anchor = obj.GetComponent<UIAnchor>();
            Vector3 offset = anchor.relativeOffset;
            offset.x = j * width;
            anchor.relativeOffset = offset;
        }
        // The template is active only while cloning, so the clones start active while the template
        // itself stays hidden.
        preFlagPoint.SetActive(false);
    }

    #region 界面改变
    //////////外部调用界面更改  成功调用 一般调用
    //////////失败调用 GoBackZero
    //////////成功 步数增加 

    public void UpdateBar(bool success)
    {
        if (!enabled_) return;
        if (success)
        {
            // The step can sit at -1 after an underflow on level 0, so it is raised back to 0
            // before counting the success.
            curStep_ = Mathf.Max(0, curStep_);
            // During fever the step stays at 0, so the bar remains on the full (Count, 0)
            // position.
            if (!IsFerverState_)
                curStep_++;
            ChgBarValue();
        }
        else
        {
            GoBackZero();
        }
    }
    public void DownAniComplete()
    {
        curStep_--;
        ChgBarValue();
    }
    public void UpAniComplete()
    {
    }
    #endregion

    #region 步数更改回调
    /////////计算step所属等级
    private void ChgBarValue()
    {
        // The range -1..curStepMax_ marks the overflow and underflow cases handled by the branches
        // below.
        curStep_ = Mathf.Clamp(curStep_, -1, curStepMax_);
        if (curStep_ == curStepMax_)
        {
            UpCombLevel();
        }
        else if (curStep_ == -1 && curLevel_ != 0)
        {
            DownCombLevel();
        }
        else if (curStep_ == -1 && curLevel_ == 0)
        {
            return;
        }
        else
        {
            // The slider is tweened only when the target is ahead of it, or when resetting to the
            // very start. Otherwise it is left where it is.
            curFloatValue_ = floatValuesDict_[new KeyValuePair<int, int>(curLevel_, curStep_)];
            StopAni();
            //if up stepValue or stay stepValue
            if (uislider.value < curFloatValue_ || (curStep_ == 0 && curLevel_ == 0))
            {
                if(gameObject.activeSelf)
                    StartCoroutine(DelayPlayComboNormal());
                aniTweener_ = HOTween.To(uislider, 0.5f, new TweenParms().Prop("sliderValue", curFloatValue_, false).OnComplete(UpAniComplete));
            }
            else
            {
                UpAniComplete();
            }
        }
    }
    IEnumerator FerverState(int ferverCount)
    {
        // Fever lasts 10 seconds of unpaused frame time; the countdown advances one frame per
        // yield.
        var time = 10f;
        while (time > 0)
        {
            if (!bStop_)
                time -= Time.deltaTime;
            yield return 1;
        }
        // A newer fever started during this wait raised ferverCount_, so this older timer exits
        // without resetting the bar.
        if (ferverCount_ > ferverCount)
        {
            yield break;
        }
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~自然结束~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        GoBackZero();
    }
    IEnumerator DelayPlayComboNormal()
    {
        yield return 2;
        comboNormalPar.Play();
    }
    //是做回归面板的判定
    //是否需要回退level 回退到0，置backValue为最大值 step额外置0
    //或者不回退到0，但是在本级，置backValue 与level
    //恒等为step 0；
    #endregion 
    #region 外部调用
    //失败
    private void GoBackZero()
    {
        comboNormalPar.Clear();
        comboNormalPar.gameObject.SetActive(true);
        comboNormalPar.Stop();
        comboFerverPar.gameObject.SetActive(false);
        comboFerverPar.Stop();
        if (manpinPlayer_ != null)
        {
            manpinPlayer_.Stop();
        }
        // Stopping by name only affects coroutines started by name, which is how GoInFerver starts
        // FerverState.
        StopCoroutine("FerverState");
        IsFerverState_ = false;
        // The level never drops below 0, so this always returns to the first level.
        curLevel_ = Mathf.Min(curLevel_, 0);
        curConfig_ = configList_[curLevel_];
        curStep_ = 0;
        curStepMax_ = curConfig_.Count;
        ChgBarValue();
    }
    //进入火热状态
    void GoInFerver()
    {
        IsFerverState_ = true;
        ferverCount_ ++;
        curLevel_ = configList_.Count;
        curStep_ = 0;
        StopAni();
        aniTweener_ = HOTween.To(uislider, 0.5f, 
            new TweenParms().Prop("sliderValue", 1f, false).OnComplete(OnFerver));
        // Passes the current fever number so the timer can tell whether it has been superseded.
        StartCoroutine("FerverState", ferverCount_);
    }
    void OnFerver()
    {
        sptFerverBorder.animation.Play();
        if (ferverFunc != null)
        {
            // curConfig_ still holds the last regular level, so its Add value is reported.
            ferverFunc(gameObject, curConfig_.Add);
        }
        StartCoroutine(OnFerverPars());
    }
    IEnumerator OnFerverPars()
    {
        // The fever particles start only after the border animation has finished.
        yield return new WaitForSeconds(sptFerverBorder.animation.clip.length);
        comboNormalPar.Stop();
        comboNormalPar.gameObject.SetActive(false);
        comboFerverPar.gameObject.SetActive(true);
        comboFerverPar.Play();
        var rootObj = NGUITools.FindInParents<UIComponent>(gameObject).gameObject;
        manpinPlayer_ = ParticlePlayer.PlayAtDepth(rootObj, "manpin", 10);
        manpinPlayer_.autoDestroyTime = 15;
        AudioManager.GetInstance().PlayClipAtCamera("Combo/combocomplete");
    }
    private void UpCombLevel()
    {
        curLevel_ ++;
        curLevel_ = Mathf.Min(curLevel_, configList_.Count);
        AudioManager.GetInstance().PlayClipAtCamera(string.Format("Combo/combo{0}", curLevel_));
        if (levelUpFunc != null)
        {
            // Fires before curConfig_ advances, so the callback receives the completed level's
            // Add.
            levelUpFunc(gameObject, curConfig_.Add);
        }
        if (curLevel_ == configList_.Count)
        {
            if (IsFerverState_)
            {
                return;
            }
            GoInFerver();
            return;
        }
        curConfig_ = configList_[curLevel_];
        curStep_ = 0;
        curStepMax_ = curConfig_.Count;
        ChgBarValue();
    }
    private void DownCombLevel()
    {
        curLevel_--;
        curLevel_ = Mathf.Max(curLevel_, 0);
        curConfig_ = configList_[curLevel_];
        // Lands on the last step of the lower level, one step below the boundary that was crossed.
        curStep_ = curConfig_.Count - 1;
        curStepMax_ = curConfig_.Count;
        ChgBarValue();
        if (downFunc != null)
        {
            // Runs after the bar is recomputed and receives the lower level's Add.
            downFunc(gameObject, curConfig_.Add);
        }
    }
    #endregion
        
    private void StopAni()
    {
        if (aniTweener_ != null)
        {
            aniTweener_.Pause();
            aniTweener_.Kill();
        }
    }

    public float GetCurStep()
    {
        return curStep_;
    }

    public int GetCurLevel()
    {
        return curLevel_;
    }
}
