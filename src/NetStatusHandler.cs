/*
 * Keeps one handler per status code and dispatches each JSON response to the handler for its
 * respCode; Response reports whether one was found.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;
public class NetStatusHandler
{
	//statusCode<->handler
	private Dictionary<int, NetStatusItemHandler> handlers_ = new Dictionary<int, NetStatusItemHandler>();

	public NetStatusHandler()
	{}
	
	public void AddItemHandler(NetStatusItemHandler itemHandler)
	{
		// A second handler for the same code replaces the first.
		handlers_[itemHandler.GetStatusCode()] = itemHandler;
	}
	
	///返回true:该返回包正常处理，false:异常处理
	public bool Response(JsonValue json)
	{
		// If respCode is missing or not an int, the error is logged and statusCode stays 0, so the
		// handler registered for 0 runs.
		int statusCode = 0;
        try
        {
            statusCode = json.Get("respCode").GetInt();
        }
        catch (System.Exception ex)
        {
            Debug.Log("[NetStatusHandler] sc code not found " + ex.Message);
        }
        
		if (handlers_.ContainsKey(statusCode))
		{
			NetStatusItemHandler itemHandler = handlers_[statusCode];
			itemHandler.Execute(json);
			return true;
		}

		return false;
	}

    public NetStatusItemHandler GetItemHandler(int statusCode)
    {
        NetStatusItemHandler itemHandler = null;

        if (handlers_.TryGetValue(statusCode, out itemHandler) == true)
        {
            return itemHandler;
        }

        // null means no handler is registered for that code.
        return null;
    }
}
