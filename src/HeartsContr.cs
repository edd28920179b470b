/*
 * Shows a row of heart sprites where the first heartsNum are drawn with the red sprite and the
 * rest with the background sprite.
 */
using UnityEngine;

public class HeartsContr : MonoBehaviour {

    public const string HEART_RED = "score_xin";
    public const string HEART_BG = "score_xin1";

    public UISprite[] heartsArr = new UISprite[5];
    public UISpriteAnimation[] spAniArr = new UISpriteAnimation[5];

    private int heartsNum_;

    public void SetHeartsNum(int heartsNum)
    {
        // Skips the sprite loop when the count is unchanged; since the cached count starts at 0, a
        // first call with 0 also leaves the sprites untouched.
        if (heartsNum_ == heartsNum)
        {
            return;
        }
        heartsNum_ = heartsNum;
        for (int i = 0; i < heartsArr.Length; ++i)
        {
            UISprite theSprite = heartsArr[i];
            // With five sprites and heartsNum 3, indexes 0 to 2 become red and indexes 3 and 4
            // show the background.
            if (i < heartsNum_)
            {
                theSprite.spriteName = HEART_RED;
            }
            else
            {
                theSprite.spriteName = HEART_BG;
            }
        }
    }
}
