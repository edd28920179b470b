/*
 * Wraps a response callback so it is skipped when its target is a destroyed MonoBehaviour, while
 * static callbacks and other target types are still invoked.
 */
using MiniJson;
using System;
using UnityEngine;

public class NetCallbackFun 
{
	public delegate void NetDelegate(JsonValue json);
	private NetDelegate netDelegate_;
	public NetCallbackFun(NetDelegate netDelegate)
	{
		netDelegate_ = netDelegate;
	}

    /// <summary>
    /// 函数托管类
    /// </summary>
    public void Call(JsonValue json)
    {
        // Unity's null check treats a destroyed component as null, so the callback is dropped; a
        // target of another type fails the cast and is invoked from the catch.
        if (netDelegate_ != null)
        {
            if (netDelegate_.Target != null)
            {
                MonoBehaviour mono = null;
                try
                {
                    mono = (MonoBehaviour)netDelegate_.Target;
                }
                catch (Exception)
                {
                    netDelegate_(json);
                    return;
                }
                
                if (mono != null)
                {
                    netDelegate_(json);
                }
            }
            else 
            {
                netDelegate_(json);
            }
        }
    }
}
