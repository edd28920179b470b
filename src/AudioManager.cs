/*
 * Plays looping background music and one-shot sound effects, loading clips from Resources by name
 * under AUDIO_PATH_FORMAT. Awake registers the single instance and binds two sources: the effect
 * source on this object and the looping music source on the child named Music. Start restores
 * volumes and mute flags from the "sound" section of the game settings JSON. SaveAudioSetting
 * writes those four values back. Effects go through NGUITools at the current effect volume and can
 * run a callback once the clip's length has passed.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 音频管理器
/// </summary>
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Section key used by both Start and SaveAudioSetting, so saved settings are found again on
	/// the next launch.
	/// </summary>
	private const string JSON_KEY = "sound";
	private AudioSource musicPlayer_;
	private AudioSource audioPlayer_;
	
	public Transform cameraTrans;
	public string AUDIO_PATH_FORMAT = "Audio/";
	public delegate void AudioDelegate();
	
	private static 	AudioManager 	instance_ = null;
	public static AudioManager GetInstance()
	{
		return instance_;
	}
	
	void Awake ()
	{
		instance_ = this;
		audioPlayer_ = gameObject.audio;
		musicPlayer_ = transform.Find ("Music").audio;
		if(audioPlayer_==null||musicPlayer_==null)
		{
			Debug.Log ("Error at AudioManager Awake()");
		}
		
		if (audioPlayer_ != null || musicPlayer_ != null) {
			musicPlayer_.loop = true;
			audioPlayer_.loop = false;
		}
		
	}
	
	void Start ()
	{
		MiniJson.JsonValue json = GameSettingManager.GetInstance().GetJson().Get(JSON_KEY);
		
		if (json != null && !json.IsNull()) {
			
			LoadAudioSetting(json);
			
		} else {
			
			// No saved settings, so every AudioSource on this object and its children, including
			// the effect source, is set to full volume.
			foreach (AudioSource s in audio.GetComponentsInChildren<AudioSource>()) {
				s.volume = 1.0f;
			}
			
			musicPlayer_.volume = 1.0f;
			
			
		}
	}
	
	public bool IsMusicEnabled {
		get {
			return !musicPlayer_.mute;
		}
		set {
			musicPlayer_.mute = !value;
		}
	}
	
	public bool IsAudioEnabled {
		get {
			return !audioPlayer_.mute;
		}
		set {
			audioPlayer_.mute = !value;
		}
	}
	
	public float MusicVolume {
		get {
			return musicPlayer_.volume;
		}
		set {
			musicPlayer_.volume = value;
		}
	}
	
	public float AudioVolume {
		get {
			return audioPlayer_.volume;
		}
		set {
			audioPlayer_.volume = value;
		}
	}
	
	public void PlayMusic(string name)
	{		
		AudioClip clip = Resources.Load(string.Format(AUDIO_PATH_FORMAT+name)) as AudioClip;
		
		// Returns without restarting when the requested track is already playing, so a scene that
		// asks for the current music again does not cut it back to the start.
		if(musicPlayer_.isPlaying && 
		   musicPlayer_.clip!=null && 
		   musicPlayer_.clip.name==name) return;		
		
		if (clip == null) {
			Debug.Log ("[AudioManager] Error : not found clip name :" + name);
		}			
		
		musicPlayer_.clip = clip;
		musicPlayer_.Play ();
	}
	
	
	public void PlayClipAtCamera(string name,AudioDelegate func=null)
	{		
		AudioClip clip = Resources.Load(string.Format(AUDIO_PATH_FORMAT+name)) as AudioClip;
		
		// When effects are muted nothing plays and func is never called, so callers must not
		// depend on it running.
		if(IsAudioEnabled)
		{			
			NGUITools.PlaySound(clip, AudioVolume);
			
			if(clip==null)
			{
				Debug.Log ("[AudioManager] Error : not found clip name :"+name);
			}
			
			// A missing clip waits zero seconds, so func still runs almost at once; a 1.5 s clip
			// runs func 1.5 s later.
			StartCoroutine(AfterPlayedClip(clip != null ? clip.length : 0f,func));
		}
	}
	
	
	IEnumerator AfterPlayedClip(float cliplength, AudioDelegate func)
	{		
		yield return new WaitForSeconds(cliplength);
		
		if(func!=null) func();
	}
	
	public void LoadAudioSetting(MiniJson.JsonValue json)
	{
		foreach (AudioSource s in audio.GetComponentsInChildren<AudioSource>()) {
			s.volume = 1.0f;
		}
		musicPlayer_.volume = 1.0f;
		musicPlayer_.volume = json.Get("MusicVolume").GetFloat();
		audioPlayer_.volume = json.Get("AudioVolume").GetFloat();
		musicPlayer_.mute = json.Get("MusicMute").GetBoolean();
		audioPlayer_.mute = json.Get("AudioMute").GetBoolean();

	}
	
	public void SaveAudioSetting()
	{
		MiniJson.JsonValue json = GameSettingManager.GetInstance().GetJson();
		MiniJson.JsonValue audioJson = MiniJson.JsonValue.Object();
		audioJson.Add("MusicVolume", (double)musicPlayer_.volume);
		audioJson.Add("AudioVolume", (double)audioPlayer_.volume);
		audioJson.Add("MusicMute", musicPlayer_.mute);
		audioJson.Add("AudioMute", audioPlayer_.mute);
		json.Add(JSON_KEY,audioJson);
		GameSettingManager.GetInstance().Save();
	}
}
