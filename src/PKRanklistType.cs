/// <summary>
/// Rank list periods: Total at 0 and Week at 1.
/// </summary>
public enum PKRanklistType
{
    Total = 0,
    Week = 1,
}
