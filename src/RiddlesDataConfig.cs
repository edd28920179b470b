/*
 * Holds one idiom riddle read from JSON: the clue text, the answer string, the candidate strings
 * and a coin cost, plus an id and a difficulty kept in inherited BaseConfig fields.
 */
using MiniJson;

/// <summary>
/// 成语谜语一行配置表
/// </summary>
public class RiddlesDataConfig : BaseConfig
{
    private string question_;       //谜面
    public string Question
    {
        get { return question_; }
    }

    private string answer_;         //谜底
    public string Answer
    {
        get { return answer_; }
    }

    private string[] candidates_;    //备选字
    public string[] Candidates
    {
        get { return candidates_; }
    }


    private int coin_;              //花费金币
    public int Coin
    {
        get { return coin_; }
    }

    public void Init(JsonValue json)
    {
        id_ = json.Get("id").GetString(); ;
        difficulty_ = json.Get("difficulty").GetInt();

        question_ = json.Get("question").GetString();
        // The riddle panel compares this answer with the joined slot texts and indexes it by
        // character, one character per slot.
        answer_ = json.Get("answer").GetString();
        JsonValue candJson = json.Get("candidates");
        // Sized to the JSON array, so the candidate count comes from the data; the riddle panel
        // holds at most 24 candidates.
        candidates_ = new string[candJson.GetLength()];
        for (int i = 0; i < candJson.GetLength(); i++)
        {
            string str = candJson.Get(i).GetString();
            candidates_[i] = str;
        }

        coin_ = json.Get("coin").GetInt();
    }
}
