/// <summary>
/// Bag item identifiers numbered from 1000 upward, with a parallel set offset by 2000.
/// </summary>
public enum BagType
{
	Gold = 1000,
	PromptInfo = 1001,
	PromptSure = 1002,
	DelError = 1003,
	AddTime = 1004,
    Revive = 1005,//爆破
}

public enum BagTypeOther
{
	/// <summary>
	/// Each member keeps the same offset; Gold is 1000 + 2000 = 3000 and Revive is 3005.
	/// </summary>
	Gold       =  BagType.Gold + 2000,
	PromptInfo = BagType.PromptInfo + 2000,
	PromptSure = BagType.PromptSure + 2000,
	DelError   = BagType.DelError + 2000,
	AddTime    = BagType.AddTime + 2000,
    Revive = BagType.Revive + 2000,//爆破
}
