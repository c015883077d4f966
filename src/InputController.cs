using UnityEngine;
using System.Collections;

/// <summary>
/// Turns the touch going down into EVENT_TOUCH_START and its lifting into EVENT_TOUCH_END, each with
/// the screen point under "touchPoint". Main updates it every frame.
/// </summary>
public class InputController
{
	public void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			SendTouch(EventId.EVENT_TOUCH_START);
		}
		if (Input.GetMouseButtonUp(0))
		{
			SendTouch(EventId.EVENT_TOUCH_END);
		}
	}

	void SendTouch(EventId type)
	{
		Hashtable data = new Hashtable();
		data.Add("touchPoint", new Vector2(Input.mousePosition.x, Input.mousePosition.y));
		EventHandler.SharedInstance().TriggerEvent(type, data);
	}

	public void Destroy()
	{
	}
}
