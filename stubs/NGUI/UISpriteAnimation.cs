// Stands in for NGUI's UISpriteAnimation: steps its sprite through the frames named namePrefix + number.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;
	public int frameCount = 1;

	int mIndex = 0;
	float mDelta = 0f;
	bool mActive = true;

	public bool isPlaying { get { return mActive; } }

	void Start()
	{
		Reset();
	}

	void Update()
	{
		if (!mActive || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mDelta >= rate && mActive)
		{
			mDelta -= rate;
			if (++mIndex >= frameCount)
			{
				mIndex = 0;
				mActive = loop;
			}
			Show();
		}
	}

	void Show()
	{
		UISprite sp = GetComponent<UISprite>();
		// Frames are named namePrefix plus the index, while NGUI's version plays the atlas sprites
		// whose names start with namePrefix.
		if (sp != null) sp.spriteName = frameCount > 1 ? namePrefix + mIndex : namePrefix;
	}

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		Show();
	}
}
