/// <summary>
/// Ballute Item Type 
/// </summary>
public enum BalluteType
{
	/// <summary>
	/// Normal is zero, so a default BalluteType value reads as Normal.
	/// </summary>
	Normal = 0,
	Buff = 1,
}
