/*
 * Exposes one leaderboard row's widgets through write-only properties that push text, sprite names
 * or a texture straight into the NGUI components; RankListPanel fills each row through them.
 */
using UnityEngine;

public class RankLineContr : MonoBehaviour
{
    public UILabel league;
    public UILabel id;
    public UILabel score;
    public UISprite headSprite;
    public UITexture headTexture;
    /// <summary>
    /// RankListPanel shows headBG when a texture head is used and hides it when the sprite head is
    /// shown instead.
    /// </summary>
    public GameObject headBG;

    public string League
    {
        set
        {
            league.text = value;
        }
    }

    public string ID
    {
        set
        {
            id.text = value;
        }
    }

    public string Score
    {
        set
        {
            score.text = value;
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
}
