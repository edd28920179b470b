/*
 * Runs timed buffs and keeps them in a static list shared by all instances. OnStart cancels
 * earlier buffs of the same Type, registers this one, runs startFunc once and schedules expiry
 * after BuffTime. At expiry the buff leaves the list and runs cancelFunc unless a newer buff
 * already did.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BalluteBuff : MonoBehaviour
{
    public delegate void VoidDelegate();

    int type_;
    int level_;
    float buffTime_ = 0f;
    public VoidDelegate startFunc;
    public VoidDelegate cancelFunc;

    static List<BalluteBuff> curBuffList_ = new List<BalluteBuff>();

    public void OnStart()
    {
        foreach (BalluteBuff item in curBuffList_)
        {
            // Nulling cancelFunc after the call stops the older buff from cancelling again when
            // its own timer ends.
            if(item.cancelFunc != null && type_ == item.Type && item.cancelFunc != null)
            {
                item.cancelFunc();
                item.cancelFunc = null;
            }
        }
        curBuffList_.Add(this);
        if(startFunc != null)
        {
            startFunc();
            startFunc = null;
        }
        StartCoroutine(CancelBuff());
    }

    IEnumerator CancelBuff()
    {
        yield return new WaitForSeconds(buffTime_);
        // The buff is removed only here, so a buff that was already cancelled stays listed until
        // its own time is up.
        curBuffList_.Remove(this);
        if(cancelFunc != null)
        {
            cancelFunc();
            cancelFunc = null;
        }
    }

    public int Type
    {
        get { return type_; }
        set { type_ = value; }
    }

    public int Level
    {
        get { return level_; }
        set { level_ = value; }
    }

    public float BuffTime
    {
        get { return buffTime_; }
        set { buffTime_ = value; }
    }
}
