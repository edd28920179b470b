/// <summary>
/// Task kinds that daily tasks can use. Each reuses its TaskType value, so the two enums convert by
/// cast.
/// </summary>
public enum DayTaskType
{
	NormalCount     = TaskType.NormalCount,
	DekaronCount    = TaskType.DekaronCount,
	PKCount         = TaskType.PKCount,
	PromptCount     = TaskType.PromptCount,
	PKSucceedCount  = TaskType.PKSucceedCount,
	SharedCount     = TaskType.SharedCount,
	MoleCount       = TaskType.MoleCount,
	BalluteCount    = TaskType.BalluteCount,
	FlyBirdCount    = TaskType.FlyBirdCount,
}
