/*
 * Decides whether the lobby shows login buttons, and drives the login flow. Init stores the
 * callback that opens the main game UI. If the buttons are suppressed, it opens that UI at once.
 * Otherwise ShowGameUI runs only after a successful platform login or a visitor choice. ShowGameUI
 * hides the login buttons, plays the button animations and opens the daily sign-in request half a
 * second later.
 */
using UnityEngine;
using System.Collections;

public class MainLoginContr : MonoBehaviour
{
    public Animator centBtnsAnim;
    public GameObject botmBtnsTweenObj;
    public UIButton qqLoginBtn;
    public UIButton qihooLoginBtn;
    public UIButton visitorsLoginBtn;
    private FunDelegate.VoidDelegate callMainFun_;
    private string clickBtnName_;
    private LoginType loginType_;
    private TipLoginPanel tipLoginPanel_;

    public void Init(FunDelegate.VoidDelegate mainFun)
    {
        callMainFun_ = mainFun;
        if (!ShowLoginBtns())
            ShowGameUI();
    }

    private bool ShowLoginBtns()
    {
        bool shareOff = PlatformSpecificContr.Instance().ShareOff;
        bool isPlatform = PlayerInfo.GetInstance().IsPlatform;
        string loginType = PlayerInfo.GetInstance().LoginTypeStr;

        // Login is skipped when sharing is off, when PlayerInfo.IsPlatform is set, or when a
        // visitor login was recorded earlier by OnVisitorsLoginBtn.
        if (shareOff || isPlatform || loginType == "visitors")
        {
            qqLoginBtn.transform.parent.gameObject.SetActive(false);
			qihooLoginBtn.transform.parent.gameObject.SetActive(false);
            visitorsLoginBtn.transform.parent.gameObject.SetActive(false);
            return false;
        }

        EventDelegate.Add(qqLoginBtn.onClick, OnAccountLogin);
		EventDelegate.Add(qihooLoginBtn.onClick, OnAccountLogin);
        EventDelegate.Add(visitorsLoginBtn.onClick, OnVisitorsLoginBtn);
        return true;
    }

    private void ShowGameUI()
    {
        if (callMainFun_ != null)
        {
            callMainFun_();
        }
        qqLoginBtn.transform.parent.gameObject.SetActive(false);
		qihooLoginBtn.transform.parent.gameObject.SetActive(false);
        visitorsLoginBtn.transform.parent.gameObject.SetActive(false);
        // 核心按钮动画
        centBtnsAnim.Play("BtnCenterAni");
        // 底部按钮动画
        botmBtnsTweenObj.SetActive(true);
        // The coroutine is started by name, so the string must match the method name.
        StartCoroutine("CheckSignInPanel");
    }

    private IEnumerator CheckSignInPanel()
    {
        yield return new WaitForSeconds(0.5f);
        EveryDaySignInPanel.OnRequest();
    }

    //账号登录
    private void OnAccountLogin()
    {
        clickBtnName_ = UIButton.current.name;
        PlayerInfo.USER_LOGIN = true;
        // Any other button name leaves loginType_ at its previous value, which is the enum default
        // on the first call.
        if (clickBtnName_ == "QQBtn")
        {
            loginType_ = LoginType.qq;
        }
		else if (clickBtnName_ == "QihooBtn")
		{
			loginType_ = LoginType.qihoo;
		}
        PlayerInfo.GetInstance().PlatformLogin(loginType_, delegate(MiniJson.JsonValue json)
        {
                DownHeadPic();
                ShowGameUI();
                PlayerInfo.GetInstance().LoginTypeStr = loginType_.ToString();
                clickBtnName_ = string.Empty;
        }, delegate(string str)
        {
            // On failure the login flag is cleared again and a failure tip is shown; the login
            // buttons stay visible.
            PlayerInfo.USER_LOGIN = false;
            clickBtnName_ = string.Empty;
            WeakTipController.Create("登录失败！");
        });
    }
    
    private void DownHeadPic()
    {
        PicDownloadTool.GetInstance().Add("rank_" + PlayerInfo.GetInstance().GpId,PlayerInfo.GetInstance().HeadUrl, delegate(string key, Texture2D texture){
            PlayerInfo.GetInstance().HeadPic = texture;
        }, true);
    }

    //游客登录
    private void OnVisitorsLoginBtn()
    {
        // Only one tip panel is created while this field is set. Its login buttons reuse
        // OnAccountLogin, and its quick button records visitor mode and opens the game UI.
        if (tipLoginPanel_ == null)
        {
            tipLoginPanel_ = TipLoginPanel.Create(delegate()
            {
                OnAccountLogin();
            }, delegate()
            {
                PlayerInfo.GetInstance().LoginTypeStr = "visitors";
                ShowGameUI();
            });
        }
    }
}
