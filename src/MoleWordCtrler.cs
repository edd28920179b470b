/*
 * Shows a phrase in the word slots with the blank's slot highlighted, then writes the hit
 * character into that slot and colours the whole row by right or wrong. Init records the blank's
 * index, which SetWord, ClearIndexWord and ItWasAnswer all use, so Init or SetIndex must run
 * before them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoleWordCtrler : MonoBehaviour
{
    static string Highlight_Sprite = "gezi";
    static string Highlight_Reset = "gezi";

    public Color errorColor;
    public Color rightColor;
    Color backColor_;
    public float speedAni = 2f;
    public GameObject[] wordItems = new GameObject[4];
    int needIndex_ = -1;

    void Awake()
    {
        // Saved so Init can restore every label after SetWord recolours them.
        backColor_ = wordItems[0].GetComponentInChildren<UILabel>().color;
        for (int i = 0; i < wordItems.Length; i ++)
        {
            Animation ani = wordItems[i].GetComponentInChildren<Animation>();
            if (ani)
            {
                // Each slot's clip plays at speedAni times normal speed.
                ani[ani.clip.name].speed = speedAni;
            }
        }
    }
    public void Init(List<string> list)
    {
        // The last empty entry becomes the blank; a list without one keeps the previous index, and
        // the list must not be longer than wordItems.
        for (int i = 0; i < list.Count; i++)
        {
            if (string.IsNullOrEmpty(list[i]))
            {
                needIndex_ = i;
            }
            wordItems[i].GetComponentInChildren<UILabel>().text = list[i];
            wordItems[i].GetComponentInChildren<UILabel>().color = backColor_;
            wordItems[i].GetComponentInChildren<UISprite>().spriteName = Highlight_Reset;
        }
        wordItems[needIndex_].GetComponentInChildren<UISprite>().spriteName = Highlight_Sprite;
    }
    public float PlayFlyBirdWordAni()
    {
        for (int i = 0; i < wordItems.Length; i++)
        {
            wordItems[i].GetComponentInChildren<Animation>().Play();
        }
    
        // The length comes from the first slot's own Animation, not a child's.
        return wordItems[0].GetComponent<Animation>()["FlyBirdWordAni"].length;
    }
    public void PlayDoorAni()
    {
        for (int i = 0; i < wordItems.Length; i++)
        {
            wordItems[i].GetComponentInChildren<Animation>().Play();
        }
    }
    public void SetWord(string strWord, bool bRight)
    {
        wordItems[needIndex_].GetComponentInChildren<UILabel>().text = strWord;
        if (bRight)
        {
            for (int i = 0; i < wordItems.Length; i++)
            {
                wordItems[i].GetComponentInChildren<UILabel>().color = rightColor;                
            }
        }
        else 
        {
            for (int i = 0; i < wordItems.Length; i++)
            {
                wordItems[i].GetComponentInChildren<UILabel>().color = errorColor;
            }
        }
    }
    public void SetIndex(int index)
    {
        needIndex_ = index;
    }

    public void ClearIndexWord()
    {
        wordItems[needIndex_].GetComponentInChildren<UILabel>().text = string.Empty;
    }

    /// <summary>
    /// 判断是否漏题情况
    /// </summary>
    /// <returns></returns>
    public bool ItWasAnswer()
    {
        // An empty blank label means the question went unanswered.
        if (string.IsNullOrEmpty(wordItems[needIndex_].GetComponentInChildren<UILabel>().text))
        {
            return false;
        }
        return true;
    }
}
