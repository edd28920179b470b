/// <summary>
/// Bag group kinds; only NONE at 0 and VIRTURL at 100 are defined.
/// </summary>
public enum BagGroupType
{
	NONE = 0,
	VIRTURL = 100,
}
