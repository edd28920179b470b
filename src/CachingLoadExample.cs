using UnityEngine;
using System.Collections;


public class CachingLoadExample : MonoBehaviour
{
    // Download the data once, and use the "version" number to decide whether to
    // load from cache, or download it fresh from the url.
     
	public string BundleURL;
    public int version;
    public TestLoadImage loadImage;

    void Start()
    {
        StartCoroutine(DownloadAndCache());
    }

    IEnumerator DownloadAndCache()
    {
        // Wait for the Caching system to be ready
        while (!Caching.ready)
            yield return null;

        // Load the AssetBundle file from Cache if it exists with the same version or download and store it in the cache
        using (WWW www = WWW.LoadFromCacheOrDownload(BundleURL, version))
        {
            yield return www;
            if (www.error != null)
                throw new System.Exception("WWW download had an error:" + www.error);
            loadImage.LoadImage(www.assetBundle);
        }
    }
}
