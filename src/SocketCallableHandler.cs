/*
 * Turns the outcome of one HTTP request into a response for its SocketNetCommand, then closes the
 * wait layer once ExecutionManager has no task left.
 */
using UnityEngine;
using MiniJson;

public class SocketCallableHandler
{
	private SocketNetCommand command_;
	
	public SocketCallableHandler(SocketNetCommand command) {
		command_ = command;
	}
	
	public void SuccessCallback(string content) {
		JsonValue jsonData = JsonUtility.ToObject(content);
		// An unparseable or null body is reported as UNKNOW_ERROR with the server-maintenance
		// text.
		if (jsonData == null || jsonData.IsNull()) {
			Error(NetStatusCode.UNKNOW_ERROR, ErrorStatus.ON_SERVER_MAINTAIN);
		} else {
			Response(jsonData);
		}
		FinalCallback();
	}
	
	public void FailCallback(string desc) {
		Error(NetStatusCode.NET_ERROR, ErrorStatus.ON_TIMEOUT);
		FinalCallback();
    }
    public void FinalCallback() {
		if (!ExecutionManager.GetInstance().HasTask()) {
			SocketManager.GetInstance().CloseWaitLayer();
		}
    }
    private void Response(JsonValue jsonData) {
		command_.Response(jsonData);
    }
    /// <summary>
    /// Builds a response holding only respCode and respDesc, so the command's status handlers route
    /// it like a server reply; NET_ERROR reaches whichever handler SetIsBlock or IsSendAgain
    /// registered.
    /// </summary>
    private void Error(int code, string errorStr) {
		JsonValue json = new JsonValue();
		json.Add(NetStatus.ON_RESP_CODE, code);
		json.Add(NetStatus.ON_RESP_DESC, LanguageManager.GetInstance().GetText(errorStr));
		command_.Response(json);
        Debug.Log("[SocketCallableHandler] ErrorCallback:" + errorStr);
    }
}
