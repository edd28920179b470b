/*
 * Holds one score range's evaluation text and coin reward. Setting Evaluate also parses the text
 * as an EvaluateLevel name and stores its number.
 */
using UnityEngine;

public class TranscriptContrast
{
    private string evaluate_;
    private int rewardCoin_;

    /// <summary>
    /// Stays -1 until Evaluate is set.
    /// </summary>
    private int evaluateLevel_ = -1;

    public int EvaluateLevel
    {
        get { return evaluateLevel_; }
    }

    public string Evaluate
    {
        get
        {
            return evaluate_;
        }
        set
        {
            evaluate_ = value;
            // Enum.Parse throws for text that is not an EvaluateLevel name.
            evaluateLevel_ = (int)System.Enum.Parse(typeof(EvaluateLevel), evaluate_);
        }
    }

    public int RewardCoin
    {
        get
        {
            return rewardCoin_;
        }
        set { rewardCoin_ = value; }
    }

}
