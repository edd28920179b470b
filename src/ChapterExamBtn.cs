/*
 * Sets up an exam button on the chapter map; its sprite, clickability and label depend on how its
 * story compares with the hot story, and clicking it always starts its story.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class ChapterExamBtn : MonoBehaviour
{
    private UISprite uiSprite_;

    private UIButton uiButton_;

    private UILabel uiLabel_;

    private StoryConfig storyConfig_;

    private bool isHot_;

    public int depth = 2;

    /// <summary>
    /// These are static, so changing a sprite name affects every exam button.
    /// </summary>
    public static string NOR_HOT = "level_btn_on";

    public static string NOR_ON = "level_btn_last";

	public static string NOR_OFF = "level_btn_exam";

    public void Init(StoryConfig config, StoryConfig hotConfig)
    {
        storyConfig_ = config;

        uiSprite_ = GetComponent<UISprite>();
        uiButton_ = GetComponent<UIButton>();
        uiLabel_ = GetComponentInChildren<UILabel>();

        uiLabel_.text = storyConfig_.TotalIndex.ToString();

        uiSprite_.depth = depth;
        uiLabel_.depth = depth + 1;

        // Positive means the hot story lies beyond this one, so this story is reached; negative
        // locks the button and turns its collider off.
        var cmp = hotConfig.Compare(config);
        if (cmp == 0)
        {
            isHot_ = true;

            var chapterPanel = GetComponentInParent<ChapterPanel>();
            var playPassAni = chapterPanel.IsPlayPassAni;
            // During the pass animation the hot button starts locked, and PlayHotAni re-enables it
            // once the HotBtnAni clip has run.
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
    /// Returns the clip length to wait for, or 0 when this is not the hot button.
    /// </summary>
    public float PlayHotAni()
    {
        float fTime = 0;
        if (isHot_)
        {
            animation.Play();
			fTime = animation["HotBtnAni"].length;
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
        LevelManager.GetInstance().PlayGame(storyConfig_);
    }

}
