/*
 * Holds one puzzle read from JSON: ids, answers, a candidate character string and a 2D grid of
 * cell strings. From these it derives the answer characters and single-character candidate tiles.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LinkPhraseConfig
{
    protected int id_ = 0;
    private int challenge_;
    private int difficulty_;
    protected List<string> answers_ = new List<string>();
    protected string candidates_ = null;
    protected string[,] matrix_ = null;

    protected List<string> results_ = new List<string>();

    /// <summary>
    /// Answers are appended, not replaced, so loading twice into one object doubles them. The grid
    /// is sized from the row count and the first row's length when cell [0,0] is read, so every row
    /// must be as long as the first; an empty matrix leaves matrix_ null.
    /// </summary>
    public void Load(MiniJson.JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        challenge_ = json.Get("challenge").GetInt();
        difficulty_ = json.Get("difficulty").GetInt();
        MiniJson.JsonValue jsonAnswers = json.Get("answers");
        for (int i = 0; i < jsonAnswers.GetLength(); i++)
        {
            answers_.Add(jsonAnswers.Get(i).GetString());
        }
        candidates_ = json.Get("candidates").GetString();
        MiniJson.JsonValue jsonMatrix = json.Get("matrix");
        for (int i = 0; i < jsonMatrix.GetLength(); i++)
        {
            MiniJson.JsonValue jsonRow = jsonMatrix.Get(i);
            for (int j = 0; j < jsonRow.GetLength(); j++)
            {

                if (i == 0 && j == 0)
                { matrix_ = new string[jsonMatrix.GetLength(), jsonRow.GetLength()]; }
                matrix_[i, j] = jsonRow.Get(j).GetString();
            }
        }

    }



    public int ID
    {
        get { return id_; }
        set { id_ = value; }
    }
    public int Challenge
    {
        get { return challenge_; }
        set { challenge_ = value; }
    }
    public int Difficulty
    {
        get { return difficulty_; }
        set { difficulty_ = value; }
    }
    public List<string> Answers
    {
        get { return answers_; }
        set { answers_ = value; }
    }

    /// <summary>
    /// Scans the grid row by row and takes the first character of each cell that has a '.' after
    /// position 0. The list is built once and cached, but a grid with no such cell is rescanned on
    /// every call.
    /// </summary>
    public List<string> GetResults()
    {
        if (results_.Count == 0)
        {
            for (int n = 0; n <= matrix_.GetUpperBound(0); n++)
            {
                for (int i = 0; i <= matrix_.GetUpperBound(1); i++)
                {
                    if (matrix_[n, i].IndexOf(".") > 0)
                    {
                        char[] chars = matrix_[n, i].ToCharArray();
                        string text = new string(chars, 0, 1);
                        results_.Add(text);
                    }
                }
            }
        }
        return results_;
    }

    public string Candidates
    {
        get { return candidates_; }
        set { candidates_ = value; }
    }

    /// <summary>
    /// Splits the candidate string into one-character strings, one per UTF-16 char, keeping their
    /// order.
    /// </summary>
    public List<string> GetCandidatesWords()
    {
        List<string> list = new List<string>();
        char[] chars = candidates_.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            string text = new string(chars, i, 1);
            list.Add(text);
        }
        return list;
    }

    public string[,] Matrix
    {
        get { return matrix_; }
        set { matrix_ = value; }
    }

    public void TestShow()
    {


    }

}
