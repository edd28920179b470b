/// <summary>
/// Bag operations, with NONE as zero and four actions numbered 1 to 4.
/// </summary>
public enum BagOpe
{
	NONE = 0,
	Add  = 1,
	Show = 2,
	Dec  = 3,
	Assign = 4,
}
