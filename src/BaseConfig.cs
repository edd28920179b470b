/*
 * Base type for config records: a read-only id and difficulty that subclasses set through the
 * protected fields.
 */
using UnityEngine;

public class BaseConfig
{
    protected string id_;
    protected int difficulty_;
    public BaseConfig() {}


    public string Id
    {
        get { return id_; }
    }

    public int Difficulty
    {
        get { return difficulty_; }
    }
}
