/*
 * Keeps a match challenge alive by sending a heartbeat request at start, then every ten seconds,
 * and also on some app pause or focus callbacks while beating. StartHeartbeat stores the ranks,
 * opponent id and stop callback; StopHeartbeat clears bBeating_ and ends the loop. A failure reply
 * with code 1, or a network error, stops beating, calls the stop callback with true and shows a
 * dialog at most once that returns to the main panel; code -1 only resends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJson;

public class MatchHeartbeatManager : MonoBehaviour {

    private bool bTip = true;
    private string userId_;
    private int rank_;
    private string beUserId_;
    private int beRank_;
    private FunDelegate.BoolDelegate gameStopDel_;

    private bool bBeating_;

    /// <summary>
    /// The flag toggles on each call from the true set in OnEnable, so while beating a heartbeat
    /// goes out on the second, fourth and later even calls.
    /// </summary>
    void OnApplicationPause() {
		Debug.Log ("OnApplicationPause  " + isPause_);
        isPause_ = !isPause_;
        if (bBeating_ && isPause_) {
			SendHeartbeat();
		}
    }

    private bool isPause_ = true;

	private bool isFocus_ = false;

	/// <summary>
	/// Starting from false, the toggle sends on the first, third and later odd calls while beating.
	/// </summary>
	void OnApplicationFocus() {
		Debug.Log ("OnApplicationFocus  " + isFocus_);
		isFocus_ = !isFocus_;
		if (bBeating_ && isFocus_) {
			SendHeartbeat();
		}
	}

    void OnEnable() {
		isPause_ = true;
		isFocus_ = false;
    }

    /// Start the heartbeat
    public void StartHeartbeat(string userId, int rank, string beUserId, int beRank, FunDelegate.BoolDelegate stopDel) {
        userId_ = userId;
        rank_ = rank;
        beUserId_ = beUserId;
        beRank_ = beRank;
        gameStopDel_ = stopDel;
        bBeating_ = true;
        SendHeartbeat();
        StartCoroutine("Heartbeat");
    }

    /// Stop the heartbeat Exit or Network disconnection.
    public void StopHeartbeat () {
        bBeating_ = false;
        StopCoroutine("Heartbeat");
    }

    /// Heartbeat sends a message every X seconds.
    /// 心跳包检查. 
    private IEnumerator Heartbeat() {
        while (true) {
            // Ten-second period; the first beat was already sent by StartHeartbeat.
            yield return new WaitForSeconds(10);
            SendHeartbeat();
        }
    }

    private IEnumerator DialogWaiting() {
        // bTip is cleared before the wait so later failures do not queue another dialog.
        bTip = false;
        yield return new WaitForSeconds(0.5f);
        // Both dialog buttons return to the main panel.
        DialogBoxPanel.Create ("好像掉线咯~保持一个良好的网络就不会出现这种问题啦~", "我知道啦", delegate {
            RootIDCtrler.GoMainPanel();
        }, delegate {
            RootIDCtrler.GoMainPanel ();
        }, null);
    }

    private void SendHeartbeat() {
        SocketNetCommand command = new SocketNetCommand("/pi/competition/competition_challenge",
            json => {
                Debug.Log("心跳包连接成功！");
            },
            json => {
                int respCode = json.Get("respCode").GetInt();
                if (respCode == 1) {
                    Debug.Log("心跳包出错超时 " + JsonUtility.ToString(json));
                    StopHeartbeat();
                    if (gameStopDel_ != null)  gameStopDel_(true);
                    if (bTip) {
                        StartCoroutine ("DialogWaiting");
                    }
                }else if (respCode == -1) {
                    Debug.Log("心跳包接口出错超时");
                    // Code -1 resends at once, with no retry limit.
                    SendHeartbeat();
                }else if (respCode == NetStatusCode.NET_ERROR) {
                    Debug.Log("没有网络,无法连接心跳包！");
                    StopHeartbeat ();
                    if (gameStopDel_ != null)  gameStopDel_(true);
                    if (bTip) {
                        StartCoroutine ("DialogWaiting");
                    }
                }
            }
        );
        command.Add("rank", rank_);
        command.Add("beUserId", beUserId_);
        command.Add("beRank", beRank_);
        SocketManager.GetInstance().Send(command);
    }

}
