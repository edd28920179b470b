/// <summary>
/// Achievement task kinds. Each member takes the numeric value of the TaskType member with the same
/// name, so a cast between the two enums keeps its meaning, e.g. SharedCount is 7 in both.
/// </summary>
public enum AchieveTaskType
{
    SharedCount     = TaskType.SharedCount,
    QuizCount       = TaskType.QuizCount,
    BalluteCount    = TaskType.BalluteCount,
    MoleCount       = TaskType.MoleCount,
    LinkCount       = TaskType.LinkCount,
    FlyBirdCount    = TaskType.FlyBirdCount,
    PKStreakWinner  = TaskType.PKStreakWinner,
    CoinGetted      = TaskType.CoinGetted,
    CoinCost        = TaskType.CoinCost,
    GameTime        = TaskType.GameTime,
    DayTaskCount    = TaskType.DayTaskCount,
    MatchCount      = TaskType.MatchCount,
    MatchChallengeCount = TaskType.MatchChallengeCount,
}
