/// <summary>
/// Idiom Match Type.
/// </summary>
public enum MatchType
{
    /// <summary>
    /// 打地鼠.
    /// </summary>
    Mole = 1,
    
    /// <summary>
    /// 支撑的小鸟.
    /// </summary>
    FlyBird = 2,
    
    /// <summary>
    /// 成语气球.
    /// </summary>
    Ballute = 3,
}
