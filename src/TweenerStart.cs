/*
 * Enables the assigned tweener when this component first starts.
 */
using UnityEngine;

public class TweenerStart : MonoBehaviour
{
	public UITweener targetTweener;
		
	void Start ()
	{
		targetTweener.enabled = true;
	}
}
