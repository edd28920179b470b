/*
 * Plays the BarAni clip. PlayNow resets its speed to 1. Each PlayAni call made while IsStop is
 * false waits one frame, multiplies the speed by 1.07 and plays again, so three steps give about
 * 1.225.
 */
using UnityEngine;
using System.Collections;

public class BalluteBarAni : MonoBehaviour
{
    bool isStop_ = false;
    public bool IsStop
    {
        get { return isStop_;}
        set
        {
            isStop_ = value;
        }
    }

    public void PlayNow()
    {
        isStop_ = false;
        animation["BarAni"].speed = 1;
        PlayAni();
    }

    public void PlayAni()
    {
        if(isStop_) return;
        StartCoroutine(ChgBlinkSpeed());
    }

    IEnumerator ChgBlinkSpeed()
    {
        yield return 1;
        animation["BarAni"].speed *= 1.07f;
        animation.Play("BarAni");
    }
}
