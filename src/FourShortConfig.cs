/*
 * Holds one word-puzzle record read from JSON: an id, challenge and difficulty numbers, a name
 * string and a candidates string. The name, the candidates and the answer can each be split into
 * one-character strings. The answer defaults to one random character of the name the first time
 * the Answer property is read. GetShortIndexs and GetShortIndex find answer characters inside the
 * name, and GetSureWords uses those positions to return the name with those slots blanked. Load or
 * set Name before calling any of the splitting methods, because they call ToCharArray on name_
 * directly.
 */
using System.Collections.Generic;
using MiniJson;
using UnityEngine;

/// <summary>
/// 五、四短词
/// </summary>
public class FourShortConfig
{
    protected int id_;
    protected int challenge_;
    protected int difficulty_;
    protected string name_;
    protected string candidates_;
    /// <summary>
    /// Starts empty so that the Answer getter picks a character lazily on first read.
    /// </summary>
    protected string answer_ = string.Empty;

    protected List<string> phraseList_ = new List<string>();

    public FourShortConfig() { }

    /// <summary>
    /// Reading config.Answer runs the source's lazy pick, so the copy and the source end up with
    /// the same answer character.
    /// </summary>
    public FourShortConfig(FourShortConfig config)
    {
        id_ = config.ID;
        challenge_ = config.Challenge;
        difficulty_ = config.Difficulty;
        name_ = config.Name;
        candidates_ = config.Candidates;
        answer_ = config.Answer;
    }

    /// <summary>
    /// Only these five keys are read; answer_ keeps its current value (empty on a new object), so
    /// Answer picks one later.
    /// </summary>
    public void Load(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        challenge_ = json.Get("challenge").GetInt();
        difficulty_ = json.Get("difficulty").GetInt();
        name_ = json.Get("name").GetString();
        candidates_ = json.Get("candidates").GetString();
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

    public string Name
    {
        get { return name_; }
        set { name_ = value; }
    }

    public List<string> GetNameWords()
    {
        var words = new List<string>();
        char[] chs = name_.ToCharArray();
        for (int i = 0; i < chs.Length; i++)
        {
            string str = new string(chs, i, 1);
            words.Add(str);
        }
        return words;
    }

    public string Candidates
    {
        get { return candidates_; }
        set { candidates_ = value; }
    }

    public List<string> GetCandidatesWords()
    {
        var words = new List<string>();
        char[] chs = candidates_.ToCharArray();
        for (int i = 0; i < chs.Length; i++)
        {
            string str = new string(chs, i, 1);
            words.Add(str);
        }
        return words;
    }

    public string Answer
    {
        get
        {
            if (string.IsNullOrEmpty(answer_))
            {
                // Example: name "画蛇添足" gives one of its four characters at random. The result is
                // stored, so every later read returns the same character.
                answer_ = MyMathf.GetRandomInList<string>(GetNameWords());
            }
            return answer_;
        }
        set { answer_ = value; }
    }

    /// <summary>
    /// Reads the answer_ field rather than the Answer property, so it returns an empty list until
    /// Answer has been read or set.
    /// </summary>
    public List<string> GetAnswerWords()
    {
        var words = new List<string>();
        char[] chs = answer_.ToCharArray();
        for (int i = 0; i < chs.Length; i++)
        {
            string str = new string(chs, i, 1);
            words.Add(str);
        }
        return words;
    }

    /// <summary>
    /// Stores the first position in the name of each answer character, packed from the front, but
    /// only when that position is above zero; unfilled slots stay 0. Example: name "画蛇添足", answer
    /// "蛇" gives [1]; answer "画" gives IndexOf 0, which is not stored, so the array stays [0].
    /// </summary>
    public int[] GetShortIndexs()
    {
        var aws = GetAnswerWords();
        int[] indexsToReturn = new int[aws.Count];
        int loop = 0;
        foreach (var v in aws)
        {
            int result = name_.IndexOf(v);
            if (result > 0)
            {
                indexsToReturn[loop] = result;
                loop++;
            }
        }
        return indexsToReturn;
    }

    /// <summary>
    /// Returns the answer's position in the name only when the answer is exactly one character; an
    /// empty or longer answer gives -1.
    /// </summary>
    public int GetShortIndex()
    {
        if (GetAnswerWords().Count == 1)
        {
            return name_.IndexOf(answer_);
        }
        return -1;
    }

    /// <summary>
    /// Blanks every name position that appears in the short-index array and copies the rest.
    /// Example: name "画蛇添足", indexes [1] gives ["画", "", "添", "足"]. An empty answer gives an empty
    /// array, so the whole name comes back unchanged.
    /// </summary>
    public List<string> GetSureWords()
    {
        var words = new List<string>();
        List<string> nameWords = GetNameWords();
        int[] defecitIndexs = GetShortIndexs();
        for (int i = 0; i < nameWords.Count; i++)
        {
            bool bHaveSetNull = false;
            foreach (var v in defecitIndexs)
            {
                if (v == i)
                {
                    words.Add(string.Empty);
                    bHaveSetNull = true;
                    break;
                }
            }
            if (bHaveSetNull)
                continue;
            words.Add(nameWords[i]);
        }
        return words;
    }

    /// <summary>
    /// Same split as GetNameWords, but into the reused phraseList_. Each call returns the same list
    /// object, and the next call clears it.
    /// </summary>
    public List<string> GetList()
    {
        phraseList_.Clear();
        char[] words = name_.ToCharArray();

        for (int i = 0; i < words.Length; i++)
        {
            string str = new string(words, i, 1);
            phraseList_.Add(str);
        }
        return phraseList_;
    }
}
