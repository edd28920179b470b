// Stands in for NGUI's UIPlaySound: plays its clip on a click (no sound is made here).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	void OnClick()
	{
		if (enabled) NGUITools.PlaySound(audioClip, volume);
	}
}
