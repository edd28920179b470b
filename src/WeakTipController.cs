/*
 * Shows a short-lived text tip. Create instantiates the prefab under the UI anchor and sets its
 * text and background width; Start waits 0.6 seconds, then a one-second alpha fade runs and End
 * destroys the tip. An optional callback runs once, at whichever comes first: one second after the
 * fade starts, or End.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[RequireComponent(typeof(UIPanel))]
public class WeakTipController : MonoBehaviour {

	public UIPanel uiPanel;

	public BJLabel labelSprite;

	public UISprite backgroundSprite;

	public UIWidget widget;

	static string GUI_PATH = "GUI/WeakTipPanel";

	static int BACKGROUND_GAP = 20;

	static int BACKGROUND_MIN_HEIGHT = 54;

	UIEventListener.VoidDelegate callback_;

	Sequence action_;

	/// <summary>
	/// Goes through TipHelper's queue instead of showing at once.
	/// </summary>
	public static void CreateAuto(string content)
	{
		TipHelper.PushWeakTip(content);
	}

	public static WeakTipController Create(string content)
	{
		return Create(content, null);
	}

	public static WeakTipController Create(string content, UIEventListener.VoidDelegate callback)
	{
		GameObject obj = NGUITools.AddChild(UIManager.GetInstance().anchor.gameObject, Resources.Load(GUI_PATH) as GameObject);
		// Adds 110 to the tip's widget depths.
		NGUITools.AdjustDepth(obj, 110);
		WeakTipController tip = obj.GetComponent<WeakTipController>();
		tip.Init(content, callback);
		return tip;
	}

	public void Init(string content, UIEventListener.VoidDelegate callback)
	{
		callback_ = callback;
		labelSprite.text = content;

		Bounds text_bound = NGUIMath.CalculateRelativeWidgetBounds(transform);
		
		// Only widens: widget bounds 400 wide on a 300 background give width 500, while narrower
		// text keeps the prefab width.
		if (text_bound.size.x > backgroundSprite.width)
		{
			backgroundSprite.width = ((int)text_bound.size.x + 100);
		}

		
	}

	// Use this for initialization
	void Start () {

		Vector3 eulerAngles = transform.localEulerAngles;
		eulerAngles.x = 0;
		transform.localEulerAngles = eulerAngles;
		NextFrame();
	}

	void NextFrame()
	{
		StartCoroutine(PlayAnimation());
	}

	IEnumerator PlayAnimation()
	{
		yield return new WaitForSeconds(0.6f);
		Vector3 eulerAngles = transform.localEulerAngles;
		eulerAngles.x = 0;
		transform.localEulerAngles = eulerAngles;

		if (callback_ != null)
		{
			StartCoroutine(RunCallback());
		}

		Vector3 originPos = transform.localPosition;

		Color labelSpriteColor = labelSprite.color;
		labelSpriteColor.a = 1.0f;
    
		HOTween.To(uiPanel, 2, new TweenParms().Prop("depth", 100));

		Sequence contentAction = new Sequence();
		Sequence playAction = new Sequence(new SequenceParms().OnComplete(End));
		playAction.Append(HOTween.To(widget, 1f, new TweenParms().Prop("alpha", 0)));
		playAction.Append(contentAction);
		playAction.Play();
		action_ = playAction;
	}


	void End()
	{
		if (callback_ != null)
		{
			callback_(gameObject);
			// Clearing it keeps the callback from running twice when RunCallback and End both
			// fire.
			callback_ = null;
		}
		Destroy(gameObject);
	}

	IEnumerator RunCallback()
	{
		yield return new WaitForSeconds(1f);
		if (callback_ != null)
		{
			callback_(gameObject);
			callback_ = null;
		}
	}

	/// <summary>
	/// Killing the sequence stops its OnComplete from calling End after the object is gone.
	/// </summary>
	void OnDestroy()
	{
		if (action_ != null)
		{
			action_.Kill();
			action_ = null;
		}
	}

}
