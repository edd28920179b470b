/*
 * Drives the tab that lists the player's created challenges and starts new ones. Init reads the
 * creation cost and the ptList rows, shows the cost and builds one PKCreateUnitContr clone per row
 * through SetUnits; the units call SetUnits again after their own requests. Pressing create picks
 * a random game type and sends PK_CREATE. The type picked last is skipped once it has come up
 * twice in a row. On success the cost is deducted, the random-pick animation plays, the game
 * starts, and PKPanel is set to reopen on tab 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class PKCreateViewContr : MonoBehaviour
{
    private const string UNIT_NAME = "unit_";

    public UIScrollView scrollView;
    public UIGrid grid;
    public PKCreateUnitContr contentsUnit;
    public BJLabel addCoinNum;
    public UILabel addStarNum;
    public UIButton creBtn;

    private List<string> filterTypeList_;   //排除上次游戏类型的条目数据
    private DialogBoxPanel boxPanel;
    /// <summary>
    /// Holds a position in filterTypeList_ at first; OnCreate then rewrites it to the matching
    /// position in pkTypeArr_, which the scroll animation needs.
    /// </summary>
    private int index_;
    private string gameType_;

    private List<GameObject> unitsObjList = new List<GameObject>();
    /// <summary>
    /// Stays 1 until a reply supplies another value.
    /// </summary>
    private int coinCreate_ = 1;
    private string[] pkTypeArr_ = new string[] { "FlyBird",
                                                "Mole",
                                                "Ballute" };  //全部游戏

    public int CoinCreate
    {
        set
        {
            coinCreate_ = value;
            SetAddCoin();
        }
    }

    public void Init(MiniJson.JsonValue json)
    {
        MiniJson.JsonValue ptList = json.Get("ptList");
        // The current coinCreate_ is passed as the fallback for a missing or non-integer value.
        coinCreate_ = json.Get("coinCreate").TryGetInt(coinCreate_);

        SetAddCoin();

        SetUnits(ptList);

        EventDelegate.Add(creBtn.onClick, OnCreate);
    }

    public void SetUnits(MiniJson.JsonValue json)
    {
        // DestroyImmediate removes the old units within this frame, so grid.Reposition below lays
        // out only the new children.
        foreach (GameObject obj in unitsObjList)
        {
            DestroyImmediate(obj);
        }
        unitsObjList.Clear();

        for (int i = 0; i < json.GetLength(); i++)
        {
            // contentsUnit is a template; each clone is named unit_0, unit_1, … and is activated
            // only after SetInfo has filled it.
            GameObject initObj = NGUITools.AddChild(grid.gameObject, contentsUnit.gameObject);
            initObj.name = UNIT_NAME + i;
            unitsObjList.Add(initObj);
            PKCreateUnitContr contr = initObj.GetComponent<PKCreateUnitContr>();
            contr.SetInfo(json.Get(i));
            initObj.SetActive(true);
        }

        // Lays out the new rows, keeps them inside the panel and scrolls back to the start.
        grid.Reposition();
        grid.ConstrainWithinPanel();
        scrollView.ResetPosition();
    }

    private void SetAddCoin()
    {
        // A positive cost, e.g. 3, is shown as a fixed prefix followed by 3; zero or a negative
        // value shows a fixed text instead.
        if (coinCreate_ > 0)
        { addCoinNum.text = "/0|" + coinCreate_; }
        else
        { addCoinNum.text = "免费"; }
    }

    private void FilterType()
    {
        filterTypeList_ = new List<string>();
        foreach (string str in pkTypeArr_)
        {
            filterTypeList_.Add(str);
        }

        // With one type nothing could be excluded. Example: last type Mole with typeNum 2 leaves
        // FlyBird and Ballute; with typeNum 1 all three stay.
        if (pkTypeArr_.Length > 1)
        {
            LastRanTypeInfo typeInfo = PlayerInfo.GetInstance().PKLastTypeInfo;  //外部数据
            Debug.Log("当前存储的类型信息：" + typeInfo.typeStr + "    " + typeInfo.typeNum);
            if (typeInfo.typeNum > 1)
            {
                filterTypeList_ = new List<string>();
                foreach (string str in pkTypeArr_)
                {
                    if (str != typeInfo.typeStr)
                    {
                        Debug.Log("~~~~~~~~~~~~~~~~~~~~~未剔除的类型：" + str);
                        filterTypeList_.Add(str);
                    }
                }
            }
        }
    }

    public void OnCreate()
    {
        FilterType();
        // The int overload's upper bound is exclusive, so the index is 0 to Count−1.
        index_ = Random.Range(0, filterTypeList_.Count);
        gameType_ = filterTypeList_[index_];
        int typeIndex = 0;
        // Maps the pick back to pkTypeArr_. Example: filtered list FlyBird, Ballute and index_ 1
        // picks Ballute, and the loop sets index_ to 2.
        foreach (string str in pkTypeArr_)
        {
            if (str == gameType_)
            {
                index_ = typeIndex;
                break;
            }
            typeIndex++;
        }
        Debug.Log("~~~~~~~~~~~~~~~~~~类型：" + gameType_ + "    索引：" + index_);
        CreatePK();
    }

    private void CreatePK()
    {
        Debug.Log("创建游戏记录，扣除对应金币！");
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.PK_CREATE, (json) =>
        {
            // Coins are deducted locally only after the server accepts the creation.
            PlayerInfo.GetInstance().DecCoin(coinCreate_);
            BeginGame(json);
        }, ReqFail);
        command.Add("gameType", gameType_);
        SocketManager.GetInstance().Send(command);
    }

    private void BeginGame(MiniJson.JsonValue json)
    {
        Debug.Log("金币扣除成功：" + MiniJson.JsonUtility.ToString(json));
        ShowRandomType();
    }

    private void ReqFail(MiniJson.JsonValue json)
    {
        int sc = json.Get("sc").GetInt();
        string er = json.Get("er").GetString();

        // Running out of coins opens the coin-offer prompt; every other code goes to the shared
        // failure handler.
        if (sc == NetSendFailManager.NO_COIN)
        {
            PKCoinAdd.Instance().TipADAddCoin();
        }
        else
        {
            NetSendFailManager.Instance().DisposeFailInfo(sc, er);
        }
    }

    private void ShowRandomType()
    {
        // Recorded before the animation so the next FilterType already sees this pick.
        RecordTypeInfo(gameType_);
        RanLookPanel ranLook = RanLookPanel.Create();
        ranLook.ScrollAtTarget(index_, () =>
        {
            ranLook.GetComponent<UIComponent>().End();
            PKCreateGameManager.Instance().CreateGame(gameType_, null);
            // PKPanel.SetTabActive reads this on its next opening and then resets it to 1.
            PKPanel.ACTIVE_TAB_NUM = 2;
        });
    }

    private void RecordTypeInfo(string typeStr)
    {
        LastRanTypeInfo info = PlayerInfo.GetInstance().PKLastTypeInfo; //本地数据，取出使用
        // Example: last type Mole with count 1 and Mole picked again gives count 2; FlyBird picked
        // instead gives FlyBird with count 1.
        if (info.typeStr == typeStr)
        {
            info.typeNum++;
        }
        else
        {
            info.typeStr = typeStr;
            info.typeNum = 1;
        }
        // Assigned back through the PlayerInfo property so the updated values are stored there.
        PlayerInfo.GetInstance().PKLastTypeInfo = info;  //本地数据
        Debug.Log("游戏类型：" + info.typeStr + "     次数：" + info.typeNum);
    }

}
