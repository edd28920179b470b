/*
 * Loads the shared button-click clip into the required UIPlaySound on Awake. AudioManager's Awake
 * must already have run, because GetInstance returns null before it.
 */
using UnityEngine;

[RequireComponent(typeof(UIPlaySound))]
public class UIPlayBtnSound : MonoBehaviour {
	public const string sound = "buttonclick";

	void Awake(){
		var path = AudioManager.GetInstance ().AUDIO_PATH_FORMAT;
		GetComponent<UIPlaySound> ().audioClip = Resources.Load (string.Format(path+sound)) as AudioClip;
	}
}
