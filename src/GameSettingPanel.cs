/*
 * Settings panel. Awake hides the more-games button, sets the music and sound toggle sprites from
 * AudioManager, and hides the key-exchange button when sharing is off. The handlers flip
 * AudioManager flags and swap sprites, set volumes, open sub-panels or external pages, or
 * overwrite local progress for testing. Audio settings are saved to storage only in
 * OnCloseClicked.
 */
using UnityEngine;

#region interface

#endregion

/// <summary>
/// RequireComponent guarantees the UIComponent that OnCloseClicked fetches to end the panel.
/// </summary>
[RequireComponent(typeof(UIComponent))]
public class GameSettingPanel : MonoBehaviour
{
    private const string ON_SPRITE_NAME = "set1_btn01_on";
    private const string OFF_SPRITE_NAME = "set1_btn01";

    public UISprite sprBG;

    /// <summary>
    /// 音乐开关
    /// </summary>
    public UIButton onOffMusic;

    /// <summary>
    /// 音效开关
    /// </summary>
    public UIButton onOffAudio;

    /// <summary>
    /// 兑换码按钮
    /// </summary>
    public UIButton keyExchangeBtn;
    
    /// <summary>
    /// 更多游戏按钮
    /// </summary>
    public UIButton moreGameBtn;

    #region 创建函数

    private static string GUI_PATH = "BaseUI/GameSettingPanel";
    public static GameSettingPanel Create()
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        return go.GetComponent<GameSettingPanel>();
    }

    #endregion

    #region 初始化界面

    private void Awake()
    {
        SetSMSState();
        SetAudioBtn();
        SetShareState();
    }

    private void SetSMSState()
    {
        // active is the constant false, so the more-games button is always hidden here.
        bool active = false;        
        moreGameBtn.gameObject.SetActive(active);
    }

    private void SetAudioBtn()
    {
        bool active = AudioManager.GetInstance().IsMusicEnabled;
        //如果有点击状态，先恢复正常
        onOffMusic.SetState(UIButtonColor.State.Normal, true);
        // A toggle shows the "on" sprite when its setting is enabled.
        onOffMusic.normalSprite = active ? ON_SPRITE_NAME : OFF_SPRITE_NAME;

        active = AudioManager.GetInstance().IsAudioEnabled;
        onOffAudio.SetState(UIButtonColor.State.Normal, true);
        onOffAudio.normalSprite = active ? ON_SPRITE_NAME : OFF_SPRITE_NAME;
    }

    private void SetShareState()
    {
        // The key-exchange button is only hidden when ShareOff is set; otherwise it keeps its
        // prefab state.
        bool isShareOff = PlatformSpecificContr.Instance().ShareOff;
        if (isShareOff)
        {
            keyExchangeBtn.gameObject.SetActive(false);            
        }
    }

    #endregion


    #region 按钮处理

    /// <summary>
    /// 音乐点击
    /// </summary>
    public void OnMusicClicked()
    {
        bool active = AudioManager.GetInstance().IsMusicEnabled;
        AudioManager.GetInstance().IsMusicEnabled = !active;

        //如果有点击状态，先恢复正常
        onOffMusic.SetState(UIButtonColor.State.Normal, true);
        // The sprite follows the new value !active: if music was on, it is switched off and the
        // OFF sprite is shown.
        onOffMusic.normalSprite = !active ? ON_SPRITE_NAME : OFF_SPRITE_NAME;
    }

    /// <summary>
    /// 音效点击
    /// </summary>
    public void OnAudioClicked()
    {
        bool active = AudioManager.GetInstance().IsAudioEnabled;
        AudioManager.GetInstance().IsAudioEnabled = !active;

        //如果有点击状态，先恢复正常
        onOffAudio.SetState(UIButtonColor.State.Normal, true);
        // Uses the same flip-and-sprite pattern as the music toggle, applied to sound effects.
        onOffAudio.normalSprite = !active ? ON_SPRITE_NAME : OFF_SPRITE_NAME;
    }
    
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public void OnCloseClicked()
    {
        //在关闭时记录音效和音乐的设置
        AudioManager.GetInstance().SaveAudioSetting();
        // Saving happens before End, so toggles and volumes changed while the panel was open are
        // persisted only through this close path.
        gameObject.GetComponent<UIComponent>().End();
    }

    /// <summary>
    /// 反馈
    /// </summary>
    public void OnFeedbackClicked()
    {
        FeedbackPanelContr.Create();        
    }

    /// <summary>
    /// 音乐音量调节
    /// </summary>
    public void OnSliderMusic(float value)
    {
        // The slider value is passed to AudioManager unchanged.
        AudioManager.GetInstance().MusicVolume = value;
    }

    /// <summary>
    /// 音效音量调节
    /// </summary>
    public void OnSliderAudio(float value)
    {
        AudioManager.GetInstance().AudioVolume = value;
    }

    public void OnTest()
    {
        // This overwrites local progress with chapter 5, level index 29, saves it, and shows a
        // weak tip.
        PlayerInfo.GetInstance().CurChapterId = 5;
        PlayerInfo.GetInstance().CurLevelIndex = 29;
        PlayerInfo.GetInstance().Save();
        WeakTipController.Create("Just for test!And this effect is temp ,not forever. It change local data but net server");
    }
    public void OnKeyChg()
    {
        CDKeyPanelContr.Create();
    }

    public void OnAppraiseBtn()
    {
        // Opens the external rating page through Application.OpenURL.
        Application.OpenURL("http://www.gamesite.example/games_idiom.html");
    }


    public void IntoInvitation()
    {
        InvitationPanel.Create(null);
    }

    public void HelpBtnClick()
    {
        GameHelpPanel.Create();
    }

    public void AboutUsBtnClick()
    {
        AboutUsPanel.Create();
    }

    public void MoreGameBtnClick()
    {
        Application.OpenURL("http://www.play.cn/");
    }
    #endregion
}
