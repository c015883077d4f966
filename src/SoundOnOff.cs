/*
 * Each time the object is enabled, shows the off button and hides the on button when sound is on,
 * or the reverse.
 */
using UnityEngine;

public class SoundOnOff : MonoBehaviour 
{

	private GameObject    offButton;
	private GameObject	  onButton;


	// Use this for initialization
	void OnEnable () 
	{
		ButtonsSetup();
	}
	
	void ButtonsSetup() 
	{
		offButton		= transform.FindChild("btn_SoundOff").gameObject;
		onButton  		= transform.FindChild("btn_SoundOn").gameObject;


		if( GetPanels.g_bSoundOn )
		{
			offButton.SetActive(true);
			onButton.SetActive(false);
		}
		else
		{
			offButton.SetActive(false);
			onButton.SetActive(true);
		}
	}
}
