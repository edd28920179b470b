/// <summary>
/// Grades from F at 0 up to S at 5, so comparing the values orders them from F to S.
/// </summary>
public enum EvaluateLevel
{
	F = 0,
	D = 1,
	C = 2,
	B = 3,
	A = 4,
	S = 5,
}
