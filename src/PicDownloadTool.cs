/*
 * Downloads avatar images one at a time from a first-in, first-out queue and caches them twice: in
 * memory in headCacheMap_, keyed by the caller's key, and on disk as PNG files named after that
 * key. Add enqueues a request, and StartDownLoad begins processing if idle, first loading
 * unexpired disk files into memory. SetNextDownloadInfo looks at the queue head and either answers
 * it from the cache or launches the DownLoadPic coroutine, which stores the result, calls back and
 * moves on. bStart_ marks a running chain so that further Add calls only join the queue. Callers
 * reach the instance through GetInstance, which Awake sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class PicDownloadTool : MonoBehaviour
{
    /// <summary>
    /// Receives the request key and the resulting texture, which is either cached, freshly
    /// downloaded, or the default head.
    /// </summary>
    public delegate void CallbackFun(string key, Texture2D texture);

    /// <summary>
    /// Key prefixes decide disk expiry in ReadAllHeadFile: files named "rank_..." are deleted after
    /// 7 days and "pk_..." after 24 hours; any other prefix never expires.
    /// </summary>
    public const string PREFIX_RANK = "rank"; //内存中保留7天
    public const string PREFIX_PK = "pk";      //内存中保留24小时
    public const char SPLIT_URL = '/';
    public const char SPLIT_DOT = '.';
    public const char SPLIT_KEY = '_';

    private const string FILE_FONDER_NAME = "UserHeadCache";
    /// <summary>
    /// Appended to fonderPath_, so the key "pk_42" is written as fonderPath_ + "/pk_42.png".
    /// </summary>
    private const string FILE_NAME_SUFFIX = "/{0}.png";
    private const string DEFAULT_HEAD_PATH = "default_head";

    /// <summary>
    /// The queue head being processed; urlKey_, nameKey_ and downURL_ carry its key, file name and
    /// URL into the running coroutine.
    /// </summary>
    private PicDownloadTool.Info curDataInfo_;

    private Dictionary<string, Texture2D> headCacheMap_ = new Dictionary<string, Texture2D>();
    private List<PicDownloadTool.Info> dataList_ = new List<PicDownloadTool.Info>();

    /// <summary>
    /// True while a download chain runs; reset when the queue empties or after a failed download.
    /// </summary>
    private bool bStart_;
    private string urlKey_;
    private string nameKey_;
    private string downURL_;
    private string fonderPath_;

    /// <summary>
    /// Whichever instance ran Awake last is returned; null before any has.
    /// </summary>
    private static PicDownloadTool instance_ = null;

    private struct Info
    {
        public Info(string key, string url, CallbackFun callback, bool bForce)
        {
            this.key = key;
            this.url = url;
            this.callback = callback;
            this.bForce = bForce;
        }

        public string key;
        public string url;
        public CallbackFun callback;
        public bool bForce;
    }

    private void Awake()
    {
        instance_ = this;
    }

    public static PicDownloadTool GetInstance()
    {
        return instance_;
    }

    /// <summary>
    /// 清楚数据
    /// </summary>
    public void Clear()
    {
        // Only the memory cache is emptied; disk files stay and are reloaded the next time
        // StartDownLoad runs with an empty map.
        headCacheMap_.Clear();
    }

    /// <summary>
    /// 增加该节点处理为头像的url
    /// 如果该节点对应的key上的url发生了更改则重新下载
    /// 如果没有下载任务 则开始下载队列上的任务，自动调用下载循环任务
    /// </summary>
    public void Add(string key, string url, CallbackFun callback, bool bForce = false)
    {
        // Null or empty URLs are dropped without calling the callback.
        if (url == null || url == string.Empty)
        {
            return;
        }
        PicDownloadTool.Info info = new PicDownloadTool.Info(key, url, callback, bForce);
        // Duplicate keys are not merged; each entry is processed on its own.
        dataList_.Add(info);

        StartDownLoad();
    }

    /// <summary>
    /// 包含有的开始任务，没有则创建下载缓存目录
    /// 如果该节点对应的key上的url发生了更改则重新下载
    /// 如果没有下载任务 则开始下载队列上的任务，自动调用下载循环任务
    /// </summary>
    void StartDownLoad()
    {
        if (!bStart_)
        {
            // The folder is resolved on every start; a freshly created folder has nothing to load,
            // so the read is skipped.
            fonderPath_ = HTUtility.GetWritablePath(FILE_FONDER_NAME);
            if (!Directory.Exists(fonderPath_))
            {
                Directory.CreateDirectory(fonderPath_);
            }
            else if (headCacheMap_.Count <= 0)
            {
                // Disk files are read only while the memory cache is empty, normally once per
                // session or after Clear.
                ReadAllHeadFile();
            }

            if (dataList_.Count <= 0)
            {
                return;
            }
            // Set before processing starts, so entries added during the chain just join the queue.
            bStart_ = true;
            SetNextDownloadInfo();
        }
    }

    /// <summary>
    /// 下载图片
    /// </summary>
    IEnumerator DownLoadPic()
    {
        WWW www = new WWW(downURL_);
        // Unity's WWW is yielded on until the request finishes.
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D downTexture = www.texture;
            // Responses starting with the GIF header are neither cached nor saved; the caller gets
            // the bundled default head instead.
            if (www.text.StartsWith("GIF89a", StringComparison.Ordinal))
            { 
                downTexture = (Texture2D)Resources.Load(DEFAULT_HEAD_PATH);
            }
            else
            {
                headCacheMap_[urlKey_] = downTexture;
                byte[] pngData = downTexture.EncodeToPNG();
                // nameKey_ already begins with "/", giving folder + "/key.png", the same name
                // ReadAllHeadFile later turns back into the key.
                string filePath = fonderPath_ + nameKey_;
                File.WriteAllBytes(filePath, pngData);
            }
            if (curDataInfo_.callback != null)
            {
                curDataInfo_.callback(urlKey_, downTexture);

            }
            // The finished entry is at index 0 because entries are only ever removed from the
            // front, and only by this chain.
            dataList_.RemoveAt(0);

            if (dataList_.Count > 0)
            {
                SetNextDownloadInfo();
            }
            else
            {
                bStart_ = false;
                Debug.Log("--------------------------------------全部图片下载完成！");
            }
        }
        else
        {
            // A failed download is dropped without a callback; restarting through StartDownLoad
            // continues with the next entry, or stops if none remain.
            dataList_.RemoveAt(0);
            bStart_ = false;
            StartDownLoad();
        }
    }

    /// <summary>
    /// 如果当前没有下载任务则开始下载
    /// 如果取到的节点上的内容与本地存储的一样则什么都不做
    /// 如果不一样则调用另一个coroutine方法去下载
    /// </summary>
    void SetNextDownloadInfo()
    {
        curDataInfo_ = dataList_[0];
        urlKey_ = curDataInfo_.key;
        // A cached key is answered at once unless bForce requests a fresh download, which also
        // overwrites the cache entry and the file.
        if (headCacheMap_.ContainsKey(urlKey_) && (!curDataInfo_.bForce))
        {
            Texture2D tex = headCacheMap_[urlKey_];
            if (curDataInfo_.callback != null)
            {
                curDataInfo_.callback(urlKey_, tex);
            }
            // The next entry then goes directly to download below; the cache check above runs once
            // per call.
            dataList_.RemoveAt(0);
            if (dataList_.Count > 0)
            {
                curDataInfo_ = dataList_[0];
                urlKey_ = curDataInfo_.key;
            }
            else
            {
                Debug.Log("下载队列的长度：" + dataList_.Count);
                // The queue emptied through cache hits alone, so the chain ends without starting a
                // coroutine.
                bStart_ = false;
                return;
            }
        }

        downURL_ = curDataInfo_.url;
        nameKey_ = string.Format(FILE_NAME_SUFFIX, urlKey_);

        StartCoroutine(DownLoadPic());

    }

    /// <summary>
    /// 将本地的头像信息先存到缓存中
    /// 然后检查存储日期，如果满七天或者是满24h则将文件删除
    /// </summary>
    void ReadAllHeadFile()
    {
        DirectoryInfo folder = new DirectoryInfo(fonderPath_);
        foreach (FileInfo file in folder.GetFiles("*.png"))
        {
            string fullPath = file.FullName;
            // Age is measured in seconds between the Unix times of now and the file's creation
            // time.
            long nowTime = HTUtility.DateTimeToUnixTime(DateTime.Now);
            long fileTime = HTUtility.DateTimeToUnixTime(file.CreationTime);
            Debug.Log((nowTime - fileTime) + "》》》-------" + DateTime.Now + "------>" + file.CreationTime);
            // The prefix is the text before the first '_', e.g. "rank_7.png" gives "rank".
            string fileNamePrefix = GetFileNamePrefix(file.Name);
            if (fileNamePrefix == PREFIX_RANK && (nowTime - fileTime) > 604800)     //7*24*60*60=604800
            {
                File.Delete(fullPath);
            }
            else
            {
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>" + (fileNamePrefix == PREFIX_PK));
                if (fileNamePrefix == PREFIX_PK && (nowTime - fileTime) > 86400) //24*60*60
                {
                    File.Delete(fullPath);
                }
                else
                {
                    byte[] bytes = File.ReadAllBytes(fullPath);
                    Texture2D tempTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                    tempTexture.LoadImage(bytes);
                    // The cache key is the file name without its extension, e.g. ".../rank_7.png"
                    // gives "rank_7", matching the key it was saved under.
                    string[] array = fullPath.Split(SPLIT_URL);
                    string arrayStr = array[array.Length - 1];
                    string key = arrayStr.Split(SPLIT_DOT)[0];
                    headCacheMap_[key] = tempTexture;
                }
            }

        }
    }

    string GetFileNamePrefix(string fileName)
    {
        string[] fileNamePrefixs = fileName.Split(SPLIT_KEY);
        string prefix = null;
        // Split always returns at least one element, so the first one is taken; a name without '_'
        // returns whole, e.g. "abc.png".
        if (fileNamePrefixs.Length > -1)
        {
            prefix = fileNamePrefixs[0];
        }
        return prefix;
    }
	
}
