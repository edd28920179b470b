using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// One answer block inside a pillar: it shows a character and sizes its background. It can blink
/// and then drop a cell, or fly away, which makes the blocks above it fall.
/// </summary>
public class FlyBirdPillarItem : MonoBehaviour {
	public UILabel lbWord;
	public UISprite sptBG;
	public Color errorColor;
	
	public Animation ani;
	public float aniSpeed;
	public int aniCount = 2;
	public float delayDownTime;
	public float donwTime;

	private int pillarLayer_;
	private FlyBirdPillarItemInfo info_;
	private int cellHeight;
	
	public void Init(FlyBirdPillarItemInfo info, int height)
	{
		info_ = info;
		sptBG.autoResizeBoxCollider = true;
		
		lbWord.text = info_.Char;
		sptBG.height = height;		
		cellHeight = height;
		StartCoroutine(LoopSetText());
	}

	/// <summary>
	/// Yielding an int resumes the coroutine on the next frame, so the label is rewritten every
	/// frame for the life of the object.
	/// </summary>
	IEnumerator LoopSetText()
	{
		while(true) {
			lbWord.text = string.Empty;
			lbWord.text = Char;
			
			yield return 15;
		}
	}
	
	public string Char
	{
		get { return info_.Char; }
	}

	public FlyBirdPillarItemInfo Info
	{
		get { return info_; }
	}
	
	public int PillarLayer
	{
		get { return pillarLayer_; }
		set { pillarLayer_ = value; }
	}
	
	public void PlayBlink()
	{
		ani["PillarBlink"].speed = aniSpeed;
		ani.Play("PillarBlink");
		// Blink time is clip length / speed × count; for example, 0.5 s / 2 × 2 = 0.5 s.
		StartCoroutine(AutoDown(ani["PillarBlink"].clip.length / aniSpeed * aniCount));
	}
	
	IEnumerator AutoDown(float dt)
	{
		yield return new WaitForSeconds(dt);
		ani.Stop();
		
		// The remaining wait makes the drop start delayDownTime after the blink began; the drop
		// moves the block down one cell.
		yield return new WaitForSeconds(delayDownTime - dt);
		HOTween.To(transform, donwTime, new TweenParms()
			.Prop("localPosition", new Vector3(0, -cellHeight, 0), true)
		);
	}

	public void GoAway()
	{
		sptBG.GetComponent<Collider2D>().enabled = false;
		HOTween.To(transform, 2, new TweenParms()
			.Prop("localPosition", 
					new Vector3(AdjustScreen.width, AdjustScreen.length, 0), 
					true)
		);
		
		HOTween.To(transform, 2, new TweenParms()
			.Prop("localRotation", new Vector3(0, 0, 2000), true)
		);
		
		// The scale tween is absolute, to half size, while the move and spin tweens are relative.
		HOTween.To(transform, 2, new TweenParms()
			.Prop("localScale", new Vector3(0.5f, 0.5f, 1), false)
		).Play();
		
		GetComponentInParent<FlyBirdPillar>().PlayDownAni(pillarLayer_);
	}
	
	public void ErrorRed()
	{
		sptBG.color = errorColor;
	}
}
