/*
 * Applies server results to the local player: coin changes become tips, bag entries update item
 * counts in BagManager, and item grants add coins or items. Item ids come in two numbering
 * schemes, BagType and BagTypeOther. ParseBagType converts between them for six items, and the
 * grant path chooses which scheme an incoming id is read in, while the bag itself is always
 * indexed by BagType. The public static string fields are the JSON keys that these methods and
 * SocketNetCommand read.
 */
using MiniJson;
using UnityEngine;

public class NetUtility
{

	/// <summary>
	/// These keys are read from responses here and in SocketNetCommand's upload and download steps;
	/// checkPoints is the key the transcript log is uploaded under.
	/// </summary>
	public static string CHECKPOINTS = "checkPoints";
    public static string CHAPTER = "chapter";
    public static string STORY = "story";
    public static string COIN = "coin";
	public static string ADD_COIN = "addCoin";
	public static string DEC_COIN = "costCoin";
	public static string BAG = "bag";

    /// <summary>
    /// Only shows tips for addCoin and costCoin and does not itself change the coin count.
    /// isShowTip silences those two tips, but not the bag handling or its tips.
    /// </summary>
    public static void ProgressCurrency(JsonValue json, bool isShowTip = true)
    {
		if (!json.Get(ADD_COIN).IsNull() && isShowTip)
		{
			WeakTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_addCoin_format.ToString()), json.Get(ADD_COIN).GetInt()));
			ShowGoldPanel.Create();
		}
		if (!json.Get(DEC_COIN).IsNull() && isShowTip)
		{
			WeakTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_decCoin_format.ToString()), json.Get(DEC_COIN).GetInt()));
		}
		// bag is read as an array. Each entry is turned into a BagCellBase, whose BagOpe decides
		// what happens to the matching BagManager cell.
		if (!json.Get(BAG).IsNull())
        {
            JsonValue items = json.Get(BAG);
            for (int i = 0; i < items.GetLength(); i++)
            {
                JsonValue item = items.Get(i);

                BagCellBase bagCellBase = new BagCellBase(item);
                
                switch (bagCellBase.BagOpe)
                {
                    // Example: a cell holding 3 that receives Num 2 becomes 5 and shows "+name x2"
                    // plus the gold panel; Dec would leave it at 1.
                    case BagOpe.Add:
                        {
                            BagManager.GetInstance().GetBagCellByID(bagCellBase.Type).Num += bagCellBase.Num;
							WeakTipController.CreateAuto("+" + bagCellBase.IconName + " x" + bagCellBase.Num);
							ShowGoldPanel.Create();
                        }
						break;
                    case BagOpe.Dec:
                        {
                            BagManager.GetInstance().GetBagCellByID(bagCellBase.Type).Num -= bagCellBase.Num;
                            WeakTipController.CreateAuto("-" + bagCellBase.IconName + " x" + bagCellBase.Num);
                        }
						break;
                    // Show only displays the tip and leaves the count unchanged.
                    case BagOpe.Show:
                        WeakTipController.CreateAuto(bagCellBase.IconName + " x" + bagCellBase.Num);
						break;
                    // Assign overwrites the count without a tip, so 3 becomes 2 for Num 2. Unknown
                    // operations fall to default and are ignored.
                    case BagOpe.Assign:
                        {
                            BagManager.GetInstance().GetBagCellByID(bagCellBase.Type).Num = bagCellBase.Num;
                        }
						break;
                    default:
                        break;
                }
            }
		}
    }

    /// <summary>
    /// Expects an array of objects with itemId and itemNum. Each pair is granted through
    /// Progress(int, int) with its default argument, so the ids are read as BagTypeOther.
    /// </summary>
    public static void Progress(JsonValue json)
    {
        for (int i = 0; i < json.GetLength(); i++)
        {
            JsonValue itemData = json.Get(i);
            int itemId = itemData.Get("itemId").GetInt();
            int itemNum = itemData.Get("itemNum").GetInt();
            Progress(itemId, itemNum);
        }
    }
    //type = true 在通讯中的 BagType 转换到 游戏中的 BagTypeOther
    //type = false 在通讯中的 BagTypeOther 转换到 游戏中的 BagType
    public static int ParseBagType(int itemId, bool isParseToBagTypeOther)
    {
        if (isParseToBagTypeOther)
        {
            return ParseBagTypeToBagTypeOther(itemId);
        }
        return ParseBagTypeOtherToBagType(itemId);
    }

    private static int ParseBagTypeOtherToBagType(int itemId)
    {
        // Ids outside the six mapped items are returned unchanged, so an unknown id passes through
        // as it is.
        int typeTransformed = itemId;
        switch ((BagTypeOther)itemId)
        {
            case BagTypeOther.Gold:
                typeTransformed = (int)BagType.Gold;
                break;
            case BagTypeOther.PromptInfo:
                typeTransformed = (int)BagType.PromptInfo;
                break;
            case BagTypeOther.PromptSure:
                typeTransformed = (int)BagType.PromptSure;
                break;
            case BagTypeOther.DelError:
                typeTransformed = (int)BagType.DelError;
                break;
            case BagTypeOther.AddTime:
                typeTransformed = (int)BagType.AddTime;
                break;
            case BagTypeOther.Revive:
                typeTransformed = (int)BagType.Revive;
                break;
            default:
                break;
        }
        return typeTransformed;
    }

    private static int ParseBagTypeToBagTypeOther(int itemId)
    {
        // Holds the same six mappings in the other direction; any other id is returned unchanged.
        int typeTransformed = itemId;
        switch ((BagType)itemId)
        {
            case BagType.Gold:
                typeTransformed = (int)BagTypeOther.Gold;
                break;
            case BagType.PromptInfo:
                typeTransformed = (int)BagTypeOther.PromptInfo;
                break;
            case BagType.PromptSure:
                typeTransformed = (int)BagTypeOther.PromptSure;
                break;
            case BagType.DelError:
                typeTransformed = (int)BagTypeOther.DelError;
                break;
            case BagType.AddTime:
                typeTransformed = (int)BagTypeOther.AddTime;
                break;
            case BagType.Revive:
                typeTransformed = (int)BagTypeOther.Revive;
                break;
            default:
                break;
        }
        return typeTransformed;
    }

	/// <summary>
	/// isUseTypeTwo defaults to true, which reads the id as BagTypeOther; false reads it as
	/// BagType. For the six items, both paths have the same effects.
	/// </summary>
	public static void Progress(int itemId, int num, bool isUseTypeTwo = true)
    {
        if (isUseTypeTwo)
        {
            BagTypeOtherProgress(itemId, num);
        }
        else
        {
            BagTypeProgress(itemId, num);
        }
    }

    private static void BagTypeProgress(int itemId, int num)
    {
        switch ((BagType)itemId)
        {
            case BagType.Gold:
                    // Gold goes to the player's coin total rather than to a bag cell, and shows
                    // the add-coin tip and the gold panel.
                    PlayerInfo.GetInstance().AddCoin(num, false);
                    WeakTipController.Create(
                        string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_addCoin_format.ToString()),
                        num));
					ShowGoldPanel.Create();
                break;
            case BagType.PromptInfo:
                // Items are added to the BagManager cell for the same item, which is keyed by
                // BagType.
                BagManager.GetInstance().GetBagCellByID(BagType.PromptInfo).Num += num;
                WeakTipController.CreateAuto("+信息提示道具 x" + num);
                break;
            case BagType.PromptSure:
                BagManager.GetInstance().GetBagCellByID(BagType.PromptSure).Num += num;
                WeakTipController.CreateAuto("+正确字提示道具 x" + num);
                break;
            case BagType.DelError:
                BagManager.GetInstance().GetBagCellByID(BagType.DelError).Num += num;
                WeakTipController.CreateAuto("+删除错误字提示道具 x" + num);
                break;
            case BagType.AddTime:
                BagManager.GetInstance().GetBagCellByID(BagType.AddTime).Num += num;
                WeakTipController.CreateAuto("+延长时间道具 x" + num);
                break;
            case BagType.Revive:
                BagManager.GetInstance().GetBagCellByID(BagType.Revive).Num += num;
                WeakTipController.CreateAuto("+复活道具 x" + num);
                break;
            default:
                break;
        }
    }

    private static void BagTypeOtherProgress(int itemId, int num)
    {
        // Only the incoming id is read as BagTypeOther. The cells updated below are still looked
        // up by BagType, so each case maps to its BagType counterpart.
        switch ((BagTypeOther)itemId)
        {
            case BagTypeOther.Gold:
                    PlayerInfo.GetInstance().AddCoin(num, false);
                    WeakTipController.Create(
                        string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_addCoin_format.ToString()),
                        num));
					ShowGoldPanel.Create();
                break;
            case BagTypeOther.PromptInfo:
                BagManager.GetInstance().GetBagCellByID(BagType.PromptInfo).Num += num;
                WeakTipController.CreateAuto("+信息提示道具 x" + num);
                break;
            case BagTypeOther.PromptSure:
                BagManager.GetInstance().GetBagCellByID(BagType.PromptSure).Num += num;
                WeakTipController.CreateAuto("+正确字提示道具 x" + num);
                break;
            case BagTypeOther.DelError:
                BagManager.GetInstance().GetBagCellByID(BagType.DelError).Num += num;
                WeakTipController.CreateAuto("+删除错误字提示道具 x" + num);
                break;
            case BagTypeOther.AddTime:
                BagManager.GetInstance().GetBagCellByID(BagType.AddTime).Num += num;
                WeakTipController.CreateAuto("+延长时间道具 x" + num);
                break;
            case BagTypeOther.Revive:
                BagManager.GetInstance().GetBagCellByID(BagType.Revive).Num += num;
                WeakTipController.CreateAuto("+复活道具 x" + num);
                break;
            // Ids that match none of the six items are ignored without a tip.
            default:
                break;
        }
    }
}
