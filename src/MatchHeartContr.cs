/*
 * Shows up to five hearts and a countdown to the next one. SetHeartInfo sets the count and
 * remaining time, redraws the hearts and restarts the RunTime coroutine. RunTime ticks the time
 * down each frame, adds a heart at zero and restarts with a fresh period until five are held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class MatchHeartContr : MonoBehaviour {

	public UISprite[] startsArr = new UISprite[5];
	public UISpriteAnimation[] spAniArr = new UISpriteAnimation[5];
	public UILabel time;

	public const string XING_ICON = "icon_xin1";
	public const string XING_BG = "icon_xin2";

	private int starNum_;
	public int StarNum{
		get{
			return starNum_;
		}
	}
	private int secondTime_ = 0;

	private bool bStart = true;

	/// <summary>
	/// tm is in milliseconds; 90500 becomes 90 seconds, which SetTime shows as 1:30.
	/// </summary>
	public void SetHeartInfo(int starNum, int tm){	//tm 毫秒
		starNum_ = starNum;
		secondTime_ = tm / 1000;
		SetStarts();
		if (bStart) {
			bStart = false;
			StartCoroutine ("RunTime");
		} else {
			// A running countdown is stopped first so only one coroutine updates secondTime_.
			StopAllCoroutines();
			StartCoroutine ("RunTime");
		}
	}

	//心的状态
	private void SetStarts() {
		for (int i = 0; i < startsArr.Length; i++) {
			UISprite star = startsArr[i];
			// Indexes below the count show full hearts and the rest background sprites; every
			// sprite stays enabled.
			if (i < starNum_) {
				star.spriteName = XING_ICON;
				star.enabled = true;
			}else {
				star.spriteName = XING_BG;
				star.enabled = true;
			}
		}
	}

	//时间

	private void SetTime(){
        if (secondTime_ <= 0) {
			time.gameObject.SetActive (false);
		}else {
			int minute = secondTime_ / 60;
			int second = secondTime_ % 60;
			time.text = minute + ":" + second.ToString("00");
			time.gameObject.SetActive (true);
		}
	}

	IEnumerator RunTime(){
		float curRunTime = secondTime_;
		while(curRunTime >= 0){
			// With five hearts and no time left the timer is hidden and the coroutine ends without
			// adding a heart.
			if (secondTime_ <= 0 && starNum_ >= 5) {
				SetTime();
				bStart = true;
				yield break;
			}else {
				secondTime_ = Convert.ToInt32 ( curRunTime );
				SetTime();
				yield return 0;
				curRunTime -= Time.deltaTime;
			}
		}
		//能走到这里时间一定=0,所以关闭计时,更新概率时间
		starNum_++;
		SetStarts();
        Debug.Log(secondTime_ + "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~当前的心心数量 " + starNum_);
		if (starNum_ >= 5){
			starNum_ = 5;
			bStart = true;
		}else {
			// The next heart waits 1200 seconds, shown as 20:00.
			secondTime_ = 1200;
			StartCoroutine (RunTime());
		}
	}
}
