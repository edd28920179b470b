/*
 * Shows a match award panel built from a server JSON record and, when the award needs physical
 * delivery, collects the winner's contact details. Create instantiates the prefab, stores the JSON
 * and callback, then Init wires the buttons and fills the award text and the contact form. When
 * "matter" is false the form is hidden and the callback fires at once. Otherwise a type-0 request
 * prefills the inputs with saved details, and a confirmed submit sends a type-1 request with the
 * edited fields. sendType_ is shared state that tells the success and fail handlers which request
 * answered, so a second send before the first reply changes how that reply is handled.
 */
using System;
using UnityEngine;
using MiniJson;

public class MatchAwardsPanel : MonoBehaviour {

	/// <summary>
	/// Resources path of the prefab; the loaded object must carry a MatchAwardsPanel component or
	/// Create fails on the null component.
	/// </summary>
	private static string GUI_PATH = "Match/MatchAwardsPanel";
	
	public UILabel awaNameLb;
	public UILabel awaSayLb;
	public UILabel awaRankLb;
    public UILabel awaContentsLb;
    public UIButton awaShareBtn;

    public UIInput tocCityIp;
    public UILabel tocCityLb;
    public UIInput tocNameIp;
    public UILabel tocNameLb;
    public UIInput tocPhoneIp;
    public UILabel tocPhoneLb;
    public UIInput tocQQIp;
    public UILabel tocQQLb;
    public UIInput tocAddressIp;
    public UILabel tocAddressLb;
    public UILabel tipsLb;
    public UIButton submitBtn;

	public UIGrid grid;
    public GameObject touchInfoObj;
	public UIButton closeBtn;

    //奖励信息
    private JsonValue infoJson_;
    private JsonValue stateJson_;
    /// <summary>
    /// Supplied by the caller and invoked with the original award JSON when no delivery info is
    /// needed, or with the submit reply after a successful type-1 send.
    /// </summary>
    private FunDelegate.JsonDelegate submitCallFun_;
    private int competitionId_ = 0;

    private UIComponent component_;
    private DialogBoxPanel dialogBox_;
    /// <summary>
    /// Format strings: {0} takes the competition title in awaSayStr and the rank number in
    /// awaRankStr, so rank 3 fills the second as the third-place text.
    /// </summary>
    private string awaSayStr = "恭喜你在{0}成语争霸赛中荣获";
    private string awaRankStr = "第{0}名";

    //发奖信息
    private string cityStr_ = string.Empty;
    private string nameStr_ = string.Empty;
    private string phoneStr_ = string.Empty;
    private string qqStr_ = string.Empty;
    private string addressStr_ = string.Empty;
    private string tipsStr_ = string.Empty;
    /// <summary>
    /// 0 while fetching stored details, 1 while submitting; SendTouchSuccess and SendTouchFail
    /// branch on it.
    /// </summary>
    private int sendType_;

    /// <summary>
    /// The fields are set before Init because SetAwardsInfo and SetTouchInfo read infoJson_ and
    /// submitCallFun_; the callback can even fire inside this call when no delivery info is
    /// required.
    /// </summary>
    public static MatchAwardsPanel Create(JsonValue json, FunDelegate.JsonDelegate submitCallFun) {
		GameObject newObj = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
		MatchAwardsPanel awardsPanel = newObj.GetComponent<MatchAwardsPanel>();
        awardsPanel.infoJson_ = json;
        awardsPanel.submitCallFun_ = submitCallFun;
        awardsPanel.Init();
        return awardsPanel;
    }

    private void Init() {
		// component_ must be assigned before SetBtnEvent, which binds the close button to
		// component_.End.
		component_ = this.GetComponent<UIComponent>();
        SetBtnEvent();
		SetAwardsInfo();
		SetTouchInfo();
		// Layout runs after the labels are filled so the grid positions the final text.
		grid.Reposition();
		grid.ConstrainWithinPanel();
    }

    private void SetBtnEvent() {
        EventDelegate.Add(awaShareBtn.onClick, OnShareBtnClick);
		EventDelegate.Add(closeBtn.onClick, component_.End);
    }

	private void SetAwardsInfo() {
		// With no JSON the labels keep their prefab text and competitionId_ stays 0.
		if (infoJson_ == null) return;
		competitionId_ = infoJson_.Get("competitionId").GetInt();
		string title = infoJson_.Get("title").GetString();
		int rank = infoJson_.Get("rank").GetInt();
        awaNameLb.text = PlayerInfo.GetInstance().Name;
		awaSayLb.text = string.Format(awaSayStr, title);
		awaRankLb.text = string.Format(awaRankStr, rank);
		string contents = infoJson_.Get("myAward").GetString();
        Debug.Log(contents + "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        // Commas in the award list become line breaks, so "a,b" shows as two lines.
        contents = contents.Replace(",", "\n");
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~" + contents);
        awaContentsLb.text = contents;
    }

    private void SetTouchInfo() {
        if (infoJson_ == null) return;
        // "matter" decides whether the contact form is needed; false hides it and reports
        // completion right away.
        bool isNeedInfo = infoJson_.Get("matter").GetBoolean();
        if (!isNeedInfo){
            touchInfoObj.SetActive(false);
            if (submitCallFun_ != null)   submitCallFun_(infoJson_);
            return;
        }
        // Type 0 sends no form fields and asks the server for previously saved details to prefill
        // the form.
        SendTouchInfo (0);
        EventDelegate.Add(submitBtn.onClick, SubmitTouchInfo);
    }

    private void SubmitTouchInfo(){
        // Submission goes through a confirm dialog; only the confirm delegate sends type 1, and
        // cancel just closes the box.
        dialogBox_ = DialogBoxPanel.Create ("确认信息,并提交?", "确认提交",
            delegate {
                if (dialogBox_ != null)    dialogBox_.CloseBoxPanel();
                SendTouchInfo(1);
            }, 
            delegate {
                if (dialogBox_ != null)    dialogBox_.CloseBoxPanel();
            },
            null
        );
    }

    private void SendTouchInfo(int sendType) {
        sendType_ = sendType;
        SocketNetCommand command = new SocketNetCommand ("/pi/competition/receive_competition_matter_award", SendTouchSuccess, SendTouchFail);
        command.IsSendAgain = true;
        // Only the submit carries form values and competitionId_; the fetch sends just the type.
        if (sendType_ == 1){
            command.Add ("name", tocNameIp.value);
            command.Add ("phone", tocPhoneIp.value);
            command.Add ("qq", tocQQIp.value);
            command.Add ("city", tocCityIp.value);
            command.Add ("address", tocAddressIp.value);
            command.Add ("competitionId", competitionId_);
        }
        command.Add ("type", sendType_);
        SocketManager.GetInstance().Send(command);
    }

    private void SendTouchSuccess(JsonValue json) {
        // Fetch reply: the saved fields and hint are copied into the inputs so the user edits
        // rather than retypes them.
        if (sendType_ == 0) {
            Debug.Log ("获取领奖信息成功：" + JsonUtility.ToString (json));
            nameStr_ = json.Get("name").GetString();
            phoneStr_ = json.Get("phone").GetString();
            qqStr_ = json.Get("qq").GetString();
            cityStr_ = json.Get("city").GetString();
            addressStr_ = json.Get("address").GetString();
            tipsStr_ = json.Get("hintInfo").GetString();

            tocNameIp.value = nameStr_;
            tocPhoneIp.value = phoneStr_;    
            tocQQIp.value = qqStr_;
            tocCityIp.value = cityStr_;
            tocAddressIp.value = addressStr_;
            tipsLb.text = tipsStr_;
        }else {
            Debug.Log ("信息提交成功：" + JsonUtility.ToString (json));
            // Submit reply: the caller is notified before the panel ends itself.
            if (submitCallFun_ != null)   submitCallFun_(json);
            component_.End();
            WeakTipController.Create("信息提交成功！");
        }
        // Runs for both request types, so either reply is passed to the player record.
        PlayerInfo.GetInstance().AddRealInfo(json);
    }

    private void SendTouchFail(JsonValue json) {
        // A failed fetch is only logged and the inputs keep their prefab values; a failed submit
        // also shows a tip and leaves the panel open for another try.
        if (sendType_ == 0) {
            Debug.Log ("获取领奖信息失败：" + JsonUtility.ToString (json));
        }else {
            Debug.Log ("信息提交失败：" + JsonUtility.ToString (json));
            WeakTipController.Create("信息提交失败！");
        }
    }

    private void OnShareBtnClick() {
        SharePanel.Create(string.Empty);
    }
}
