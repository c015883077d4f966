/*
 * Controls the in-game UI panels, keeping the current one in enabledPanel and switching between
 * the game HUD, pause, game-over and result panels. It also toggles sound. Pausing and resuming
 * turn the main camera off or on, set Time.timeScale to 0 or 1, and broadcast
 * EVENT_APPLICATION_PAUSE with an isboolPause flag through the shared EventHandler. Replay, quit,
 * home and mile-select also raise their own events there. The sound state lives in the static
 * g_bSoundOn and in the SoundOn preference, which LoadingSceneObject also reads.
 */
using UnityEngine;
using System.Collections;

public class GetPanels : MonoBehaviour, EventListener
{
	public Camera mainCamera;
	
	public UIPanel enabledPanel;
	public UIPanel GameResult;
	public UILabel m_iScoredisplay;
	
	public UIPanel m_UIpanelpause;
	public UIPanel m_UIpaneGameOver;
	public UIPanel m_UIpanelmiledisplay; 
	public UILabel m_labelmileCount;
	public UIPanel m_UIpanelGameOverEndless;
	public UIPanel m_ptrGameUIPanel;
	public static int g_imilecount = 0;
	
	public GameObject m_UIpanelInstructionsSlide;
	public GameObject m_UIpanelInstructionsJump;
	public GameObject m_UIpanelInstructionsDoubleJump;
	
	public UILabel m_UIlabelBestscore;
	public UILabel m_UIlabelBestscoreCount;
	
	public UIPanel m_UIpanelGameresult;
	
	// Mile Count Panel
	public GameObject g_ptrIMileCount = null;
	
	// Mile Score Panel
	public GameObject g_ptrIMileScore = null;
	public GameObject g_ptrIMileStars = null;
	public GameObject g_ptrIBestScore = null;
	
	// Game Over Panel
	public GameObject g_ptrIGameOverMile = null;
 	public GameObject g_ptrIGameOverScore = null;
 	public GameObject g_ptrIGameOverBest = null;
	public GameObject g_ptrIEndlessGameOverScore = null;
 	public GameObject g_ptrIEndlessGameOverBest = null;
	
	public GameObject g_ptrIGameOverBg = null;
	
	public GameObject g_ptrIWinBg = null;
	
    /// <summary>
    /// Registers with the shared EventHandler as soon as the object is constructed, before Awake or
    /// Start run.
    /// </summary>
    public GetPanels()
	{
		Init();
	}
	
	/// <summary>
	/// Static, so it holds for every scene and is set from the stored preference when the loading
	/// scene starts the music.
	/// </summary>
	public static bool g_bSoundOn = true;

	void Start()
	{
	}
	
	void Update()
	{
		// Back or Home toggles between pause and resume, once per press. It does nothing on
		// game-over and result panels.
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home))//Hardware OS button : Back
		{
			if(enabledPanel != m_UIpanelpause &&
				enabledPanel != m_UIpaneGameOver &&
				enabledPanel != m_UIpanelGameOverEndless && enabledPanel != GameResult)
				OnClickPause();
            else if(enabledPanel == m_UIpanelpause)
				OnClickResume ();				
		}
		
	}
	
	void Init()
	{
		RegisterEvents();
	}

	public void RegisterEvents() 
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME, this);	
	}
	
	public void UnRegisterEvents() 
	{	
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME, this);
	}
	
	public void OnClickPause()
	{
		// Pause is refused once a game-over or result panel is showing, so the game can't be
		// frozen over those screens.
		if(enabledPanel != m_UIpaneGameOver &&
			enabledPanel != m_UIpanelGameOverEndless &&
			enabledPanel != m_UIpanelGameresult)
		{
			enabledPanel = m_UIpanelpause;
			mainCamera.enabled = false;
			ShowPanel(m_UIpanelpause, true);
			ShowPanel(m_ptrGameUIPanel, false);
			
			// The pause panel shows the button for the opposite action: with sound on,
			// btn_SoundOff is visible, and tapping it calls OnClickSoundOff.
			Transform anchor = m_UIpanelpause.transform.FindChild("Anchor - Center");
			if(g_bSoundOn)
			{
				anchor.FindChild("btn_Sound").FindChild("btn_SoundOn").gameObject.SetActive(false);
				anchor.FindChild("btn_Sound").FindChild("btn_SoundOff").gameObject.SetActive(true);
			}
			else
			{
				anchor.FindChild("btn_Sound").FindChild("btn_SoundOff").gameObject.SetActive(false);
				anchor.FindChild("btn_Sound").FindChild("btn_SoundOn").gameObject.SetActive(true);
			}
		
			Hashtable param = new Hashtable();
			param.Add("isboolPause", true);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_APPLICATION_PAUSE, param);
			
			// With timeScale at 0, Time.deltaTime becomes 0, so frame-based motion such as
			// FreeFall's stops until a resume sets it back to 1.
			Time.timeScale = 0.0f;
		}
	}
	
	public void OnClickResume()
	{
		mainCamera.enabled = true;
		enabledPanel = m_ptrGameUIPanel;
		ShowPanel(m_ptrGameUIPanel, true);	
		ShowPanel(m_UIpanelpause, false);
		Hashtable param = new Hashtable();
		param.Add("isboolPause", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_APPLICATION_PAUSE, param);
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Only showing a panel changes enabledPanel; hiding one leaves enabledPanel pointing at it.
	/// Callers set enabledPanel themselves after a hide.
	/// </summary>
	public void ShowPanel(UIPanel panel, bool show)
	{
		panel.gameObject.SetActive(show);
		if(show)
			enabledPanel = panel;
	}
	
	void OnBackButtonPress()
	{
	}
	
	public void OnClickPlayAgain()
	{
		// Code for Restart
		GetPanels getpanel = FindObjectOfType<GetPanels>();
		// Makes the pause button clickable again on the HUD.
		getpanel.m_ptrGameUIPanel.transform.Find("Anchor - TopRight/Panel/btn_Pause").GetComponent<BoxCollider>().enabled = true;
		mainCamera.enabled = true;
		enabledPanel= m_ptrGameUIPanel;
		ShowPanel(m_UIpaneGameOver, false);
		ShowPanel(m_UIpanelGameOverEndless, false);
		ShowPanel(m_UIpanelpause, false);
		ShowPanel(m_UIpanelGameresult, false);
		// The HUD is shown last, after the hides, so enabledPanel ends on it.
		ShowPanel(m_ptrGameUIPanel, true);

		Hashtable param = new Hashtable();
		param.Add("isboolPause", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_APPLICATION_PAUSE, param);
		Time.timeScale = 1.0f;
		// Raised after time is running again, carrying the level from Main.g_iCurrentLevel so the
		// same level restarts.
		param = new Hashtable();
		param.Add("GameMode", "Levels");
		param.Add("LevelSelected", Main.g_iCurrentLevel);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REPLAY_LEVEL, param);
	}

	public void OnClickSoundOff()
	{
		Transform anchor = m_UIpanelpause.transform.FindChild("Anchor - Center");
		anchor.FindChild("btn_Sound").FindChild("btn_SoundOff").gameObject.SetActive(false);
		anchor.FindChild("btn_Sound").FindChild("btn_SoundOn").gameObject.SetActive(true);
		g_bSoundOn = false;
		// Stored 1 means sound off and 0 means on; LoadingSceneObject reads the value with the
		// same meaning.
		PlayerPrefs.SetInt("SoundOn", 1);
		PlayerPrefs.Save();
		// Affects only the AudioSources found at this moment. Sources created later take their
		// mute state from g_bSoundOn where their code reads it.
		AudioSource[] audio = FindObjectsOfType<AudioSource>();
		for(int i=0; i<audio.Length; i++)
		{
			audio[i].mute = true;
		}
	}
	
	public void OnClickSoundOn()
	{
		Transform anchor = m_UIpanelpause.transform.FindChild("Anchor - Center");
		anchor.FindChild("btn_Sound").FindChild("btn_SoundOn").gameObject.SetActive(false);
		anchor.FindChild("btn_Sound").FindChild("btn_SoundOff").gameObject.SetActive(true);
		g_bSoundOn = true;
		PlayerPrefs.SetInt("SoundOn", 0);
		PlayerPrefs.Save();
		AudioSource[] audio = FindObjectsOfType<AudioSource>();
		for(int i=0; i<audio.Length; i++)
		{
			audio[i].mute = false;
		}
	}
	
	/// <summary>
	/// Unpauses fully before going home, so the home menu doesn't start with timeScale at 0.
	/// </summary>
	public void OnClickQuit()
	{
		enabledPanel = m_ptrGameUIPanel;
		mainCamera.enabled = true;
		ShowPanel(m_UIpanelpause, false);
		Hashtable param = new Hashtable();
		param.Add("isboolPause", false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_APPLICATION_PAUSE, param);
		Time.timeScale = 1.0f;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOME_MENU, null);		
	}

	/// <summary>
	/// Unlike quit, this leaves Time.timeScale and the pause event untouched and hides only the
	/// game-over panel.
	/// </summary>
	public void OnClickHome()
	{
		enabledPanel = m_ptrGameUIPanel;
		mainCamera.enabled = true;
		ShowPanel(m_UIpaneGameOver, false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOME_MENU, null);	
	}
	
	public void OnClickMileSelect()
	{
		enabledPanel = m_ptrGameUIPanel;
		mainCamera.enabled = true;
		ShowPanel(m_UIpaneGameOver, false);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MILE_SELECT, null);	
	}
  
    /// <summary>
    /// EVENT_START_GAME is the only registered event, and it currently does nothing.
    /// </summary>
    public void EventHandlerCallBack(EventId type, object data)
	{	
		switch(type) 
		{
			case EventId.EVENT_START_GAME:
			{
				break;
			}
			default:
			break;
		}
	}
	
	/// <summary>
	/// This is an ordinary method, not a Unity message, so the listener stays registered unless
	/// something calls it.
	/// </summary>
	public void Destroy()
	{
		UnRegisterEvents();
	}
}
