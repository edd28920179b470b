/*
 * Binds one row of a PK leaderboard to its NGUI widgets through write-only properties. Each setter
 * pushes its value straight into a label, sprite or texture. The optional rank sprite, prestige
 * label and level widget are skipped when they are not assigned.
 */
using UnityEngine;

public class PKRanklistInfoContr : MonoBehaviour
{
    public UILabel ranking;
    public UISprite rankSprite;
    public UILabel name;
    public UILabel winTotal;
    public UILabel winRate;
    public UISprite headSprite;
    public UITexture headTexture;
    public GameObject headBG;
    public UILabel prestige;
    public PKLevelWidget pkLevelContr;

    public string Ranking
    {
        set
        {
            ranking.text = value;

            // The value is parsed as an int, so it must be a plain integer string; ranks 1 to 3
            // switch on a medal sprite such as "top_2_icon", while higher ranks leave the sprite
            // as it already was.
            if (rankSprite != null)
            {
                int intRank = int.Parse(ranking.text);
                if (intRank <= 3)
                {
                    rankSprite.spriteName = string.Format("top_{0}_icon", intRank);
                    rankSprite.enabled = true;
                }
            }
        }
    }
    public string Name
    {
        set
        {
            name.text = value;
        }
    }
    public string WinTotal
    {
        set
        {
            winTotal.text = value;
        }
    }
    public string WinRate
    {
        set
        {
            winRate.text = value;
        }
    }
    public string HeadSprite
    {
        set
        {
            headSprite.spriteName = value;
        }
    }
    public Texture HeadTexture
    {
        set
        {
            headTexture.mainTexture = value;
        }
    }
    public string Prestige
    {
        set
        {
            if (prestige == null) return;

            prestige.text = value;
        }
    }

    /// <summary>
    /// The defaults -1 and null are passed through unchanged to PKLevelWidget.SetPKInfo.
    /// </summary>
    public void SetPKInfo(int levelInt = -1, string levelNameStr = null)
    {
        if (pkLevelContr != null)
            pkLevelContr.SetPKInfo(levelInt, levelNameStr);
    }
}
