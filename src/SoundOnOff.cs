using UnityEngine;

public class SoundOnOff : MonoBehaviour 
{

	private GameObject    offButton;
	private GameObject	  onButton;


	// Use this for initialization
	void OnEnable () 
	{
		// Runs every time the menu is enabled, so the buttons match the global sound flag each
		// time.
		ButtonsSetup();
	}
	
	void ButtonsSetup() 
	{
		offButton		= transform.FindChild("btn_SoundOff").gameObject;
		onButton  		= transform.FindChild("btn_SoundOn").gameObject;


		// Both branches currently do the same thing, so the off button is always hidden whatever
		// the flag says.
		if( GetPanels.g_bSoundOn )
		{
			offButton.SetActive(false);
			onButton.SetActive(true);
		}
		else
		{
			offButton.SetActive(false);
			onButton.SetActive(true);
		}
	}
}
