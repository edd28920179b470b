/*
 * The coins of FlyBird: one between each two pillars, at a random height within range, moving
 * with the pillars (the same space and speed). A coin the bird touches is taken and scores
 * coinScore.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyBirdCoinCtrler : MonoBehaviour
{
	public GameObject preCoin;
	public int coinScore = 20;
	public float range = 200;
	public float hitRange = 40;

	private List<GameObject> coins_ = new List<GameObject>();
	private int space_;
	private float speed_;
	private int index_;
	private bool bStop_ = true;

	public void Init(int space, float speed)
	{
		space_ = space;
		speed_ = speed;

		int count = Mathf.CeilToInt(888f / space);
		preCoin.SetActive(true);
		for (int i = 0; i < count; i++)
		{
			GameObject coin = NGUITools.AddChild(gameObject, preCoin);
			coin.name = coin.name + i;
			coins_.Add(coin);
			PlaceCoin(coin, i);
		}
		preCoin.SetActive(false);
		index_ = count;
	}

	private void PlaceCoin(GameObject coin, int index)
	{
		Vector3 pos = coin.transform.localPosition;
		pos.x = index * space_ + space_ / 2f;
		pos.y = Random.Range(-range, range);
		coin.transform.localPosition = pos;
		coin.SetActive(true);
	}

	public void SetIsStop(bool value)
	{
		bStop_ = value;
	}

	void Update()
	{
		if (bStop_)
		{
			return;
		}

		transform.Translate(- Time.deltaTime * speed_, 0, 0);
		if (transform.localPosition.x < -index_ * space_)
		{
			PlaceCoin(coins_[index_ % coins_.Count], index_);
			index_ ++;
		}

		Vector3 birdPos = FlyBirdPanel.GetInstance().birdFlyCtrler.transform.position;
		foreach (GameObject coin in coins_)
		{
			Vector3 pos = coin.transform.position;
			if (coin.activeSelf && Mathf.Abs(pos.x - birdPos.x) < hitRange && Mathf.Abs(pos.y - birdPos.y) < hitRange)
			{
				coin.SetActive(false);
				FlyBirdPanel.GetInstance().AddScore(coinScore, pos);
			}
		}
	}
}
