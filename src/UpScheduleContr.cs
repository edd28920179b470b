/*
 * Draws a rank's star progress. SetPhysicalInfo stores the earned and total stars, then SetStarts
 * shows the first starSum sprites, filled for earned stars and as background for the rest, and
 * hides the others.
 */
using UnityEngine;

/*
 * PK 升级进度条
 */
public class UpScheduleContr : MonoBehaviour
{    
    public const string XING_ICON = "PK_dengji";
    public const string XING_BG = "PK_dengji_bg";
    private int starNum_;
    private int starSum_;

    public UISprite[] starsArr = new UISprite[5];

    public void SetPhysicalInfo(int starNum, int starSum = 5)
    {
        starNum_ = starNum;
        starSum_ = starSum;
        SetStarts();
    }

    private void SetStarts()
    {
        // E.g. starNum 2 and starSum 4 with five sprites: slots 0 and 1 are filled, 2 and 3 show
        // the background, and 4 is hidden. A starSum above the array length shows all five.
        for (int i = 0; i < starsArr.Length; i++)
        {
            UISprite star = starsArr[i];

            if (i < starSum_)
            {
                star.gameObject.SetActive(true);
                if (i < starNum_)
                {
                    star.spriteName = XING_ICON;
                }
                else
                {
                    star.spriteName = XING_BG;
                }
            }
            else
            {
                star.gameObject.SetActive(false);
            }
        }
    }
}
