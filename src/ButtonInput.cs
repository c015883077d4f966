/*
 * Turns a click into one of three game events, sent through the shared event handler with no
 * payload; the public button field chooses which event.
 */
using UnityEngine;

public class ButtonInput : MonoBehaviour {

	public enum EButton{NextLevel, Home, Replay}
	public EButton button;
	
	/// <summary>
	/// This function is called whenever button is clicked
	/// </summary>
	void OnClick()
	{
		switch(button)
		{
		case EButton.Home:
			
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOME_MENU, null);
			break;
			
		case EButton.NextLevel:
			
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEXT_LEVEL, null);
			break;
			
		case EButton.Replay:
			
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REPLAY_LEVEL ,null);
			break;
		}
		
		
	}
}
