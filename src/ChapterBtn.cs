/*
 * Sets up one level button on the chapter map; its sprite, game-type icon, number label and
 * clickability depend on where its story stands against the hot story. PlayHotAni plays the hot
 * button's animation and turns the collider back on when it ends. OnClicked either shows a tip for
 * a passed exam, starts a single story, or opens a panel listing the story's entries.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ChapterBtn : MonoBehaviour
{
    private UISprite uiSprite_;

    private UIButton uiButton_;

    private UILabel uiLabel_;

    private UISprite iconSpr_;

    private StoryConfig storyConfig_;


    public string NOR_HOT = "level_btn_on";

    public string NOR_ON = "level_btn_last";

    public string NOR_OFF = "level_btn_off";

    public int depth = 2;

    private bool isHot_;

    private bool isEaxm_;

    public void Init(StoryConfig config, StoryConfig hotConfig)
    {
        storyConfig_ = config;

        isEaxm_ = config.IsEndOfChapter();

        uiSprite_ = GetComponent<UISprite>();
        uiButton_ = GetComponent<UIButton>();
        uiLabel_ = GetComponentInChildren<UILabel>();

        // Only non-exam buttons have an Icon child; the icon is layered one above the button
        // sprite and the label two above.
        if (!isEaxm_)
        {
            iconSpr_ = transform.FindChild("Icon").GetComponent<UISprite>();
            iconSpr_.depth = depth + 1;

            SetIconSprite(config.Type);
        }

        uiLabel_.text = storyConfig_.TotalIndex.ToString();

        uiSprite_.depth = depth;
        uiLabel_.depth = depth + 2;

        // hotConfig.Compare orders by chapter, then story id: e.g. hot (2,3) against this (2,1)
        // gives 1, so this story is already reached and shows NOR_ON; a negative result means the
        // story is locked.
        var cmp = hotConfig.Compare(config);
        if (cmp == 0)
        {
            isHot_ = true;

            var chapterPanel = GetComponentInParent<ChapterPanel>();
            var playPassAni = chapterPanel.IsPlayPassAni;
            // While the pass animation plays, the hot button starts disabled and greyed, and
            // PlayHotAni turns its collider back on later.
            if (playPassAni)
            {
                collider.enabled = false;
                SetSpriteName(NOR_OFF);
                return;
            }
            SetSpriteName(NOR_HOT);
        }
        else if (cmp > 0)
        {
            SetSpriteName(NOR_ON);
        }
        else if (cmp < 0)
        {
            SetSpriteName(NOR_OFF);
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Returns the animation length so callers can wait for it, or 0 when this is not the hot
    /// button.
    /// </summary>
    public float PlayHotAni()
    {
        float fTime = 0;
        if (isHot_)
        {
            animation.Play();
            if (isEaxm_)
            {
                fTime = animation["HotExamBtnAni"].length;
            }
            else
            {
				fTime = animation["HotBtnAni"].length;
            }
            StartCoroutine(DelayEnabledCollision(fTime)); 
        }
        return fTime;
    }

    private IEnumerator DelayEnabledCollision(float ft)
    {
        yield return new WaitForSeconds(ft);
        collider.enabled = true;
    }

    public void SetSpriteName(string name)
    {
        uiSprite_.spriteName = name;
        uiButton_.normalSprite = name;
    }

    public void OnClicked()
    {


        // An exam counts as passed when the player's progress is at or beyond this story, index
        // included.
        if (isEaxm_ && storyConfig_.IsPassedStory())
        {
            var isEnd = storyConfig_.IsEndStory();
            if (isEnd)
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_chapter_prompt_exam_end.ToString()));
            }
            else
            {
                WeakTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_chapter_prompt_exam_passed.ToString()));
            }
            return;
        }

        int cnt = storyConfig_.GetAllStoryConfig().Count;
        // A story id with one entry starts directly; several entries open a chooser panel.
        if (cnt == 1)
        {
            LevelManager.GetInstance().PlayGame(storyConfig_);
        }
        else
        {
            ChapterSecondPanel.Create(storyConfig_.GetAllStoryConfig());
        }
    }

    public void SetIconSprite(GameType type)
    {
        switch (type)
        {
            case GameType.Mole:
                iconSpr_.spriteName = "level_btn_dishu";
                break;
            case GameType.Link:
                iconSpr_.spriteName = "level_btn_jielong";
                break;
            case GameType.Quiz:
                iconSpr_.spriteName = "level_btn_dati";
                break;
            case GameType.FlyBird:
                iconSpr_.spriteName = "level_btn_feixing";
                break;
            case GameType.Ballute:
                iconSpr_.spriteName = "level_btn_qiqiu";
                break;
            // ImageGuess and any type not listed share the default icon.
            case GameType.ImageGuess:
            default:
                iconSpr_.spriteName = "level_btn_kantu";
                break;
        }
    }

}
