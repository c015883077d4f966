/*
 * Routes events through one shared instance holding a listener list per event id; TriggerEvent
 * calls EventHandlerCallBack on each listener for that id with the optional data.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventHandler {
	
	private List<EventListener>[] eventListeners;
	
	private static EventHandler sharedInstance;
	
	private EventHandler ()
	{
		// One slot per EventId value; casting an id of 43 or more indexes outside this array.
		eventListeners = new List<EventListener>[43];
		
		for ( int i = 0 ; i < 43 ; i++ )
		{
			eventListeners[i] = new List<EventListener>();
		}
	}
	
	public static EventHandler SharedInstance()
	{
		if( sharedInstance == null )
		{
			sharedInstance = new EventHandler();
		}
		
		return sharedInstance;
	}
	
	public void AddListener ( EventId type, EventListener newDelegate )
	{
		foreach ( EventListener component in eventListeners[(int)type] )
		{
			if ( newDelegate == component )
			{
				return;
			}
		}
		
		eventListeners[(int)type].Add(newDelegate);
	}
	
	public void RemoveListener ( EventId type, EventListener newDelegate )
	{
		eventListeners[(int)type].Remove(newDelegate);
	}
	
	public void TriggerEvent ( EventId type, object data = null )
	{
		// Copies the listeners first so callbacks may add or remove listeners without altering the
		// list being iterated.
		List<EventListener> comp = new List<EventListener>();
		
		foreach( EventListener component in eventListeners[(int)type] )
		{
			comp.Add(component);
		}
		
		foreach( EventListener component in comp )
		{
			component.EventHandlerCallBack( type, data );
		}
		
		comp.Clear();
		comp = null;
	}
}
