/*
 * Builds share requests from per-key JSON config entries and sends them through QQSDK to QQ,
 * Qzone, Weibo and WeChat. Most share methods first work out a capture rect and hide the share
 * panel and mask layers. They then take a screenshot through CaptureScreen and show the layers
 * again inside the capture callback. Next they merge the file path and text into the config entry
 * with GetGenerateJson and send it as a string. The config is loaded into dataDict_ on the first
 * GetShareConfig call. Some WeChat success callbacks, and the Guess methods' ShareSuccess, add one
 * to the SharedCount task.
 */
using MiniJson;
using UnityEngine;
using System.Collections.Generic;

public class ShareManager : MonoBehaviour
{

	//添加配置文件路径
	private static string CONFIG_PATH = "GameConfigShareConfig";

	/// <summary>
	/// Set in Awake, so GetInstance returns null until a ShareManager has awoken, and the last one
	/// to awake wins.
	/// </summary>
	private static ShareManager instance_;

	public static ShareManager GetInstance()
	{
		return instance_;
	}

	/// <summary>
	/// Config rows keyed by their "id" value; filled by LoadConfig and read only through
	/// GetShareConfig.
	/// </summary>
	private Dictionary<string, JsonValue> dataDict_ = new Dictionary<string, JsonValue>();

	void Awake()
	{
		instance_ = this;
	}

	//加载CONFIG_PATH 表
	private void LoadConfig()
	{
		JsonValue rowDatas = HTUtility.LoadJsonConfig(CONFIG_PATH);
		// Expects the config to hold its rows as an array under "root", each with a string "id".
		JsonValue row = rowDatas.Get("root");
		for (int i = 0; i < row.GetLength(); i++)
		{
			JsonValue data = row.Get(i);
			string itemID = data.Get("id").GetString();
			// Assignment by index, so a later row with the same id replaces an earlier one instead
			// of throwing as Add would.
			dataDict_[itemID] = data;
		}
	}

	//通过key返回Json
	public JsonValue GetShareConfig(string key)
	{
		// An empty dictionary triggers LoadConfig, so a config with no rows is read again on every
		// call.
		if (dataDict_.Count == 0)
		{
			LoadConfig();
		}
		JsonValue json = null;
		// A missing key only logs; json stays null and is still passed to the serialization below.
		if (!dataDict_.TryGetValue(key, out json))
		{
			Debug.Log("Error at GetShareConfig");
		}
		// The caller gets the entry serialized to text and parsed back, not the dictionary's own
		// JsonValue; GetGenerateJson then adds keys to what it gets here.
		return JsonUtility.ToObject(JsonUtility.ToString(json));
	}

	public bool IsUseLocalImage(string key)
	{
		// Looks the entry up again through GetShareConfig; an absent or null entry counts as not
		// using a local image.
		JsonValue json = this.GetShareConfig(key);
		if (json == null || json.IsNull()) return false;
		return json.Get("isLocalImage").GetBoolean();
	}

	//生成带分享信息的json
	public JsonValue GetGenerateJson(string key, string localImgUrl, string content = "", string jumpUrl = "")
	{
		// Keys are only added: imageUrl is set just when the entry's isLocalImage is true, and
		// content and jumpUrl only when non-empty. Otherwise the config's own values stay in the
		// request.
		JsonValue json = this.GetShareConfig(key);
		//生成图片URL
		if (IsUseLocalImage(key))
		{
			json.Add("imageUrl", localImgUrl);
		}

		//生成content
		if (!string.IsNullOrEmpty(content))
		{
			json.Add("content", content);
		}
		//生成Jump
		if (!string.IsNullOrEmpty(jumpUrl))
		{
			json.Add("jumpUrl", jumpUrl);
		}
		return json;
	}

	//生成带分享信息的json
	public JsonValue GetGenerateJsonOnlyImg(string localImgUrl, string content = "")
	{
		// Built from scratch with no config lookup: a fixed title, the image path and optional
		// content.
		JsonValue json = new JsonValue();
		json.Add("title", "口袋成语");
		json.Add("imageUrl", localImgUrl);

		//生成content
		if (!string.IsNullOrEmpty(content))
		{
			json.Add("content", content);
		}

		return json;
	}

	/**
	 * 打开、关闭：sprite
	 */
	public void IsDrawSharePanel(bool value)
	{
		if(value)
		{
			// Showing ORs the two layers' bits into the UI camera's mask and keeps every other
			// layer as it was.
			UIManager.GetInstance().camera.cullingMask |= 1 << LayerMask.NameToLayer("sharePanel") | 1 << LayerMask.NameToLayer("maskLayer");
		}
		else
		{
			// Hiding clears just these two layers' bits and keeps every other layer as it was.
			UIManager.GetInstance().camera.cullingMask &= ~(1 << LayerMask.NameToLayer("sharePanel") | 1 << LayerMask.NameToLayer("maskLayer"));
		}
	}

	#region QQShareApp



	public void QQShareApp( GameObject obj ,string content = "")
	{
		Rect rect = new Rect();
		// Captures the given object's bounds, or the whole screen when obj is null.
		if ( obj != null )
		{
			rect = CaptureScreen.MakeRectForGameObject( obj );
		}
		else
		{
			rect = CaptureScreen.MakeRectForAllScreen();
		}

		// The layers are hidden before the capture starts and shown again only inside the capture
		// callback, so the screenshot leaves out the share panel and the mask.
		IsDrawSharePanel(false);
		CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
		{
			IsDrawSharePanel(true);
			JsonValue json = ShareManager.GetInstance().GetGenerateJson("QQShareApp",filePath, content, string.Empty);
			Debug.Log(JsonUtility.ToString(json));
			// Sent without success or failure callbacks, so this path never updates the share
			// task.
			QQSDK.GetInstance().QQShareApp(JsonUtility.ToString(json));
		});
	}

	#endregion

	#region QWeiboShare
	public void QWeiboShare( GameObject obj,string content = "")
	{
		Rect rect = new Rect();
		if ( obj != null )
		{
			rect = CaptureScreen.MakeRectForGameObject( obj );
		}
		else
		{
			rect = CaptureScreen.MakeRectForAllScreen();
		}

		IsDrawSharePanel(false);
		
		// The delegate is invoked right away with null at the end of the method, so the capture
		// starts at once; its jsonValue argument is not read.
		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			{
				IsDrawSharePanel(true);
				JsonValue json = ShareManager.GetInstance().GetGenerateJson("QWeiboShare",filePath, content, string.Empty);
				Debug.Log(JsonUtility.ToString(json));
				QQSDK.GetInstance().QWeiboShare(JsonUtility.ToString(json));
			});

		};
		dele.Invoke(null);
	}
	#endregion

	#region QQShareContent
	public void QQShareContent( GameObject obj ,string content = "", string jumpUrl = "",bool bMain = false)
	{
		Rect rect = new Rect();
		if ( obj != null )
		{
			rect = CaptureScreen.MakeRectForGameObject( obj );
		}
		else
		{
			rect = CaptureScreen.MakeRectForAllScreen();
		}

		IsDrawSharePanel(false);

		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			{ 
				//decide background
				IsDrawSharePanel(true);
				// With bMain set, the screenshot path is dropped, so an entry with isLocalImage
				// true gets an empty imageUrl.
				if (bMain)filePath = string.Empty;

				JsonValue json = ShareManager.GetInstance().GetGenerateJson("QQShareContent",filePath, content, jumpUrl);
				Debug.Log(JsonUtility.ToString(json));
				QQSDK.GetInstance().QQShareContent(JsonUtility.ToString(json),
				                                   delegate(JsonValue sejson){Debug.Log("分享成功！" + JsonUtility.ToString(sejson));},
				                                   delegate(string fljson){Debug.Log("分享失败！" + fljson);});
			});
		};
		dele.Invoke(null);
	}

	#endregion

	#region QzoneShare
	public void QzoneShare( GameObject obj ,string content = "", string jumpUrl = "",bool bMain = false)
	{
		Rect rect = new Rect();
		if ( obj != null )
		{
			rect = CaptureScreen.MakeRectForGameObject( obj );
		}
		else
		{
			rect = CaptureScreen.MakeRectForAllScreen();
		}

		IsDrawSharePanel(false);

		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			{
				//decide background
				IsDrawSharePanel(true);
				if (bMain)filePath = string.Empty;

				JsonValue json = ShareManager.GetInstance().GetGenerateJson("QzoneShare",filePath, content, jumpUrl);
				Debug.Log(JsonUtility.ToString(json));
				QQSDK.GetInstance().QzoneShare(JsonUtility.ToString(json),
				                               delegate(JsonValue sejson){Debug.Log("分享成功！" + JsonUtility.ToString(sejson));},
				                               delegate(string fljson){Debug.Log("分享失败！" + fljson);});
			});
			
		};
		dele.Invoke(null);
	}

	#endregion
	////wechat
	#region WechatTimelineShare
	public void WechatTimelineShare( GameObject obj,string content = "" )
	{
		Rect rect = new Rect();
		if ( obj != null )
		{
			rect = CaptureScreen.MakeRectForGameObject( obj );
		}
		else
		{
			rect = CaptureScreen.MakeRectForAllScreen();
		}
		
		IsDrawSharePanel(false);

		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			{ 
				IsDrawSharePanel(true);
				JsonValue json = ShareManager.GetInstance().GetGenerateJson("WechatTimeline",filePath, content, string.Empty);
				Debug.Log(JsonUtility.ToString(json));
				QQSDK.GetInstance().WechatTimeline(JsonUtility.ToString(json),
				                                   delegate(JsonValue sejson){
					// Among the config-based shares, only the WeChat timeline ones count toward
					// SharedCount on success; the friend, QQ and Qzone shares here just log.
					TaskManager.GetInstance().UpdateTaskAdd(TaskType.SharedCount, 1);
					Debug.Log( "分享成功！" + JsonUtility.ToString( sejson ) );
				},
				                                   delegate(string fljson){Debug.Log("分享失败！" + fljson);});
			});
		};
		dele.Invoke(null);
	}

	#endregion

	#region WechatShareFriend
	public void WechatShareFriend( GameObject obj, string content = "")
	{
		Rect rect = new Rect();
		if ( obj != null )
		{
			rect = CaptureScreen.MakeRectForGameObject( obj );
		}
		else
		{
			rect = CaptureScreen.MakeRectForAllScreen();
		}
		
		IsDrawSharePanel(false);

		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			{
				IsDrawSharePanel(true);
				JsonValue json = ShareManager.GetInstance().GetGenerateJson("WechatFriend",filePath, content, string.Empty);
				Debug.Log(JsonUtility.ToString(json));
				QQSDK.GetInstance().WechatFriend(JsonUtility.ToString(json),
				                                 delegate(JsonValue sejson){Debug.Log("分享成功！" + JsonUtility.ToString(sejson));},
				                                 delegate(string fljson){Debug.Log("分享失败！" + fljson);});
			});
		};
		dele.Invoke(null);
	}
	#endregion

	#region WechatInviteFriend
	public void WechatInviteFriend( GameObject obj ,string content = "")
	{
		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			// No screenshot is taken. The WechatFriend entry goes out with an empty image path and
			// no added content or jump link.
			JsonValue json = ShareManager.GetInstance().GetGenerateJson("WechatFriend",string.Empty, string.Empty, string.Empty);
			Debug.Log(JsonUtility.ToString(json));
			QQSDK.GetInstance().WechatInviteFriend(JsonUtility.ToString(json),
			                                 delegate(JsonValue sejson){Debug.Log("分享成功！" + JsonUtility.ToString(sejson));},
			                                 delegate(string fljson){Debug.Log("分享失败！" + fljson);});			
		};
		dele.Invoke(null);
	}
	
	#endregion

	#region WechatInviteTimeLine
	public void WechatInviteTimeline( GameObject obj ,string content = "")
	{
		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			// Works like the friend invite but uses the WechatTimeline entry, and its success adds
			// one to SharedCount.
			JsonValue json = ShareManager.GetInstance().GetGenerateJson("WechatTimeline",string.Empty, string.Empty, string.Empty);
			Debug.Log(JsonUtility.ToString(json));
			QQSDK.GetInstance().WechatInviteTimeline(JsonUtility.ToString(json),
			                                         delegate(JsonValue sejson){
				TaskManager.GetInstance().UpdateTaskAdd(TaskType.SharedCount, 1);
				Debug.Log("分享成功！" + JsonUtility.ToString(sejson));
			},
			                                         delegate(string fljson){Debug.Log("分享失败！" + fljson);});			
		};
		dele.Invoke(null);
	}
	#endregion

#region 成语猜

	public void GuessWechatTimelineShare(string content)
	{
		// Always full screen, and the request comes from GetGenerateJsonOnlyImg instead of the
		// share config.
		Rect rect = CaptureScreen.MakeRectForAllScreen();		
		IsDrawSharePanel(false);
		
		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			{ 
				IsDrawSharePanel(true);
				JsonValue json = GetGenerateJsonOnlyImg(filePath, content);
				Debug.Log(JsonUtility.ToString(json));
				// ShareSuccess and ShareFalil are shared by all four Guess methods, so every
				// reported success shows a tip and adds one share to the task.
				QQSDK.GetInstance().WechatTimelineImg(JsonUtility.ToString(json), ShareSuccess, ShareFalil);
			});
		};
		dele.Invoke(null);
	}

	public void GuessWechatShareFriend(string content)
	{

		Rect rect = CaptureScreen.MakeRectForAllScreen();
		IsDrawSharePanel(false);
		
		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			{
				IsDrawSharePanel(true);
				JsonValue json = GetGenerateJsonOnlyImg(filePath, content);
				Debug.Log(JsonUtility.ToString(json));
				QQSDK.GetInstance().WechatFriendImg(JsonUtility.ToString(json), ShareSuccess, ShareFalil);
			});
		};
		dele.Invoke(null);
	}

	public void GuessQQShare(string content)
	{
		
		Rect rect = CaptureScreen.MakeRectForAllScreen();
		IsDrawSharePanel(false);
		
		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			{
				IsDrawSharePanel(true);

				JsonValue json = GetGenerateJsonOnlyImg(filePath, content);
				Debug.Log(JsonUtility.ToString(json));
				// Reuses the same QQShareContent and QzoneShare SDK calls as the config-based
				// methods, only with the image-only request.
				QQSDK.GetInstance().QQShareContent(JsonUtility.ToString(json), ShareSuccess, ShareFalil);
			});
		};
		dele.Invoke(null);
	}

	public void GuessQzoneShare(string content)
	{
		
		Rect rect = CaptureScreen.MakeRectForAllScreen();
		IsDrawSharePanel(false);
		
		SDKCallbackContr.SuccessDelegate dele = delegate(JsonValue jsonValue) {
			CaptureScreen.GetInstance().CaptureScreenshotToFile( rect, delegate(Texture2D textrue, string filePath)
			                                                    {
				IsDrawSharePanel(true);
				
				JsonValue json = GetGenerateJsonOnlyImg(filePath, content);
				Debug.Log(JsonUtility.ToString(json));
				QQSDK.GetInstance().QzoneShare(JsonUtility.ToString(json), ShareSuccess, ShareFalil);
			});
		};
		dele.Invoke(null);
	}

	void ShareSuccess(JsonValue json)
	{
		Debug.Log("分享成功！" + JsonUtility.ToString(json));
		WeakTipController.Create("分享成功！");
		// Runs once per reported success and adds exactly one to SharedCount.
		TaskManager.GetInstance().UpdateTaskAdd(TaskType.SharedCount, 1);
	}
	
	void ShareFalil(string error)
	{
		// Failure only logs; no tip is shown and the task count is unchanged.
		Debug.Log("分享失败！" + error);
	}
#endregion

}
