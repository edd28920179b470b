/*
 * The bird of FlyBird. A press flaps: the bird rises at uppower for uptime seconds, and otherwise
 * gravity pulls it down. It flies within the height of a pillar (FlyBirdPillar.TotalHeight,
 * centred on where the bird starts) and dies when it falls below it. When a pillar passes the
 * bird, the bird meets the character of the band it flies in (layer 0 the lowest band, as
 * GetUpperLayers counts): IsRightFunc says whether that is the missing character; a right one
 * flies away and the bird goes on, a wrong one turns red and the bird dies (birdIsDeadFunc).
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyBirdCtrler : MonoBehaviour
{
	public delegate bool IsRightDelegate(FlyBirdPillarItemInfo info);

	public IsRightDelegate IsRightFunc;
	public UIEventListener.BoolDelegate birdIsDeadFunc;

	private float uppower_;
	private float uptime_;
	private float gravity_;

	private float speedY_;
	private float upTimer_;
	private Vector3 startPos_;
	private bool bStop_ = true;
	private bool bStop2_ = false;
	private bool bDead_ = false;
	private GameObject currentPillar_;
	private Dictionary<GameObject, bool> pillarAhead_ = new Dictionary<GameObject, bool>();

	/// <summary>
	/// The pillar character the bird met last.
	/// </summary>
	public GameObject currentPillar
	{
		get { return currentPillar_; }
	}

	void Awake()
	{
		startPos_ = transform.localPosition;
	}

	public void Init(float uppower, float uptime, float gravity)
	{
		uppower_ = uppower;
		uptime_ = uptime;
		gravity_ = gravity;
		Reset();
	}

	public void Reset()
	{
		transform.localPosition = startPos_;
		speedY_ = 0;
		upTimer_ = 0;
		bDead_ = false;
		pillarAhead_.Clear();
	}

	public void SetIsStop(bool value)
	{
		bStop_ = value;
	}

	// 界面挂起时的暂停
	public void SetIsStop2(bool value)
	{
		bStop2_ = value;
	}

	private bool IsFlying
	{
		get { return !bStop_ && !bStop2_ && !bDead_; }
	}

	void OnPress(bool pressed)
	{
		if (pressed && IsFlying)
		{
			speedY_ = uppower_;
			upTimer_ = uptime_;
		}
	}

	void Update()
	{
		if (!IsFlying)
		{
			// 停着时也记下柱子在鸟的哪边，起飞后第一帧就能算相遇
			if (!bDead_)
			{
				MeetPillars(false);
			}
			return;
		}
		float dt = Time.deltaTime;
		if (upTimer_ > 0)
		{
			upTimer_ -= dt;
		}
		else
		{
			speedY_ -= gravity_ * dt;
		}

		float half = PillarHeight() / 2f;
		Vector3 pos = transform.localPosition;
		pos.y += speedY_ * dt;
		if (pos.y > startPos_.y + half)
		{
			pos.y = startPos_.y + half;
			speedY_ = 0;
		}
		transform.localPosition = pos;

		if (pos.y < startPos_.y - half)
		{
			Dead();
			return;
		}
		MeetPillars(true);
	}

	private float PillarHeight()
	{
		GameObject obj = FlyBirdPanel.GetInstance().pillarCtrler.Objs[0];
		return obj.GetComponent<FlyBirdPillar>().TotalHeight;
	}

	// 柱子从鸟的右边移到左边时相遇
	private void MeetPillars(bool bMeet)
	{
		foreach (GameObject obj in FlyBirdPanel.GetInstance().pillarCtrler.Objs)
		{
			if (obj == null || !obj.activeSelf)
			{
				continue;
			}
			bool ahead = obj.transform.position.x >= transform.position.x;
			bool wasAhead = false;
			pillarAhead_.TryGetValue(obj, out wasAhead);
			pillarAhead_[obj] = ahead;
			if (bMeet && wasAhead && !ahead)
			{
				MeetPillar(obj.GetComponent<FlyBirdPillar>());
				if (bDead_)
				{
					return;
				}
			}
		}
	}

	private void MeetPillar(FlyBirdPillar pillar)
	{
		FlyBirdPillarItem[] items = pillar.GetComponentsInChildren<FlyBirdPillarItem>();
		if (items.Length == 0)
		{
			return;
		}
		float cellHeight = pillar.TotalHeight / items.Length;
		float bottom = startPos_.y - pillar.TotalHeight / 2f;
		int layer = Mathf.Clamp(Mathf.FloorToInt((transform.localPosition.y - bottom) / cellHeight), 0, items.Length - 1);

		FlyBirdPillarItem item = items[0];
		foreach (FlyBirdPillarItem it in items)
		{
			if (it.PillarLayer == layer)
			{
				item = it;
			}
		}
		currentPillar_ = item.gameObject;
		pillar.MarkHittedTag();

		if (IsRightFunc != null && IsRightFunc(item.Info))
		{
			item.GoAway();
		}
		else
		{
			item.ErrorRed();
			Dead();
		}
	}

	private void Dead()
	{
		bDead_ = true;
		if (birdIsDeadFunc != null)
		{
			birdIsDeadFunc(gameObject, true);
		}
	}
}
