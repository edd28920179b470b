/*
 * Draws a row of page-indicator dots cloned from dotModel and highlights one at a time by swapping
 * sprite names; LastHot and NextHot move the highlight with wraparound.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankDotsContr : MonoBehaviour
{
    public const string DOT_NAME = "Dot_";
    public const string HOT_SPRITE_NAME = "point1";
    public const string OFF_SPRITE_NAME = "point2";

    public GameObject dotModel;
    private int number_;
    private int hotNumber_;
    private List<UISprite> dotList_ = new List<UISprite>();

    /// <summary>
    /// Clones count dots under this object and repositions the UIGrid once all of them exist.
    /// </summary>
    public void Init(int count)
    {
        number_ = count;
        for (int i = 0; i < number_; i++)
        {
            GameObject go = NGUITools.AddChild(gameObject, dotModel);
            go.name = DOT_NAME + i;
            go.SetActive(true);
            UISprite sp = go.GetComponent<UISprite>();
            dotList_.Add(sp);
        }
        GetComponent<UIGrid>().Reposition();
    }

    public void SetHotDot(int index)
    {
        // An out-of-range index is logged and ignored, leaving the highlight and hotNumber_
        // unchanged.
        if (index >= number_ || index < 0)
        {
            Debug.Log("参数错误！");
            return;
        }
        foreach (UISprite sp in dotList_)
        {
            sp.spriteName = OFF_SPRITE_NAME;
        }
        dotList_[index].spriteName = HOT_SPRITE_NAME;
        hotNumber_ = index;
    }

    public void LastHot()
    {
        // Steps back with wraparound: with 5 dots, going back from 0 lands on 4.
        int res = hotNumber_ - 1;

        if (res < 0)
        {
            res = number_ - 1;
        }

        SetHotDot(res);
    }

    public void NextHot()
    {
        // With 5 dots, going forward from 4 lands on 0. hotNumber_ starts at 0, so a first NextHot
        // without any SetHotDot lands on 1.
        int res = hotNumber_ + 1;

        if (res >= number_)
        {
            res = 0;
        }

        SetHotDot(res);
    }
}
