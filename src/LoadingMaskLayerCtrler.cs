/*
 * Creates the loading mask from the GUI/LoadingMaskLayer prefab and closes it by calling End on
 * the UIComponent that RequireComponent puts beside it.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class LoadingMaskLayerCtrler : MonoBehaviour
{
    private static string GUI_PATH = "GUI/LoadingMaskLayer";

    public static LoadingMaskLayerCtrler Create()
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load(GUI_PATH)) as GameObject;
        return go.GetComponent<LoadingMaskLayerCtrler>();
    }
    
    public void Close()
    {
        this.gameObject.GetComponent<UIComponent>().End();
    }
}
