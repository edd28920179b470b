/// <summary>
/// Sign-in states counted implicitly from zero: NONE, CURSIGN and SIGNED.
/// </summary>
public enum SignState
{
    NONE,
    CURSIGN,
    SIGNED,
}
