/// <summary>
/// Cell states for a matrix, with NONE as zero, then Blank, Open and Close.
/// </summary>
public enum MatrixType
{
	NONE = 0,
	Blank = 1,
	Open = 2,
	Close = 3,
}
