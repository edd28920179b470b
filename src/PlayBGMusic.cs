/*
 * On start, asks the shared AudioManager to play the music clip named in clipName.
 */
using UnityEngine;

public class PlayBGMusic : MonoBehaviour {
	
	public string clipName;
	
	// Use this for initialization
	void Start () {
		AudioManager.GetInstance().PlayMusic(clipName);
	}

}
