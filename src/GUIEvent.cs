/*
 * Keeps listeners for each event name, keyed by a caller-chosen ID, and calls them all with one
 * stored GameObject when that event is triggered. UIComponent owns an instance, sets its
 * GameObject, and triggers the name constants at points in its lifecycle. Callers add or remove
 * listeners by event name and ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIEvent
{
	public const string SUSPEND_TURN_ON = "suspend_turn_on";
	public const string SUSPEND_TURN_OFF = "suspend_turn_off";

	public const string POST_INIT = "PostInit";
	public const string POST_START = "PostStart";
	public const string NEXT_FRAME = "NextFrame";
	public const string ON_RESUME = "OnResume";
	public const string END = "End";
    public const string DESTROY_IMPL = "DestroyImpl";
	
	public const string ON_PRE_PAGE = "OnPrePage";
	public const string ON_NEXT_PAGE = "OnNextPage";

    public const string ACTIVE_TAB = "ActiveTab";
    public const string INACTIVE_TAB = "InActiveTab";
    public const string PRE_CHANGE_TAB = "preChangeTab";
	
	private GameObject go_;
	
	public delegate void FrameDelegate(GameObject go);
	private Dictionary<string,Dictionary<string,FrameDelegate> > eventCache_ = new Dictionary<string,Dictionary<string,FrameDelegate> >();
	public void SetGameObject( GameObject go )
	{
		go_ = go;
	}

	public void AddEventListener( string eventName,FrameDelegate func, string ID ) 
	{
		// An empty or null event name is ignored rather than stored.
		if( string.IsNullOrEmpty(eventName) )
			return ;
		
		if( !eventCache_.ContainsKey(eventName) )
		{
			eventCache_.Add( eventName, new Dictionary<string,FrameDelegate>() );
		}
		
		// A repeated ID for the same event is ignored, so the first delegate registered stays in
		// place. A null ID makes the Dictionary lookup throw.
		if( eventCache_[eventName].ContainsKey(ID) )
			return ;

		eventCache_[eventName].Add( ID , func );
	}
	
	public void RemoveEventListener( string eventName, string ID )
	{
		if( string.IsNullOrEmpty(eventName) )
			return ;
		
		if( eventCache_.ContainsKey(eventName) && eventCache_[eventName].ContainsKey(ID))
		{
			eventCache_[eventName].Remove(ID);
		}
	}
	
	public void RemoveAllListener(  )
	{
		eventCache_.Clear();
	}

	
	public void TrigerEvent( string eventName )
	{
        if (eventCache_.ContainsKey(eventName))
        {
            Dictionary<string, FrameDelegate> eventList = eventCache_[eventName];
            if (eventList != null)
            {
                // The delegates are copied out first, so a listener can add or remove listeners
                // for this event during dispatch without breaking the loop. Call order follows
                // Dictionary enumeration, not a promised registration order.
                FrameDelegate[] delegateList = new FrameDelegate[eventList.Values.Count];
                eventList.Values.CopyTo(delegateList, 0);

                foreach (FrameDelegate frameDelegate in delegateList)
                {
                    frameDelegate(go_);
                }
            }
        }
	}
	
	
}
