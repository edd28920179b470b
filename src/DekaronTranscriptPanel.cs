/*
 * Shows the result screen after a challenge round. Create spawns the panel and stores the game and
 * combo scores, and Init then starts the ads, the intro animation, the score report to the server
 * and the button handlers. The server's reply goes to ReqSuccess or ReqFail, which fill in the
 * coin reward, the heart count and the personal best through SetMoney and SetOther. After the
 * intro animation the score label counts up: in one pass for FlyBird, otherwise as the game score
 * followed by the combo score. ShowRecord plays the record animation only if SetOther has already
 * marked a new best. ScrollAddScoreFactor pages a clipped panel sideways from item to item.
 */
using UnityEngine;
using System.Collections;

using MiniJson;
[RequireComponent(typeof(UIComponent))]
public class DekaronTranscriptPanel : MonoBehaviour
{
    private const string PANEL_PATH = "Transcript/DekaronTranscriptPanel";

    public UISprite head;
    public UILabel username;
    public UILabel score;
    public UILabel theHighest;
    public UISprite money;
    public UILabel addMoney;
    public UIButton resultBtn;
    public UIButton againBtn;
    public UIButton shareBtn;
    public Animation transcriptAni;

    public ScrollAddScoreFactor addFactor;
    public Animator recordAni;

    /// <summary>
    /// Target length in seconds of the single-pass count in PlayScoreJump.
    /// </summary>
    float totalTime = 1.5f;
    /// <summary>
    /// The combo count in PlayComboScoreJump uses at most this many steps once the combo score is
    /// large enough.
    /// </summary>
    int defaultSectionNum = 50; //数合计50份

    private TranscriptContrast config_;
    private int scoreValue_;
    private int gameScore_;
    private int comboScore_;
    private int addCoin_;
    private int highest_;
    private int heartCount_;

    private GameType type_ = GameType.NULL;

    /// <summary>
    /// Stays false until SetOther runs after the server reply or failure, so a count that finishes
    /// before then shows no record animation.
    /// </summary>
    private bool record_ = false;
    private UIComponent component_;

    /// <summary>
    /// Counts one challenge toward the task log before the panel exists. scoreValue_ is the sum
    /// that is reported, displayed and compared to the best; for example, game 800 and combo 200
    /// give 1000. Init must run after the fields are set, because it sends the report at once.
    /// </summary>
    public static DekaronTranscriptPanel Create(int gameScore,int comboScore,GameType type)
    {
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.DekaronCount, 1);
        GameObject obj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        DekaronTranscriptPanel panel = obj.GetComponent<DekaronTranscriptPanel>();
        panel.gameScore_ = gameScore;
        panel.comboScore_ = comboScore;
        panel.scoreValue_ = gameScore + comboScore;
        panel.type_ = type;
        panel.Init();
        return panel;
    }
    void Init()
    {

        // The banner shown here is closed only by the "End" listener below, which is keyed by this
        // instance's ID.
        AdSDK.Instance().ShowBannerAD(1);

        component_ = GetComponent<UIComponent>();
        component_.AddEventListener("End", (go) =>
            {
                AdSDK.Instance().CloseBannerAd();
            }, GetInstanceID().ToString());


        SetHead();
        StartCoroutine(SetTranscriptAni());
        // The request is sent before the buttons are wired. The reply arrives later through a
        // callback, so addCoin_, heartCount_ and record_ keep their defaults until then.
        LinkedServer();
        PlayPanelAudio();
        EventDelegate.Add(resultBtn.onClick, OnResultBtnClick);
        EventDelegate.Add(againBtn.onClick, OnAgainBtnClick);
        EventDelegate.Add(shareBtn.onClick, OnShareBtnClick);

        SetShareBtnActive();

        AdSDK.Instance().ShowCoverAD(1);
    }
    /// <summary>
    /// Hides the share button when the platform setting turns sharing off; otherwise the button
    /// keeps its prefab state.
    /// </summary>
    void SetShareBtnActive()
    {
        bool off = PlatformSpecificContr.Instance().ShareOff;
        if (off)
        {
            shareBtn.gameObject.SetActive(false);
            return;
        }
    }
    void PlayPanelAudio()
    {
        AudioManager.GetInstance().PlayClipAtCamera("gamewin");
        AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1");
    }
    /// <summary>
    /// Counts the label from 0 up to scoreValue_ in about totalTime seconds, then calls ShowRecord.
    /// A zero score is shown at once, and ShowRecord is not called in that case.
    /// </summary>
    IEnumerator PlayScoreJump()
    {
        if (scoreValue_ == 0)
        {
            score.text = scoreValue_.ToString();
            yield break;
        }
        // Example: score 1000 gives 1.5 / 1000 = 0.0015 s per point. That is below a 60 fps frame
        // (about 0.0167 s), so the next branch batches points.
        float delayTime = totalTime / scoreValue_;
        int addNum = 0;
        if (delayTime <= Time.deltaTime)
        {
            // With score 1000: 1000 * 0.05 / 1.5 = 33.3, truncated to 33 points per step. The
            // delay becomes 1.5 * 33 / 1000 = 0.0495 s, which gives about 31 steps.
            addNum = Mathf.Max(1, (int)( scoreValue_*0.05f / totalTime));
            delayTime = totalTime*addNum / scoreValue_;
        }
        else
        {
            addNum = 1;
        }
        //最少每20ms加一次
        if (addNum == 1)
        {
            // Small scores count one point per step with a fixed delay. For example, score 20
            // takes 20 steps of 0.02 s minus the frame time, not the full 1.5 s.
            delayTime = 0.02f;
        }
        for (int i = 0; i < scoreValue_; i+=addNum)
        {
            score.text = "" + i;
            // The current frame's time is subtracted so that the frame already spent is part of
            // the delay. A non-positive wait resumes on a following frame.
            yield return new WaitForSeconds(delayTime - Time.deltaTime);
        }
        // The loop stops below scoreValue_ when the step does not divide it, so the exact total is
        // set here.
        score.text = "" + scoreValue_;
        ShowRecord();

    }
    /// <summary>
    /// Used for every type except FlyBird. It advances the factor panel, waits a second, then
    /// counts from gameScore_ up through the combo points. When there is no combo it jumps straight
    /// to the last factor item and the final score.
    /// </summary>
    IEnumerator PlayComboScoreJump()
    {
        if (comboScore_ == 0)
        {
            score.text = scoreValue_.ToString();
            addFactor.GoToItemForIndex(addFactor.itemArr.Length - 1);
            ShowRecord();
            yield break;
        }
        addFactor.NextItem();
        yield return new WaitForSeconds(1f);
        // Example: combo 120 gives floor(120 / 50) = 2, so 50 steps of 2 reach gameScore_ + 100,
        // and the last line sets the exact total. Combo 40 gives 0, which takes the
        // one-point-per-step branch with 40 steps.
        int addSc = Mathf.FloorToInt((float)comboScore_ / defaultSectionNum);
        if (addSc <= 1)
        {
            addSc = 1;
            for (int i = 0; i < comboScore_; i ++)
            {
                score.text = "" + (gameScore_+i);
                // Yielding an int from a Unity coroutine resumes on the next frame, so each step
                // lasts one frame.
                yield return (int)(0.005f*1000);
            }
        }
        else
        {
            int curSc = 0;
            for (int i = 0; i < defaultSectionNum; i++)
            {
                curSc += addSc;
                score.text = "" + (gameScore_ + curSc);
                yield return (int)(0.005f*1000);
            }
        }
        score.text = "" + scoreValue_;
        yield return new WaitForSeconds(0.5f);
        ShowRecord();
        addFactor.NextItem();
    }
    /// <summary>
    /// Only sets the animator parameter when SetOther has found a new best.
    /// </summary>
    void ShowRecord()
    {
        if (record_)
        {
            recordAni.SetInteger("itSt", 5);
        }
    }
    void SetHead()
    {
        username.text = PlayerInfo.GetInstance().Name;
        int id = PlayerInfo.GetInstance().CurChapterId;
        ExperienceTitleConfig config = ExperienceTitleManager.Instance().GetConfigForId(id);
        head.spriteName = config.Head;
    }
    void SetMoney()
    {
        addMoney.text = "+" + addCoin_;
    }

    /// <summary>
    /// Runs only from the server callbacks. heartCount_ is 0 after ReqFail, so a failed report also
    /// hides the retry button.
    /// </summary>
    void SetOther()
    {
        if (heartCount_ <= 0)
        {
            againBtn.gameObject.SetActive(false);
        }
        highest_ = PlayerInfo.GetInstance().GetDekaronHighest(type_);
        // A new best needs a strictly higher score; equalling the stored best does not count. The
        // new value is saved at once and read back for the label.
        record_ = scoreValue_ > highest_;
        if (record_)
        {
            
           PlayerInfo.GetInstance().SetDekaronHighest(scoreValue_,type_);
           PlayerInfo.GetInstance().Save();
           highest_ = PlayerInfo.GetInstance().GetDekaronHighest(type_);
        }
        if (type_ == GameType.FlyBird)
        {
        }
        else
        {
            // For non-FlyBird types the label starts at the game score alone, and
            // PlayComboScoreJump then adds the combo on top of it.
            score.text = "" + gameScore_;
        }
        theHighest.text = "历史最高：" + highest_;
    }
    /// <summary>
    /// Waits the full length of the intro clip before it plays the closing clip and starts the
    /// score count for the game type.
    /// </summary>
    IEnumerator SetTranscriptAni()
    {
        transcriptAni.Play("DekaronTranscript");
        yield return new WaitForSeconds(transcriptAni["DekaronTranscript"].length);
        transcriptAni.Play("DekaronTranscriptOver");
        if (type_ == GameType.FlyBird)
        {
            addFactor.GoToItemForIndex(addFactor.itemArr.Length - 1);
            StartCoroutine(PlayScoreJump());
        }
        else
        {
            StartCoroutine(PlayComboScoreJump());
        }
        // addCoin_ is still 0 unless ReqSuccess ran during the intro clip, and in that case no
        // gold panel is created.
        if (addCoin_ > 0)
        {
            ShowGoldPanel.Create();
        }
    }
    void LinkedServer()
    {
        // Sends the game type name, the total score and the combo score. The reply is handled by
        // ReqSuccess or ReqFail.
        SocketNetCommand command = new SocketNetCommand(NetRequestUrl.DEKARON_COMPLETE, ReqSuccess, ReqFail);
        command.Add("type", type_.ToString());
        command.Add("score", scoreValue_);
        command.Add("combo", comboScore_);
        SocketManager.GetInstance().Send(command);
    }

    /// <summary>
    /// Adds the returned coins to the player and saves, reads the heart count from redHeart.count,
    /// then updates the labels and the best score.
    /// </summary>
    void ReqSuccess(JsonValue json)
    {
        Debug.Log("成绩同步成功！" + json.Get("addCoin").GetInt());
        Debug.Log("返回的数据：" + JsonUtility.ToString(json));
        addCoin_ = json.Get("addCoin").GetInt();
        PlayerInfo.GetInstance().AddCoin(addCoin_, false);
        PlayerInfo.GetInstance().Save();
        heartCount_ = json.Get("redHeart").Get("count").GetInt();
        SetMoney();
        SetOther();
    }
    /// <summary>
    /// Leaves addCoin_ and heartCount_ at 0, so the label reads "+0" and SetOther hides the retry
    /// button.
    /// </summary>
    void ReqFail(JsonValue json)
    {
        highest_ = PlayerInfo.GetInstance().GetDekaronHighest(type_);
        SetMoney();
        SetOther();
    }

    void OnResultBtnClick()
    {
        RootIDCtrler.GoBackPreviousRoot();
    }
    void OnAgainBtnClick()
    {
        LevelManager.GetInstance().PlayGame(LevelManager.GetInstance().CurStoryConfig);
    }
    void OnShareBtnClick()
    {
        SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_challenge.ToString()));
    }
}
/// <summary>
/// Shows one item of itemArr at a time by moving a SpringPanel target to -index * itemSize on x.
/// For example, itemSize 300 and index 2 give a target x of -600.
/// </summary>
public class ScrollAddScoreFactor : MonoBehaviour
{
    public UIPanel panel;
    public int itemSize;
    public int strength;
    public GameObject[] itemArr;

    SpringPanel springPanel_;


    private int pageIndex_;
    private int itemNum_;



    public void LastItem()
    {
        GoToItemForIndex(pageIndex_-1);
    }
    public void NextItem()
    {
        GoToItemForIndex(pageIndex_+1);
    }
    /// <summary>
    /// Indexes outside itemArr are logged and ignored, so NextItem on the last item changes
    /// nothing. Items are activated when reached and are never deactivated here.
    /// </summary>
    public void GoToItemForIndex(int index)
    {
        itemNum_ = itemArr.Length;
        if (index < 0 || index >= itemNum_)
        {
            Debug.Log("跳转失败，超出元素索引位置！");
            return;
        }
        pageIndex_ = index;

        GameObject item = itemArr[pageIndex_];
        if (item != null)
        {
            item.SetActive(true);
        }
        // The SpringPanel is looked up or added on first use, and strength is applied only then.
        if (springPanel_ == null)
        {
            springPanel_ = panel.GetComponent<SpringPanel>();
            if (springPanel_ == null)
            {
                springPanel_ = panel.gameObject.AddComponent<SpringPanel>();
            }
            springPanel_.strength = strength;
        }
        Vector3 old = springPanel_.target;
        // Only x changes; y and z keep the spring's current target.
        springPanel_.target = new Vector3(-pageIndex_ * itemSize, old.y, old.z);
        springPanel_.enabled = true;
    }
}
