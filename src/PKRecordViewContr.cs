/*
 * Rebuilds the match history list from a server reply. Init reads the revenge price and the record
 * array, then SetUnits clones the template unit once per record, fills each clone and lays out the
 * grid.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class PKRecordViewContr : MonoBehaviour
{
    private const string UNIT_NAME = "unit_";

    public UIScrollView scrollView;
    public UIGrid grid;
    public PKRecordUnitContr contentsUnit;

    /// <summary>
    /// Read in Init before SetUnits, so every unit gets the price from the same reply.
    /// </summary>
    private int revengeCoin_;

    private List<GameObject> unitsObjList = new List<GameObject>();

    public void Init(JsonValue json)
    {
        JsonValue ptLogList = json.Get("ptLogList");
        revengeCoin_ = json.Get("revengeCoin").GetInt();
        SetUnits(ptLogList);
    }
    /// <summary>
    /// 生成Units
    /// </summary>
    public void SetUnits(JsonValue json)
    {
        //先删除原有Units
        foreach (GameObject obj in unitsObjList)
        {
            // DestroyImmediate removes the old rows at once, so the later grid Reposition lays out
            // only the new ones.
            DestroyImmediate(obj);
        }
        unitsObjList.Clear();

        for (int i = 0; i < json.GetLength(); i++)
        {
            GameObject objTemp = NGUITools.AddChild(grid.gameObject, contentsUnit.gameObject);
            objTemp.name = UNIT_NAME + i;
            unitsObjList.Add(objTemp);

            PKRecordUnitContr unitContr = objTemp.GetComponent<PKRecordUnitContr>();
            objTemp.SetActive(true);
            unitContr.SetInfo(json.Get(i), revengeCoin_);
        }

        // Runs after all rows exist: lay out, keep within the panel, then reset the scroll
        // position.
        grid.Reposition();
        grid.ConstrainWithinPanel();
        scrollView.ResetPosition();
    }
}
