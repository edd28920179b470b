/*
 * Loads asset bundles by name into a per-name cache and keeps a game clock that can pause Unity's
 * time scale. On Awake it becomes the static instance and requests each name in paths. Loading
 * runs as a coroutine and fills the cache when it finishes.
 */
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public string[] paths = new string[0];

	private static GameManager instance_;
	private string tempAbName_;
	private AssetBundle tempAb_;
	private Dictionary<string, AssetBundle> mvpABMap_ = new Dictionary<string, AssetBundle>();
	private bool suspend_;

	public bool Suspend
	{
		get { return suspend_; }
		set { suspend_ = value; }
	}

	private const string AB_FOLDER = "AssetBundle/";
	private const string AB_FILE_FORMAT = "AssetBundle/{0}.unity3d";

	void Awake()
    {
		if(instance_)
		{
			Debug.LogError("Constructor twice!!!");
		}

		instance_ = this;

		Init();
	}

	public static GameManager GetInstance()
	{
		return instance_;
	}

	private void Init()
	{
		foreach (string path in paths)
		{
			LoadMvpAB(path);
		}
	}

	public void LoadMvpAB(string abName)
	{
		if (mvpABMap_.ContainsKey(abName))
		{
			return;
		}

		// The name enters the cache only at the end of the coroutine, so GetAssetBundle returns
		// null until loading completes.
		StartCoroutine(LoadAssetBundle(abName));
	}

	public AssetBundle GetAssetBundle(string abName)
	{
		if (mvpABMap_.ContainsKey(abName)) { return mvpABMap_[abName]; }
		if (tempAbName_ == abName) { return tempAb_; }
		return null;
	}

	public IEnumerator LoadAssetBundle(string assetBundleName)
	{
		string finalFileName = string.Format(AB_FILE_FORMAT, assetBundleName);
		string fullPath = HTUtility.GetWritablePath(finalFileName);

		AssetBundle ab = null;

		// A file in the writable path takes priority; the bundle shipped in Resources is only the
		// fallback.
		if (File.Exists(fullPath))
		{
			ab = AssetBundle.CreateFromFile(fullPath);
		}

		if (ab == null)
		{
			TextAsset textToBundle = (TextAsset)Resources.Load(finalFileName);

			if (textToBundle != null)
			{
				byte[] txtBytes;
				txtBytes = textToBundle.bytes;
				AssetBundleCreateRequest abRequest = AssetBundle.CreateFromMemory(txtBytes);
				yield return abRequest;
				ab = abRequest.assetBundle;
			}
		}
		if(ab == null)
		{
			Debug.Log("no ab found for " + assetBundleName);
		}
		// A null result is stored too, so later LoadMvpAB calls for this name return without
		// retrying.
		mvpABMap_[assetBundleName] = ab;
		yield return 0;
	}

	private double currentTime_;

	public long GetCurrentTime()
	{
		// The cast truncates fractional seconds, so 2.9 returns 2.
		return (long)currentTime_;
	}

	public void SetCurrentTime(long time)
	{
		currentTime_ = time;
	}

	// Update is called once per frame
	void Update()
	{
		// While suspended, the time scale is 0, so deltaTime is 0 and the clock stops advancing.
		currentTime_ += Time.deltaTime;
		if (suspend_) { Time.timeScale = 0; }
		else
        {
			Time.timeScale = 1;
        }
	}
}
