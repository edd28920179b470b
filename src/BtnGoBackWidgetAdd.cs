/*
 * On Awake, loads the back-button widget prefab from Resources, adds it as a child and hands it
 * this object's UIComponent. The child's Awake has already run during instantiation, so CurWidget
 * is set twice to the same widget.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIComponent))]
public class BtnGoBackWidgetAdd : MonoBehaviour 
{
    private static string GUI_PATH = "Widgets/BtnGoBackWidget";

    void Awake()
    {
        UIComponent component = gameObject.GetComponent<UIComponent>();

        GameObject obj = NGUITools.AddChild(gameObject,(GameObject)Resources.Load(GUI_PATH));
        BtnGoBackWidget widget = obj.GetComponent<BtnGoBackWidget>();
        widget.Init(component);
    }
}
