/*
 * Drives one floating balloon. It takes the panel's border and physics settings in Awake. It
 * launches itself from below the border at a random or slotted x, and shows its phrase or its
 * score on the label. The click handler is forwarded through OnSelected, and Clickfunc accepts a
 * handler only before Init or for Normal items. Later calls can scale the upward velocity, scale
 * the score, or switch the item to the special sprite.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class BalluteItem : MonoBehaviour
{
    public UILabel lbName;
    public UISprite sptBallute;
    
    public GameObject mountObj;
    public GameObject ctrlerObj;

    public delegate void ClickDelegate(GameObject go);
    ClickDelegate clickfunc_ = null;
    Vector2 size_;
    Bounds border_;
    float fRoll_;
    float factor_ = 1;
    Vector2 powerVec2_;
    BalluteItemInfo info_;
    bool bShow_ = false;
    BallutePanel ctrler_ = null;
    bool isSpecialBallute_ =  false;

    public ClickDelegate Clickfunc
    {
        get
        {
            return clickfunc_;
        }
        set
        {
            // Assignments made after Init on a non-Normal item are ignored, so set the handler
            // before Init or only on Normal items.
            if(info_ == null)
            {
                clickfunc_ = value;
            }
            else if(info_.Type == (int)BalluteType.Normal)
            {
                clickfunc_ = value;
            }
        }
    }

    void Awake()
    {
        ctrler_ = ctrlerObj.GetComponent<BallutePanel>();
        // Bounds is a struct, so the border is copied once here.
        border_ = ctrler_.border;
        // Integer overload: the roll factor is a whole number from 80 to 119.
        fRoll_ = Random.Range(80, 120);
    }

    public void RePosi()
    {
        BallutePanel.BallutePhysicsConfig config = ctrler_.GetPhysicsConfig();
        Vector3 velocity = config.cellSpeed;
        Vector3 bottomLeft = border_.min;
        size_ = gameObject.GetComponentInChildren<UISprite>().localSize;
        // x is random within the border, inset by half the sprite width; y sits below the bottom
        // edge.
        transform.localPosition = new Vector3(Random.Range(border_.min.x + size_.x / 2, border_.max.x - size_.x / 2), Random.Range(bottomLeft.y - size_.x / 2, bottomLeft.y - size_.x / 2), 0);

        //求力
        powerVec2_ = new Vector2(velocity.x, (velocity.y * config.alterFactor + ctrler_.GetCurAddPower()) / 100);
        // With cellSpeed.y 2, alterFactor 50 and added power 100, the upward speed is (100 + 100)
        // / 100 = 2.
        gameObject.rigidbody2D.velocity = powerVec2_;
    }

    public void RePosi(int index, bool over)
    {
        BallutePanel.BallutePhysicsConfig config = ctrler_.GetPhysicsConfig();
        Vector3 velocity = config.cellSpeed;
        Vector3 bottomLeft = border_.min;

        size_ = gameObject.GetComponentInChildren<UISprite>().localSize;
        float posiY = Random.Range(bottomLeft.y - size_.x, bottomLeft.y);
        // index 0 to 4 spreads five evenly spaced slots from the left inset edge to the right one.
        transform.localPosition = new Vector3(border_.min.x + size_.x / 2 + (border_.max.x - size_.x / 2 - border_.min.x - size_.x / 2) * index / 4, posiY, 0);
        powerVec2_ = new Vector2(velocity.x, ctrler_.GetCurUpPower() / 100);
        if(!over)
        {
            // Rises linearly for 0.7 s to 80% of (top + start y), then SetVelocity applies the
            // stored launch speed; with over set the speed applies at once.
            HOTween.To(transform, 0.7f, new TweenParms().Prop("localPosition", new Vector3(transform.localPosition.x, (border_.max.y + posiY) * 0.8f, 0)).Ease(EaseType.Linear).OnComplete(SetVelocity));
        }
        else
        {
            SetVelocity();
        }
    }

    void SetVelocity()
    {
        SetVelocity(powerVec2_);
    }

    public void SetVelocity(Vector2 value)
    {
        gameObject.rigidbody2D.velocity = value;
    }

    public Vector2 GetVelocity()
    {
        return gameObject.rigidbody2D.velocity;
    }

    public void Init(BalluteItemInfo info)
    {
        info_ = info;
        lbName.text = info_.Char;
        StartCoroutine(LoopSetText());
        // Without a given model name, a sprite is picked by ModelType (clamped), raised if needed,
        // and the label outline is tinted to match; a given name skips both.
        if (string.IsNullOrEmpty(info.SpecifyModelName))
        {
            sptBallute.spriteName = BalluteFactory.GetInstance().GetRandomModelType(info.ModelType);
            BalluteFactory.GetInstance().SetLocalPosition(sptBallute.gameObject);
            lbName.effectColor = BalluteFactory.GetInstance().GetCurBalluteColor(sptBallute.spriteName);
        }
        else
        {
            sptBallute.spriteName = info.SpecifyModelName;
        }
        sptBallute.MakePixelPerfect();
    }

    public void SetItemVelocity(float factor)
    {
        // Only the vertical part is scaled, by a factor held within 0..10; x keeps its base value.
        factor = Mathf.Clamp(factor, 0f, 10);
        gameObject.rigidbody2D.velocity = new Vector2(powerVec2_.x, powerVec2_.y * factor);
        factor_ = factor;
    }

    public float GetFactor()
    {
        return factor_;
    }

    public Vector2 GetSize()
    {
        return size_;
    }

    public float GetRollFactor()
    {
        return fRoll_;
    }

    public BalluteItemInfo GetInfo()
    {
        return info_;
    }

    public bool IsSpecialBallute
    {
        get
        {
            return isSpecialBallute_;
        }
        set
        {
            isSpecialBallute_ = value;
            // Setting false only clears the flag; the label and sprite are not restored.
            if(value)
            { 
                lbName.gameObject.SetActive(false);
                sptBallute.spriteName = "qiqiu_jifen";
            }
        }
    }

    public int GetType()
    {
        return info_.Type;
    }

    public void SetMountObjActive(bool value)
    {
        mountObj.SetActive(value);
    }

    public void ShowScore(bool bShow, float coefficientK)
    {
        if(info_.Type != (int)BalluteType.Normal)
        {
            return;
        }
        // Truncates toward zero and compounds on each call: a score of 10 with K 1.25 becomes 12,
        // then 15.
        info_.Score = (int)(info_.Score * coefficientK);
        bShow_ = bShow;
        if(bShow)
        {
            lbName.text = info_.Score.ToString();
        }
        else
        {
            lbName.text = info_.Char;
        }
    }

    IEnumerator LoopSetText()
    {
        while (true)
        {
            lbName.text = string.Empty;
            lbName.text = bShow_ ? info_.Score.ToString() : info_.Char;
            // Any plain yield value waits one frame, so the label is rewritten every frame from
            // bShow_ and the info.
            yield return 15;
        }
    }

    void OnSelected()
    {
        if(clickfunc_ != null)
        {
            clickfunc_(gameObject);
        }
    }
}
