/*
 * Holds one image-guess question parsed from JSON: hint, image set, answer, candidate choices, and
 * the coin and prestige rewards.
 */
using UnityEngine;

public class GuessDataConfig : BaseConfig{

    private string imageSetId_;

    private string hintStr_;

    private string answer_;

    private string[] candidates_;

    /// <summary>
    /// 收益的金币数目
    /// </summary>
    private int coin_;

    /// <summary>
    /// 收益的威望数目
    /// </summary>
    private int prestige_;

    public string ImageSetId{
        get{
            return imageSetId_;
        }
    }

    public string HintStr{
        get{
            return hintStr_;
        }
    }

    public string Answer{
        get{
            return answer_;
        }
    }

    public string[] Candidates{
        get{
            return candidates_;
        }
    }

    public int Coin{
        get{
            return coin_;
        }
    }

    public int Prestige{
        get{
            return prestige_;
        }
    }

    public void Init(MiniJson.JsonValue json){
        // Fills the base id and difficulty, which BaseDataManager uses as the table key and for
        // filtering.
        id_ = json.Get("id").GetString();
        difficulty_ = json.Get("difficulty").GetInt();
        hintStr_ = json.Get("hintStr").GetString();
        imageSetId_ = json.Get("imageSetId").GetString();
        answer_ = json.Get("answer").GetString();

        MiniJson.JsonValue candidates = json.Get("candidates");
        // Copies the candidates into a new array sized to the JSON list; the property hands out
        // this same array, so callers such as UpsetArray can reorder it in place.
        candidates_ = new string[candidates.GetLength()];

        for (int i = 0; i < candidates.GetLength(); i++) {
            string item=candidates.Get(i).GetString();
            candidates_[i] = item;
        }

        coin_ = json.Get("coin").GetInt();

        prestige_ = json.Get("prestige").GetInt();
    }
}
