/*
 * Sends SocketNetCommand requests as HTTP POSTs from coroutines on a singleton MonoBehaviour.
 * Before the first send, it asks the load server for the game server's address. Requests started
 * in the meantime wait each frame until that lookup either succeeds and replaces the address, or
 * fails and leaves the current address in use. Every request carries a Base64 token built from the
 * time, a random string and an access token encrypted with the server's key. The class also keeps
 * the wait layer, a per-command sign table and the last recorded server day.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using MiniJson;
using System;
using System.Text;
using System.Security.Cryptography;

public class SocketManager : MonoBehaviour
{
	private static SocketManager instance_ = null;
	
	/// <summary>
	/// Updated becomes true only after a successful address lookup, and UseCurrent becomes true
	/// after a failed one. Either flag releases the requests held by _DelaySendRequest.
	/// </summary>
	private bool gameServerUpdated_ = false;
	private bool gameServerUseCurrent_ = false;
	private string loadServerAddr_ = string.Empty;
	private string gameServerAddr_ = string.Empty;
				
    /// <summary>
    /// The key is read from ServerToken and converted to ASCII bytes on every access.
    /// </summary>
    private byte[] loadServerKey_ {
		get {
			return Encoding.ASCII.GetBytes(ServerToken.GetInstance().LOAD_SERVER_KEY);	
		}
	}
    private byte[] gameServerKey_ {
		get {
			return Encoding.ASCII.GetBytes(ServerToken.GetInstance().GAME_SERVER_KEY);	
		}
	}
    private byte[] iv_ = new byte[] {0X1, 0x2, 0x3, 0x04, 0x05, 0x06, 0x07, 0x08};

    /// <summary>
    /// 全局状态码处理句柄
    /// </summary>
    private NetStatusHandler globalHandler_ = new NetStatusHandler();

    /// <summary>
    /// 协议的签名(key为命令号 value为签名)
    /// </summary>
    private Dictionary<short, string> signBucket_ = new Dictionary<short, string>();

    /// <summary>
    /// 系统的SC序列
    /// </summary>
    private int sc_         = 0;
    private bool isFakeSc_  = false;

    /// <summary>
    /// 操作成功的服务器天
    /// </summary>
    private int day_ = -1;

    private LoadingMaskLayerCtrler waitLayer_;
	
	public static SocketManager GetInstance() {
		return instance_;
	}
	
	void Awake(){
		instance_ = this;
		SetLoadServerAddress("http://203.0.113.10:8082/union_balance/rest");
		SetGameServerAddress("http://203.0.113.20:8082/rest");
	}

	public void SetLoadServerAddress(string address,string key = null) {
		loadServerAddr_ = address;
	}
	public void SetGameServerAddress(string address,string key = null) {
		gameServerAddr_ = address;
	}
	
    /// <summary>
    /// Skips FilterCommand, so resending a command through this method does not add userId or appId
    /// again.
    /// </summary>
    public void SendWithoutFilter(SocketNetCommand command) {
		UpdateGameServer();
		SendCommand(command);
    }
	
	void UpdateGameServer() {
        // Returns early only after a successful lookup. After a failed one the flag stays false,
        // so each later send starts another lookup.
        if (gameServerUpdated_) {
			return;
		}
		StartCoroutine(_GetServerAddress());
	}
	
	void SendCommand(SocketNetCommand command) {
        if (!gameServerUpdated_ && !gameServerUseCurrent_) {
			StartCoroutine(_DelaySendRequest(command));
		} else {
			StartCoroutine(_SendRequest(command));
		}
	}
	
	IEnumerator _GetServerAddress() {
		string token = _genToken(loadServerKey_);
		string url = loadServerAddr_+"/apps/details/"+3+"?token="+RFC3986Encoder.UrlEncode(token);
		WWW www = new WWW(url); 
		yield return www;
		if (www.error != null) {
			FailCallback(www.error);
            yield break;
		}
		try {
			string content = Encoding.UTF8.GetString(www.bytes);
            SuccessCallback(content);
        } catch (Exception e) {
            FailCallback(e.ToString());
        }

	}

    IEnumerator _DelaySendRequest(SocketNetCommand command) {
        int i = 1;
        // Yields once per frame until a lookup finishes, then calls SendCommand, which now takes
        // the direct branch.
        while (!gameServerUpdated_ && !gameServerUseCurrent_) {yield return i++;}
		SendCommand(command);
	}
	
	IEnumerator _SendRequest(SocketNetCommand command) {
		string token = _genToken(gameServerKey_);
		string url = gameServerAddr_+command.GetRequestUrl();
		// Balance commands go to the load server and are signed with the load key; all other
		// commands use the game server and its key.
		if (command.IsUseBalance) {
			token = _genToken(loadServerKey_);
			url = loadServerAddr_+command.GetRequestUrl();
		}
		// The body starts with the URL-encoded token and is followed directly by the command's
		// content.
		string fields = "&token="+RFC3986Encoder.UrlEncode(token)+command.GetContent();
		byte[] postData = Encoding.UTF8.GetBytes(fields);
		SocketCallableHandler handler = new SocketCallableHandler(command);

        Debug.Log("[SocketManager]RequestUrl:" + command.GetRequestUrl() + " Fields:" + command.GetContent());

		WWW www = new WWW(url,postData);
		yield return www;
		// A transport error becomes a NET_ERROR response through the handler. Otherwise the body
		// is decoded as UTF-8 and parsed by the handler.
		if (www.error != null) {
			Debug.Log("[SocketManager]RequestUrl:" + command.GetRequestUrl() + " WWW Error:" + www.error);
            handler.FailCallback(www.error);
            yield break;
		}
        string content = Encoding.UTF8.GetString(www.bytes);
        handler.SuccessCallback(content);
	}
	
    /// <summary>
    /// Succeeds only when respCode is SUCCESS, appId is 3 and restAddr is non-empty; the address is
    /// then replaced and the method returns before FinalCallback. Any other reply falls through to
    /// FinalCallback, so the current address is used.
    /// </summary>
    public void SuccessCallback(string content) {
		JsonValue json = JsonUtility.ToObject(content);
		int respCode = JsonUtility.GetInt(json, NetStatus.ON_RESP_CODE,-1);
		string respDesc = JsonUtility.GetString(json, NetStatus.ON_RESP_DESC,string.Empty);
		if (respCode == NetStatusCode.SUCCESS) {
			int appId = JsonUtility.GetInt(json, "appId");
			string appName = JsonUtility.GetString(json, "appName");
            string restAddr = JsonUtility.GetString(json, "restAddr");
            if (appId == 3 && !string.IsNullOrEmpty(restAddr)) {
                gameServerAddr_ = restAddr;
                gameServerUpdated_ = true;
                Debug.Log("[SocketManager] 获取服务器地址成功, 游戏名称: " + appName + ", 地址: " + gameServerAddr_ + "].");
                return;
            }
            Debug.Log("[SocketManager] 获取服务器地址失败: 游戏ID不匹配或者地址为空.");
		}
        Debug.Log("[SocketManager] 获取服务器地址失败: " + respDesc);
        FinalCallback();

    }

    public void FailCallback(string desc) {
        Debug.Log("[SocketManager] 获取服务器地址失败: " + desc);
        FinalCallback();
    }

    public void FinalCallback()
    {
		// Does nothing once a lookup has succeeded, so a failure from another lookup still in
		// flight cannot override a received address.
		if (!gameServerUpdated_) {
            gameServerUseCurrent_ = true;
            Debug.Log("[SocketManager] 使用当前服务器地址 [" + gameServerAddr_ + "].");
		}
    }

    private string _genToken(byte[] key) {
		string time = _timeNow();
		string num = _rndNum(5);
		string accessToken = _accessToken(time, num, key);
        string version = 1.ToString();
		// The token has the shape time=...&num=...&accessToken=...&version=1 before Base64
		// encoding.
		string token = "time="+time+"&num="+num+"&accessToken="+accessToken+"&version="+version;
		return HTUtility.EncodeBase64(token);
	}
	
	string _timeNow() {
        return HTUtility.DateTimeToJavaTimestamp(DateTime.Now).ToString();
	}
	
	string _rndNum(int len) {
		if (len > "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890".Length) {
			len = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890".Length;
		}
        string str = string.Empty;
        RNGCryptoServiceProvider r = new RNGCryptoServiceProvider();
        byte[] b = new byte[1];
		for(int i = 0; i < len; ++ i) {
            // Uses rejection sampling. With len 5, 256 % 5 is 1, so only byte 255 is redrawn and
            // the bytes 0 to 254 spread evenly over the remainders 0 to 4, 51 bytes each.
            do {
                r.GetBytes(b);
            } while (b[0] >= 256 - 256 % len);
            str += "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890"[b[0] % len];
		}
        return str;
    }	
	
    private string _accessToken(string time, string num, byte[] key) {
		// The access token encrypts the time and the random string joined by an underscore, using
		// the given key and the shared iv_.
		string tempTxt = time+"_"+num;
        return HTUtility.Encrypt(tempTxt, key, iv_);
	}

    /// <summary>
    /// 发送协议
    /// </summary>
    public void Send(SocketNetCommand command) {
        FilterCommand(command);
        SendWithoutFilter(command);
    }

    /// <summary>
    /// 命令过滤器
    /// 写上过滤的条件
    /// </summary>
    /// <param name="command">The command.</param>
    public void FilterCommand(SocketNetCommand command) {
        //对需要添加userId的请求进行统一添加
        if (command.IsAddUserID()) {
			// userId is added unless UnAddUserID was called. appId 3 is added only to balance
			// commands, which matches the id checked in SuccessCallback.
			command.Add("userId",PlayerInfo.GetInstance().UserId);
        }
		if (command.IsUseBalance) {
			command.Add("appId",3);
		}
    }
	
	public bool GlobalHandle(JsonValue jsonData) {
		return globalHandler_.Response(jsonData);
    }
	
    public void Init() {
        ExecutionManager.GetInstance().Init();
        //注册全局状态码处理器
        InitGlobalStatusHandler();
    }

    /// <summary>
    /// Going to the background drops all signs and queued tasks and closes the wait layer.
    /// Returning re-inits ExecutionManager but does not restore the signs.
    /// </summary>
    public void Clear() {
        signBucket_.Clear();
        ExecutionManager.GetInstance().Clear();
        CloseWaitLayer();
    }

    public void OnEnterBackground() {
        Clear();
    }
    public void OnRecoveryFromBackground() {
        ExecutionManager.GetInstance().Init();
    }

    public int GetFakeSc() {
        return sc_;
    }

    public bool IsUseFakeSc() {
        return isFakeSc_;
    }

    public string GetSign(short command) {
        string sign;
        signBucket_.TryGetValue(command, out sign);
        // A command with no stored sign yields an empty string, never null. AddSign overwrites any
        // earlier sign for the same command.
        if (sign == null) {
            sign = string.Empty;
        }
        return sign;
    }

    public void AddSign(short command, string sign) {
        signBucket_[command] = sign;
    }

    public bool IsWaitLayerOpen() {
        return waitLayer_ != null;
    }

    public void OpenWaitLayer() {
        // Opening twice keeps a single layer. Closing clears the field, so the next open creates a
        // new layer.
        if (waitLayer_ != null) {
            return;
        }
        waitLayer_ = LoadingMaskLayerCtrler.Create();
    }

    public void CloseWaitLayer() {
        if (waitLayer_ == null) {
            return;
        }
        waitLayer_.Close();
        waitLayer_ = null;
    }

    public void SetDay(int day) {
        day_ = day;
    }

    /// <summary>
    /// -1 means no day has been recorded yet, so this returns false until SetDay is called.
    /// Example: day_ 5 with day 6 gives true, and day_ 5 with day 5 gives false.
    /// </summary>
    public bool IsRequireSyncDayData(int day) {
        if (day_ != -1 && day_ != day) {
            return true;
        }
        return false;
    }

    public void SyncDayData(int day) {
		if(IsRequireSyncDayData(day) &&  string.IsNullOrEmpty(PlayerInfo.GetInstance().GpId)) {
			return;
        }
    }

    #region private methods

    /// <summary>
    /// 初始化全局状态码处理器
    /// </summary>
    private void InitGlobalStatusHandler() {
    }

    /// <summary>
    /// 获取本地化文本
    /// </summary>
    /// <param name="text">Text.</param>
    private string GetLocalText(string text) {
		return LanguageManager.GetInstance().GetText(text);
    }

    /// <summary>
    /// 断线
    /// </summary>
    /// <param name="json">Json.</param>
    private void ServerBreak(JsonValue json) {
    }

    /// <summary>
    /// 登出
    /// </summary>
    /// <param name="json">Json.</param>
    private void Logout(JsonValue json) {
    }

    /// <summary>
    /// Works like Clear, except that the sign table is kept.
    /// </summary>
    private void ClearAllTasks() {
        ExecutionManager.GetInstance().Clear();
        CloseWaitLayer();
    }

    #endregion
}
