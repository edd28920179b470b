/*
 * Renders a seconds countdown on lbTime and plays alternating tick sounds in the last ten seconds.
 * Each Play call also moves the animator between its idle, end and stopped states.
 */
using UnityEngine;
using System.Collections;
using System;

public class TimeAction : MonoBehaviour {

	public UILabel lbTime;
	public Animator animator;

	public int endEffectBeginTime;		//TimeActionEnd缩放特效提前时间

	public void Play(int value)
	{
		value = value > 0 ? value : 0;
		TimeSpan ts = TimeSpan.FromSeconds(value);
		string oriTime = lbTime.text;
		// TimeSpan formats as hh:mm:ss, so Substring(6) keeps the seconds field: 75 gives
		// "00:01:15", shown as "15s".
		lbTime.text = ts.ToString().Substring(6) + "s";

		// Ticks only when the label text changed, so repeated calls with the same value stay
		// silent; even seconds play tick1 and odd ones tick2.
		if(oriTime != lbTime.text && (value <= 10 && value > -1)){
			if(value %2 == 0) AudioManager.GetInstance().PlayClipAtCamera("tick1");
			else AudioManager.GetInstance().PlayClipAtCamera("tick2");
		}

		// Resetting the speed undoes the freeze set by DelayStopAni.
		animator.speed = 1;
		if(value <= endEffectBeginTime && !animator.GetCurrentAnimatorStateInfo(0).IsName("TimeActionEnd"))
		{
			StartCoroutine(EndEffect());
		}
		else if(value == 0){
			StartCoroutine(DelayStopAni());
		}
		else if(value > endEffectBeginTime){
			if(!animator.GetCurrentAnimatorStateInfo(0).IsName("TimeActionNull"))
			{
				animator.Play("TimeActionNull");
			}
		}
	}

	public IEnumerator EndEffect()
	{
		yield return new WaitForSeconds(0.5f);

		animator.Play("TimeActionEnd");
	}

	public IEnumerator DelayStopAni()
	{
		yield return new WaitForSeconds(2f);
		animator.speed = 0;
	}
}
