/*
 * Holds one store entry loaded from JSON: its ids, coin count, cost, description, coin-bonus flag
 * and a map of bonus items from item id to count. LoadJson fills the entry and the properties
 * expose it. ItemBonusJsonArray turns the bonus map back into the array form sent when an order is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Text;


public class StoreConfig
{
    private int id_;
    private int alias_;
    private int iconCount_;
    private string iconType_ = string.Empty;
    private double iconSpend_;
    private string description_ = string.Empty;
    private bool isCoinBonus_;
    private Dictionary<int, int> itemBonus_ = new Dictionary<int, int>();

    public StoreConfig()
    {
        
    }


    /// <summary>
    /// Reads every key listed, and iconSpend is read as a float and widened to double. Bonus
    /// entries are written by id, so a repeated id keeps its last num. A second LoadJson call adds
    /// to the map instead of clearing it.
    /// </summary>
    public void LoadJson(MiniJson.JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        alias_ = json.Get("alias").GetInt();
        iconCount_ = json.Get("iconCount").GetInt();
        iconType_ = json.Get("iconType").GetString();
        iconSpend_ = json.Get("iconSpend").GetFloat();
        description_ = json.Get("description").GetString();

        isCoinBonus_ = json.Get("coinBonus").GetBoolean();
        MiniJson.JsonValue itemArray = json.Get("itemBonus");
        for (int j = 0; j < itemArray.GetLength(); j++)
        {
            MiniJson.JsonValue eachItem = itemArray.Get(j);
            itemBonus_[eachItem.Get("id").GetInt()] = eachItem.Get("num").GetInt();
        }
    }

    #region get/set
    public int ID
    {
        get
        {
            return id_;
        }
    }

    public int Alias
    {
        get
        {
            return alias_;
        }
    }

    public int IconCount
    {
        get
        {
            return iconCount_;
        }
    }

    public string IconType
    {
        get
        {
            return iconType_;
        }
    }

    public double IconSpend
    {
        get
        {
            return iconSpend_;
        }
        set
        {
            iconSpend_ = value;
        }
    }

    public string Description
    {
        get
        {
            return description_;
        }
    }

    public bool IsCoinBonus
    {
        get
        {
            return isCoinBonus_;
        }
        set
        {
            isCoinBonus_ = value;
        }
    }

    public Dictionary<int, int> ItemBonus
    {
        get
        {
            return itemBonus_;
        }
    }

    //组合赠送道具JsonArray
    public MiniJson.JsonValue ItemBonusJsonArray()
    {
        // Builds one object per bonus entry with itemId, itemName and itemNum. The id is converted
        // by NetUtility.ParseBagType, and the name is looked up in BagManager using the key cast
        // to BagType. An empty map gives an empty array.
        MiniJson.JsonValue itemJson = MiniJson.JsonValue.Array();

        foreach(KeyValuePair<int,int> pair in itemBonus_)
        {
            MiniJson.JsonValue newJson = new MiniJson.JsonValue();
            newJson.Add("itemId",NetUtility.ParseBagType(pair.Key,true));
            newJson.Add("itemName",BagManager.GetInstance().GetBagCellByID((BagType)pair.Key).Name);
            newJson.Add("itemNum", pair.Value);
            itemJson.Add(newJson);
        }
        return itemJson;
    }

    #endregion
}
