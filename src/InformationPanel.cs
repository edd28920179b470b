/*
 * Player profile panel. Create instantiates it, and Init caches the UIComponent, fills the labels
 * through SetInfo, and wires the result button to end the panel. SetInfo shows the player's head
 * picture when one exists and otherwise falls back to the sprite from the title config, which is
 * chosen by the hot story's chapter. Name and signature edits open their own panels, whose
 * callbacks save locally, sync over the network and refresh the label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJson;


#region Interface


#endregion


public class InformationPanel : MonoBehaviour
{

    #region member variable
    public UIButton resultBtn;
    public UISprite headSprite;
    public UILabel userIdLabel;
    public UILabel headNameLabel;
    public UILabel designationLabel;
    public UILabel signatureLabel;
	public UITexture headTexture;

    private UIComponent component_;
    #endregion

    #region create

    private static string GUI_PATH = "GUI/InformationPanel";
    public static InformationPanel Create()
    {

        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        InformationPanel contr = go.GetComponent<InformationPanel>();
        contr.Init();

        return contr;
    }

    #endregion

    #region initial

    private void Init()
    {
        component_ = GetComponent<UIComponent>();              
        SetInfo();

        EventDelegate.Add(resultBtn.onClick, () =>
            {
                // StopCoroutine with a string only stops coroutines that were started by the same
                // name string.
                StopCoroutine("LastUpdateUserinfo");
                component_.End();
            });
    }

    /// <summary>
    /// After half a second this reruns Init, which re-reads the component and refreshes every label
    /// from PlayerInfo.
    /// </summary>
    private IEnumerator LastUpdateUserinfo()
    {
        yield return new WaitForSeconds(0.5f);

        Init();
    }
    #endregion

    #region event

    //set info
    public void SetInfo()
    {
        int chapterId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;
        // This one config supplies both the fallback head sprite and the title label.
        ExperienceTitleConfig titleConfig = ExperienceTitleManager.Instance().GetConfigForId(chapterId);

		// Exactly one of the texture and the sprite is active, depending on whether a head picture
		// is loaded.
		if (PlayerInfo.GetInstance ().HeadPic != null) 
		{			
			headTexture.mainTexture = PlayerInfo.GetInstance ().HeadPic;
			headTexture.gameObject.SetActive(true);
			headSprite.gameObject.SetActive(false);
		}
		else
		{
			headSprite.spriteName = titleConfig.Head;
			headTexture.gameObject.SetActive(false);
			headSprite.gameObject.SetActive(true);
		}


        userIdLabel.text = PlayerInfo.GetInstance().ShowId.ToString();
        headNameLabel.text = PlayerInfo.GetInstance().Name;
        signatureLabel.text = PlayerInfo.GetInstance().Signature;
        designationLabel.text = titleConfig.Title;
    }

    private void ChangeSignature(string str)
    {
        // An empty string leaves the signature untouched; any other value is saved locally, synced
        // through LoadPersonDataManager, and then shown.
        if (str != string.Empty)
        {
            PlayerInfo.GetInstance().Signature = str;
            PlayerInfo.GetInstance().Save();
            LoadPersonDataManager.GetInstance().NetSync(true, false, null);
            signatureLabel.text = PlayerInfo.GetInstance().Signature;
        }
    }

    private void ChangeName(string str)
    {
        // Follows the same empty-check, save, sync and refresh order as ChangeSignature, applied
        // to the name.
        if (str != string.Empty)
        {
            PlayerInfo.GetInstance().Name = str;
            PlayerInfo.GetInstance().Save();
            LoadPersonDataManager.GetInstance().NetSync(true, false, null);
            headNameLabel.text = PlayerInfo.GetInstance().Name;
        }
    }

    public void OnSetSignatureBtn()
    {
        ChangeSignaturePanel.Create(PlayerInfo.GetInstance().Signature, ChangeSignature);
    }

    public void OnSetNameBtn()
    {
        ChangeNamePanel.Create(PlayerInfo.GetInstance().Name, ChangeName);
    }

    private void OnCoinBtnClickHandler()
    {
        StoreController.Create();
    }

    #endregion

}
