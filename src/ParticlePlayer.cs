/*
 * Plays a particle effect view (Particles/<name>) under a parent at an NGUI depth and removes it
 * after autoDestroyTime seconds of play. IsStop pauses it (the timer and the particles); Stop ends
 * it at once.
 */
using UnityEngine;

public class ParticlePlayer : MonoBehaviour
{
	private const string PARTICLE_PATH = "Particles/";

	public float autoDestroyTime = 2;

	private ParticleSystem[] systems_;
	private float playTime_;
	private bool bStop_;

	public static ParticlePlayer PlayAtDepth(GameObject parent, string effectName, int depth)
	{
		GameObject obj = NGUITools.AddChild(parent, (GameObject)Resources.Load(PARTICLE_PATH + effectName));
		NGUITools.AdjustDepth(obj, depth);
		ParticlePlayer player = obj.GetComponent<ParticlePlayer>();
		player.Play();
		return player;
	}

	private void Play()
	{
		systems_ = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem sys in systems_)
		{
			sys.Play(true);
		}
	}

	public void SetLocalPosition(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public bool IsStop
	{
		set
		{
			bStop_ = value;
			foreach (ParticleSystem sys in systems_)
			{
				if (value)
				{
					sys.Stop(false);
				}
				else
				{
					sys.Play(false);
				}
			}
		}
	}

	public void Stop()
	{
		foreach (ParticleSystem sys in systems_)
		{
			sys.Stop(true);
		}
		Destroy(gameObject);
	}

	void Update()
	{
		if (bStop_)
		{
			return;
		}
		playTime_ += Time.deltaTime;
		if (playTime_ >= autoDestroyTime)
		{
			Stop();
		}
	}
}
