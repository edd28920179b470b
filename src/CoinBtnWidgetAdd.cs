/*
 * Adds the coin-button prefab from Resources as a child on Awake and forwards refresh requests to
 * it; the child sets itself up and registers in its own Awake.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIComponent))]
public class CoinBtnWidgetAdd : MonoBehaviour 
{
    private CoinBtnWidget coinBtnWidget;

    private static string GUI_PATH = "Widgets/CoinBtnWidget";

    void Awake()
    {
        GameObject obj = NGUITools.AddChild(gameObject, (GameObject)Resources.Load(GUI_PATH));
        coinBtnWidget = obj.GetComponent<CoinBtnWidget>();
    }

    public void RefreshCoinText()
    {
        coinBtnWidget.RefreshCoinText();
    }
}
