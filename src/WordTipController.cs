/*
 * Shows a text tip that fades in and stays until clicked, then fades out over 0.3 seconds and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;


public class WordTipController : MonoBehaviour {

	public UILabel descLabel;

	public UISprite backgroundSprite;

	static string GUI_PATH = "GUI/WordTipPanel";

	bool isClose_;

	public static WordTipController Create(string content)
	{
		GameObject obj = NGUITools.AddChild(UIManager.GetInstance().anchor.gameObject, Resources.Load(GUI_PATH) as GameObject);
		// Adds 120 to the tip's widget depths.
		NGUITools.AdjustDepth(obj, 120);
		WordTipController tip = obj.GetComponent<WordTipController>();
		tip.Init(content);
		return tip;
	}


	public void Init(string content)
	{
		isClose_ = false;
		descLabel.text = content;
		// Label and background start invisible; the fade-in begins after the coroutine's first
		// yield, one frame later.
		descLabel.alpha = 0;

		backgroundSprite.alpha = 0;

		StartCoroutine(PlayAnimation());
	}

	IEnumerator PlayAnimation()
	{
		yield return 2;
		HOTween.To(descLabel, 0.3f, new TweenParms().Prop("alpha", 1)).Play();
		HOTween.To(backgroundSprite, 0.3f, new TweenParms().Prop("alpha", 1)).Play();
	}

	void OnClick()
	{
		// Ignores clicks after the first, so only one fade-out and destroy is scheduled.
		if (isClose_)
		{
			return;
		}

		isClose_ = true;
		HOTween.To(descLabel, 0.3f, new TweenParms().Prop("alpha", 0));
		HOTween.To(backgroundSprite, 0.3f, new TweenParms().Prop("alpha", 0).OnComplete(End));
	}

	void End()
	{
		Destroy(gameObject);
	}
}
