/*
 * Holds one quiz question read from JSON: an id, a difficulty, a type, the question text, the
 * answer and a list of candidate answers.
 */
using UnityEngine;
using MiniJson;

public class QuizDataConfig : BaseConfig {

    private string type_;
    private string question_;
    private string answer_;
    private string[] candidates_;

    public string Type { get { return type_; } }
    public string Question { get { return question_; } }
    public string Answer { get { return answer_; } }
    public string[] Candidates { get { return candidates_; } }

    /// <summary>
    /// id_ and difficulty_ are inherited from BaseConfig. Candidates keep their JSON order, so a
    /// four-entry "candidates" array gives a four-element array indexed 0 to 3.
    /// </summary>
    public void Init(JsonValue json)
    {
        id_ = json.Get("id").GetString();
        difficulty_ = json.Get("difficulty").GetInt();
        type_ = json.Get("type").GetString();
        question_ = json.Get("question").GetString();
        answer_ = json.Get("answer").GetString();
        JsonValue array = json.Get("candidates");
        candidates_ = new string[array.GetLength()];
        for (int i = 0; i < array.GetLength(); ++i)
        {
            candidates_[i] = array.Get(i).GetString();
        }
    }
}
