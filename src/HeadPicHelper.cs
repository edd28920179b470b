/*
 * Chooses between the player's head texture and a level-based sprite for an avatar. When
 * PlayerInfo holds a HeadPic, the texture shows and the sprite hides. Otherwise the sprite gets
 * the Head name from the ExperienceTitleManager config for the hot-story chapter, and the texture
 * hides. The static Set overloads apply this to given widgets, or to the first of each type found
 * under an object. Awake applies it to widgets on this object.
 */
using UnityEngine;

public class HeadPicHelper : MonoBehaviour 
{
    private UISprite uiSprite_;
    private UITexture uiTex_;

    /// <summary>
    /// When true, Awake keeps the level sprite visible even if a head texture exists.
    /// </summary>
    public bool bForceShowLevelIcon = false;

    public static void Set(UISprite uiSprite, UITexture uiTex)
    {
        if (PlayerInfo.GetInstance().HeadPic == null)
        {
            uiSprite.spriteName = ExperienceTitleManager.Instance().GetConfigForLevel(LevelManager.GetInstance().GetHotStoryConfig().CharpterId).Head;
            uiSprite.gameObject.active = true;
            uiTex.gameObject.active = false;
        }
        else
        {
            uiTex.mainTexture = PlayerInfo.GetInstance().HeadPic;
            uiTex.gameObject.active = true;
            uiSprite.gameObject.active = false;
        }
    }

    public static void Set(GameObject obj)
    {
        // Passing true includes inactive children, which matters because one of the two widgets is
        // normally hidden.
        UISprite uiSprite = obj.GetComponentInChildren<UISprite>(true);
        UITexture uiTex = obj.GetComponentInChildren<UITexture>(true);

        if (PlayerInfo.GetInstance().HeadPic == null)
        {
            uiSprite.spriteName = ExperienceTitleManager.Instance().GetConfigForLevel(LevelManager.GetInstance().GetHotStoryConfig().CharpterId).Head;
            uiSprite.gameObject.active = true;
            uiTex.gameObject.active = false;
        }
        else
        {
            uiTex.mainTexture = PlayerInfo.GetInstance().HeadPic;
            uiTex.gameObject.active = true;
            uiSprite.gameObject.active = false;
        }
    }

    public static void SetLevelIcon(UISprite uiSprite)
    {
        uiSprite.spriteName = ExperienceTitleManager.Instance().GetConfigForLevel(LevelManager.GetInstance().GetHotStoryConfig().CharpterId).Head;
    }

    public static void SetQQIcon(UITexture uiTex)
    {
        // Assigns HeadPic as is, even when it is null.
        uiTex.mainTexture = PlayerInfo.GetInstance().HeadPic;
    }

	// Use this for initialization
	void Awake () 
    {
        uiSprite_ = GetComponent<UISprite>();
        uiTex_ = GetComponent<UITexture>();

        if (uiSprite_ != null)
        {
            // The sprite name is set whether or not the head texture ends up shown, so the sprite
            // is filled in if it is shown later.
            SetLevelIcon(uiSprite_);

            if (!bForceShowLevelIcon && PlayerInfo.GetInstance().HeadPic != null)
            {
                uiSprite_.gameObject.active = false;
            }
        }

        if (uiTex_ != null)
        {
            // Unlike the sprite branch, this leaves the texture object's active state unchanged.
            SetQQIcon(uiTex_);
        }
	}
}
