/*
 * Makes a panel blink by raising and lowering the alpha of its background and dotted-line child
 * sprites each unpaused frame, then hides the panel after a set number of fades. Start caches both
 * sprites and registers for the replay event, and OnDestroy unregisters. Each enable resets the
 * blink counter and plays a clip, muted when sound is off. A replay event hides the panel at once.
 */
using UnityEngine;

public class EnableDisable : MonoBehaviour , EventListener {
	
	private const float m_fTransparencyChangingRate = 2.0f;
	private UISprite m_ptrIDottedLine;
	private UISprite m_ptrIBg;
	private const float m_fMaxTransparency = 0.5f;
	private const float m_fMinTransparency = 0.0f;
	private bool m_bIncreaseTransparency;
	private float m_fOriginalBgAlpha;
	private float m_fOriginalLineAlpha;
	private const int MAX_PANEL_BLINKS = 10;
	/// <summary>
	/// Remaining fade-outs before the panel hides itself; StopShowing and OnEnable both reset it to
	/// the maximum.
	/// </summary>
	private int m_iObjectDisableCounter = EnableDisable.MAX_PANEL_BLINKS;
	
	
	
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL,this);
	}
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL,this);
	}
	// Use this for initialization
	void Start () {
		
		m_ptrIBg   		   	  = transform.FindChild("HideBG").GetComponent<UISprite>();
		m_ptrIDottedLine   	  = transform.FindChild("DottedLine").GetComponent<UISprite>();
		
		m_fOriginalBgAlpha    = m_ptrIBg.alpha;
		m_fOriginalLineAlpha  = m_ptrIDottedLine.alpha;
		RegisterEvents();
	}

	void OnDestroy()
	{
		UnRegisterEvents();
	}

    void OnEnable()
	{
     m_iObjectDisableCounter = EnableDisable.MAX_PANEL_BLINKS;
	 AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbegin2",1.0f,false); 
     source.mute = !GetPanels.g_bSoundOn;
	}
   
   void Update () 
   {
	    // Pausing freezes the blink; steps scaled by deltaTime keep the fade speed the same at any
	    // frame rate.
	    if(!Main.g_pauseGame)
		ChangeTransparency();
   }
	
	public void EventHandlerCallBack(EventId type, object data)
	{
	 switch(type)
	 {
	  case EventId.EVENT_REPLAY_LEVEL:
	  StopShowing();
	  m_iObjectDisableCounter = EnableDisable.MAX_PANEL_BLINKS;
		break;
		}
	}
	private void StopShowing()
	{
	  m_iObjectDisableCounter = EnableDisable.MAX_PANEL_BLINKS;
	  // Deactivating stops Update, but the replay listener stays registered until OnDestroy.
	  gameObject.SetActive(false);
	}
	
	/// <summary>
	/// This function is user to change Transparency of "Dotted Lines" and "Background".
	/// </summary>
	private void ChangeTransparency()
	{
		
		// Fading in raises both alphas until the background passes 0.5, then flips to fading out.
		// With a rate of 2 per second, that takes about a quarter second from zero.
		if(m_bIncreaseTransparency)
		{
			if(m_ptrIBg.alpha < 0.0f)
			{
				// With the counter at 10, the first ten times the fade-out drops below zero it
				// flips back to fading in, and the eleventh time it hides the panel.
				if(m_iObjectDisableCounter == 0 )
				     StopShowing();
				    else
						m_bIncreaseTransparency = false;
				 
				m_iObjectDisableCounter--;
			} 
			else
			{
				m_ptrIBg.alpha -= (m_fTransparencyChangingRate  * Time.deltaTime);
				m_ptrIDottedLine.alpha -= (m_fTransparencyChangingRate  * Time.deltaTime);
			}
		}
		else
		{
			m_ptrIBg.alpha += (m_fTransparencyChangingRate * Time.deltaTime);
			m_ptrIDottedLine.alpha += (m_fTransparencyChangingRate * Time.deltaTime);
			if(m_ptrIBg.alpha  > m_fMaxTransparency )
			{
				m_bIncreaseTransparency = true;
			}
		}
		
	}
}
