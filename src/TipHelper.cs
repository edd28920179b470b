/*
 * Queues weak and top tips and shows them one at a time, half a second apart, from a single
 * draining coroutine; the static push methods use the instance set in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipHelper : MonoBehaviour {

	private enum TipType
	{
		WeakTip,
		TopTip
	}

	private class TipCell
	{
		public TipType type;

		public string text;

		public UIEventListener.VoidDelegate callback;

		public TipCell(TipType type, string text, UIEventListener.VoidDelegate callback = null)
		{
			this.text = text;
			this.type = type;
			this.callback = callback;
		}
	}

	private bool bShowing_ = false;

	private Queue<TipCell> queue_ = new Queue<TipCell>();

	private static TipHelper instance_ = null;
	public static void PushWeakTip(string text)
	{
		instance_.WeakTip(text);
	}

	public static void PushTopTip(string text)
	{
		instance_.TopTip(text);
	}

	void Awake()
	{
		instance_ = this;
	}

	void WeakTip(string text)
	{
		queue_.Enqueue(new TipCell(TipType.WeakTip, text));
		StartCoroutine(AutoDelayShow());
	}

	void TopTip(string text)
	{
		queue_.Enqueue(new TipCell(TipType.TopTip, text));
		StartCoroutine(AutoDelayShow());
	}

	IEnumerator AutoDelayShow()
	{
		// Every push starts this coroutine, but only the first keeps running while bShowing_ is
		// set. Later ones end at once, and the running loop drains their tips.
		if (bShowing_)
		{
			yield break;
		}

		bShowing_ = true;

		while (queue_.Count != 0)
		{
			// While UIManager has no children, the tip stays queued and is retried every 0.5
			// seconds.
			if (UIManager.GetInstance().transform.childCount != 0)
			{
				var cell = queue_.Dequeue();
				switch (cell.type)
				{
					case TipType.WeakTip:
						WeakTipController.Create(cell.text);
						break;
					case TipType.TopTip:
						TopTipController.Create(cell.text);
						break;

				}
			}
			yield return new WaitForSeconds(0.5f);
		}

		bShowing_ = false;
	}
}
