/*
 * Builds a modal dialog from a Resources prefab: either an info box with a close button, or a
 * confirm box with confirm and close buttons. Both buttons are routed through one handler. The
 * static Create methods instantiate the prefab, whose Awake caches the UIComponent, then wire
 * callbacks and set the text. A click ends the dialog's UIComponent and then calls the callback
 * stored for that button.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class ConfirmDlg : MonoBehaviour {
	private const string CONFIRM_PATH = "GUI/ConfirmDlg";
	private const string INFO_PATH    = "GUI/InfoDlg";
	
	// Internal
	private UIEventListener.VoidDelegate    confirmFun_              = null;
	private UIEventListener.VoidDelegate    closeFun_                = null;
	private UIComponent                     component_               = null;

	// Prefab
	public LanguageBasicTextPair title;
	public LanguageBasicTextPair close;
	public LanguageBasicTextPair confirm;
	public GameObject confirmBtn;
	public GameObject closeBtn;
	public BJLabel content;


	void Awake()
	{
		component_ = gameObject.GetComponent<UIComponent>();
	}
	
	static public ConfirmDlg CreateInfo(UIEventListener.VoidDelegate closeFun, string text)
	{
		// The loaded prefab must carry a ConfirmDlg; the cast and GetComponent rely on it.
		GameObject    dlgObj  = (GameObject)Instantiate(UnityEngine.Resources.Load(INFO_PATH));
		ConfirmDlg comp      = dlgObj.GetComponent<ConfirmDlg>();
		comp.InitInfo(closeFun);
        comp.InitText( text );
		return comp;
	}

	static public ConfirmDlg CreateConfirm(UIEventListener.VoidDelegate confirmFun,UIEventListener.VoidDelegate closeFun, string text)
	{
		GameObject    dlgObj  = (GameObject)Instantiate(UnityEngine.Resources.Load(CONFIRM_PATH));
		ConfirmDlg comp      = dlgObj.GetComponent<ConfirmDlg>();
		comp.InitConfirm(confirmFun,closeFun);
        comp.InitText( text );
		return comp;
	}

		
	private void InitInfo( UIEventListener.VoidDelegate closeFun)
	{
		closeFun_      = closeFun;
		UIEventListener.Get( closeBtn ).onClick = OnCloseDlg;

		title.Refresh();
		close.Refresh();
	}

	private void InitConfirm(UIEventListener.VoidDelegate confirmFun,UIEventListener.VoidDelegate closeFun)
	{
		// The close button and shared labels are set up first, so the confirm dialog reuses the
		// info setup and only adds the confirm button.
		InitInfo( closeFun );

		confirmFun_ = confirmFun;
		confirm.Refresh();
		UIEventListener.Get( confirmBtn ).onClick = OnCloseDlg;
	}

    private void InitText( string text )
    {
        content.gameObject.active = true;
        content.text = text ;
    }
	
	private void OnCloseDlg(GameObject go)
	{
		// The panel is ended before the callback runs, so anything the callback opens starts after
		// this dialog has begun closing. A click from an object that is neither button only closes
		// the dialog. Null callbacks are skipped.
		component_.End();
	    if (go == confirmBtn)
	    {
	        if (confirmFun_ != null)
	        {
	            confirmFun_(go);
	        }
	    }
        else if (go == closeBtn)
        {
            if (closeFun_ != null)
            {
                closeFun_(go);
            }
        }
	}
}
