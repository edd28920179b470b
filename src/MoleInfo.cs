/*
 * Holds one round's phrase entry. It copies the ID, challenge, difficulty, name, candidates and
 * answer of a FourShortConfig, then adds per-round state: whether it was passed, a type, a color
 * value and a model type.
 */
using System;
using MiniJson;
using UnityEngine;
using Debug = BJDebug.Debug;

public class MoleInfo:FourShortConfig
{
    private bool isPassed_;
    private int type_;
    /// <summary>
    /// ColorValue and ModelType both start at -1 until a caller sets them.
    /// </summary>
    private int colorValue_ = -1;
    private int ModelType_ = -1;

    public MoleInfo(FourShortConfig config)
    {
        id_ = config.ID;
        challenge_ = config.Challenge;
        difficulty_ = config.Difficulty;
        name_ = config.Name;
        candidates_ = config.Candidates;
        answer_ = config.Answer;
    }

    public bool IsPass
    {
        get { return isPassed_; }
        set { isPassed_ = value; }
    }

    public int Type
    {
        get { return type_; }
        set { type_ = value; }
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

}
