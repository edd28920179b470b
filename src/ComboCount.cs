/*
 * The combo pop-up: shows the combo count under a parent for showTime seconds, then goes.
 */
using UnityEngine;
using System.Collections;

public class ComboCount : MonoBehaviour
{
	private const string UI_PATH = "Widgets/ComboCount";

	public UILabel lab;
	public float showTime = 1.0f;

	public static ComboCount Create(GameObject parent, string text)
	{
		GameObject obj = NGUITools.AddChild(parent, (GameObject)Resources.Load(UI_PATH));
		ComboCount combo = obj.GetComponent<ComboCount>();
		combo.lab.text = text;
		return combo;
	}

	void Start()
	{
		StartCoroutine(DelayDestroy());
	}

	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(showTime);
		Destroy(gameObject);
	}
}
