/*
 * Spawns a score label from a prefab under a parent and sets its text, plus a gain or loss font
 * for numeric scores. On Start it tweens its local position upward by moveDistance over durTime,
 * then destroys itself when the tween completes. Set the position before Start runs, because the
 * tween target is taken from the position at that moment.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScoreTextShow : MonoBehaviour
{
	private Tweener aniTweener_;
	public UIFont addFont;
	public UIFont decFont;
	public UILabel lab;
	public float durTime = 1f;
	public int moveDistance = 100;
	
	private static string GUI_CURSCORE_PATH = "Widgets/balluteCurScore";
	
	public static ScoreTextShow Create(GameObject parent, string valueTxt)
	{
		GameObject curPrefab = NGUITools.AddChild(
			parent,
			Resources.Load(GUI_CURSCORE_PATH) as GameObject);
		
		ScoreTextShow curState = curPrefab.GetComponent<ScoreTextShow>();
		
		curState.lab.text = valueTxt;
		
		return curState;
	}
	
	//计分数
	public static ScoreTextShow Create(GameObject parent, int value,bool operatorType){
		string labvalue = string.Empty;
		string type;
		if (operatorType) {
			labvalue ="+"+value;
			type = "+";
		}else{
			labvalue ="-"+value;
			type = "-";
		}
		ScoreTextShow scoreText = Create(parent,labvalue);
		scoreText.setFontType(type);
		return scoreText;
	}
	
	public void SetLocalPosition(Vector3 vc)
	{
		transform.localPosition = vc;
	}	
	
	public void SetWorldPosition(Vector3 vc)
	{
		transform.position = vc;
	}
	
	void Start(){
		PlayHotween(gameObject);
	}
	private void PlayHotween(GameObject obj)
	{
		Vector3 pos = obj.transform.localPosition;
		pos.y = pos.y + moveDistance;
		// The GameObject passed to OnComplete reaches CompleteCallBack as the first element of
		// e.parms.
		aniTweener_ = HOTween.To(obj.transform, durTime, new TweenParms().Prop("localPosition", pos).OnComplete(CompleteCallBack,obj));
	}
	
	void CompleteCallBack(TweenEvent e)
	{
		GameObject obj = e.parms[0] as GameObject;
		if(null != obj)
		{
			Destroy(obj);
			if(null != aniTweener_)
			{
				aniTweener_.Pause();
				aniTweener_.Kill();
			}
		}
	}
	
	public void setFontType(string type){
		// Any other string leaves the label's current font unchanged.
		if (type == "+") {
			lab.bitmapFont = addFont;
		} else if (type == "-"){
			lab.bitmapFont = decFont;
		}
	}
}
