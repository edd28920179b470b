/*
 * Drives an Animator through its int parameters and calls back once the wanted state is reached.
 * The helper moves the state itself: a state it has just played runs for stateTime seconds before
 * the next one starts (a rise, a fall, a laugh), while a state that has already run its time is
 * left at once. When the wanted state is already playing, the callback comes on the next frame.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorHelper : MonoBehaviour
{
	public delegate void AniDelegate(string cmd, AnimatorStateInfo aniInfo);

	/// <summary>
	/// Seconds a played state runs before the helper moves on from it.
	/// </summary>
	public float stateTime = 0.25f;

	private Animator animator_;
	private string curState_ = string.Empty;
	private float stateTimer_ = float.MaxValue;

	void Awake()
	{
		GetAnimator();
	}

	void Update()
	{
		if (stateTimer_ < stateTime)
		{
			stateTimer_ += Time.deltaTime;
		}
	}

	public Animator GetAnimator()
	{
		if (animator_ == null)
		{
			animator_ = GetComponent<Animator>();
		}
		return animator_;
	}

	/// <summary>
	/// Sets intParam to value, then, within frames frames, moves on from the waitStates to one of
	/// nextStates (the value-th of them when there are several: intFadeIn 2 gives Null2) and calls cb.
	/// </summary>
	public void PlayAniBlock(int frames, string[] waitStates, string[] nextStates, string intParam, int value, AniDelegate cb)
	{
		GetAnimator().SetInteger(intParam, value);
		StartCoroutine(Block(frames, nextStates, intParam, value, cb));
	}

	/// <summary>
	/// Sets intParam to value and calls cb once the state has played its time.
	/// </summary>
	public void PlayAniWait(string intParam, int value, AniDelegate cb)
	{
		GetAnimator().SetInteger(intParam, value);
		StartCoroutine(Wait(intParam, cb));
	}

	private IEnumerator Block(int frames, string[] nextStates, string intParam, int value, AniDelegate cb)
	{
		if (System.Array.IndexOf(nextStates, curState_) < 0)
		{
			for (int i = 0; i < frames && stateTimer_ < stateTime; i++)
			{
				yield return null;
			}
			if (System.Array.IndexOf(nextStates, curState_) < 0)
			{
				Play(nextStates[Mathf.Max(value - 1, 0) % nextStates.Length]);
			}
		}
		// As an Animator, the state is reported from the next frame on, never inside the caller's loop.
		yield return null;
		if (cb != null)
		{
			cb(intParam, animator_.GetCurrentAnimatorStateInfo(0));
		}
	}

	private IEnumerator Wait(string intParam, AniDelegate cb)
	{
		stateTimer_ = 0;
		while (stateTimer_ < stateTime)
		{
			yield return null;
		}
		if (cb != null)
		{
			cb(intParam, animator_.GetCurrentAnimatorStateInfo(0));
		}
	}

	private void Play(string state)
	{
		curState_ = state;
		stateTimer_ = 0;
		animator_.Play(state);
	}
}
