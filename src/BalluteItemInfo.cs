/*
 * Holds the data for one balloon, such as its id, type, score, phrase, color index and model
 * choice, as plain properties.
 */
using UnityEngine;

public class BalluteItemInfo
{
    int id_;
    int type_;
    int score_;
    string char_ = string.Empty;
    Color color_;
    int colorValue_ = -1;
    int ModelType_;
    string specifyModelName_ = string.Empty;

    public int ID
    {
        get { return id_; }
        set { id_ = value; }
    }

    public int Type
    {
        get { return type_; }
        set { type_ = value; }
    }

    public int Score
    {
        get { return score_; }
        set { score_ = value; }
    }

    public string Char
    {
        get { return char_; }
        set { char_ = value; }
    }

    public int ColorValue
    {
        get { return colorValue_; }
        set { colorValue_ = value; }
    }

    public int ModelType
    {
        get { return ModelType_; }
        set { ModelType_ = value; }
    }

    public string SpecifyModelName
    {
        get { return specifyModelName_; }
        set { specifyModelName_ = value; }
    }

    public Color Color
    {
        // The color is derived from ColorValue through the factory, so the default -1 clamps to
        // the first balloon color. This needs the factory instance to exist.
        get { return BalluteFactory.GetInstance().GetBalluteColor(colorValue_); }
        set { color_ = value; }
    }
}
