/*
 * Test panel whose close button, wired up in Awake, ends this object's UIComponent.
 */
using UnityEngine;
[RequireComponent(typeof(UIComponent))]
public class TestStartPanel : MonoBehaviour {

	// Use this for initialization
    public UIButton closeBtn;
	void Awake () {
        EventDelegate.Add(closeBtn.onClick, OnClose);
	}
	
    void OnClose()
    {
        GetComponent<UIComponent>().End();
    }
}
