/*
 * Shows the previous match champion from a JSON record, or a tip sprite when there is none. Init
 * copies the reward, nickname, signature and chapter fields, then InitUI activates one of the two
 * views; the tip sprite itself depends on whether MatchRemainTimeManager reports a running
 * competition. The champion's head sprite comes from the title config of their chapter.
 */
using UnityEngine;
using System.Collections;
using MiniJson;

public class MatchChampionContr : MonoBehaviour {

    public GameObject ChampionInfoObj;
    public GameObject tipsSprObj;

    public UISprite tipsSpr;
    public UISprite championIcon;
    public UITexture championNetIcon;
    public UILabel championName;
    public UILabel championDec;
    public UILabel championReward;

    private string prevChampionReward_;
    private string nickName_;
    private string signature_;
    private int chapter_;

    public void Init (JsonValue json) {
        prevChampionReward_ = json.Get("prevChampionReward").GetString();
        nickName_ = json.Get("nickName").GetString();
        signature_ = json.Get("signature").GetString();
        chapter_ = json.Get("chapter").GetInt();
        InitUI();
    }

    //初始化界面
    private void InitUI() {

        // A missing reward or missing nickname counts as no champion; an empty signature still
        // shows the champion view.
        if (string.IsNullOrEmpty(prevChampionReward_) || string.IsNullOrEmpty(nickName_)) {
            if (MatchRemainTimeManager.GetInstance().HasCompetition){
                tipsSpr.GetComponent<UISprite>().spriteName = "zbs_talk_welcome";
            }else {
                tipsSpr.GetComponent<UISprite>().spriteName = "match_no";
            }
            tipsSprObj.SetActive(true);
            ChampionInfoObj.SetActive(false);
        } 
        
        else {
            tipsSprObj.SetActive(false);
            ChampionInfoObj.SetActive(true);

            SetHead();

            championName.text = nickName_;
            championDec.text = signature_;
            championReward.text = "冠军奖励: " + prevChampionReward_;


        }
    }

    #region 头像设置 
    private void SetHead(){
            // chapter_ keys the title config; its Head names the sprite, and the network texture
            // is hidden in favour of it.
            ExperienceTitleConfig experienceTitleConfig = ExperienceTitleManager.Instance().GetConfigForId(chapter_);

            championIcon.spriteName = experienceTitleConfig.Head;
            championIcon.gameObject.SetActive(true);
            championNetIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads an image from url and, only when no error is reported, shows the downloaded texture in
    /// place of the sprite head.
    /// </summary>
    IEnumerator DownPic(string url){
        WWW www = new WWW(url);
        yield return www;  
        if (www.isDone && string.IsNullOrEmpty(www.error)) {
            championNetIcon.mainTexture = www.texture;
            championNetIcon.gameObject.SetActive(true);
            championIcon.gameObject.SetActive(false);
        } 
    }
    #endregion

}
