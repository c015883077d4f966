/*
 * Drives the menu and result screens from button presses: each button carries its own copy of this
 * component, whose btnType picks one case in OnButtonClick, and most cases swap panels through
 * PanelShow and run a camera fade. The chosen mode and level live in static fields, so a choice
 * made on one button's component reaches the Play button's component, which packs them into a
 * Hashtable for the start-transition event. The terms and privacy links open one web view at a
 * time, guarded by a static flag that the close and failure handlers reset. Escape closes the
 * start-up panel and restores the buttons that opening it disabled.
 */
using UnityEngine;
using System.Collections;

public class UIControllerMenu : MonoBehaviour
{
		//Tracking of panels
		private UIPanel enabledPanel;
	
		//Menu panels
		public UIPanel panelCredits;
		public UIPanel panelInstructions;
		public UIPanel panelSettings;
		public UIPanel panelMenu;
		
		//Middle panels
		public UIPanel panelMainMenu;
		public UIPanel panelStartUp;
		public UIPanel panelLevelselect;
		public UIPanel panelStartupInstructions;
		/// <summary>
		/// Its children are looked up by the names tex_Level1 to tex_Level20 in the btnChallengeGo
		/// case.
		/// </summary>
		public GameObject panelLevelsUnlock;
		/// <summary>
		/// These five buttons lose their colliders while the start-up panel is open, and get them
		/// back on Escape or on the level-select back button.
		/// </summary>
		public UIButton btnMenu;
		public UIButton btnMoreCN;
		public UIButton btnStart;
		public UIButton btnPrivacyLink;
		public UIButton btnTermsLink;
		
		//LevelSelected
		public int m_iLevelNumber;
		//Mode
		 static string g_sGameMode;
		/// <summary>
		/// Static, so a value set by a level-select button's component is read later by the
		/// separate Play button's component; btnEndlessGo resets it to 0.
		/// </summary>
		static int g_iGlobalLevelSelect = 0;
		public GameObject m_ptrMainMenuScroll;
	void Start()
	{
		
	}
	
	void Update()
	{
		// enabledPanel is an instance field set only in the btnStart case, so only the component
		// on the Start button reacts to Escape here.
		if (Input.GetKeyDown(KeyCode.Escape) && null != enabledPanel)
		{
			if(null !=enabledPanel && enabledPanel == panelStartUp)
			{
			PanelShow(enabledPanel, false);
			btnMenu.gameObject.collider.enabled =true;
			btnStart.gameObject.collider.enabled =true;
			btnMoreCN.gameObject.collider.enabled =true;
			btnPrivacyLink.gameObject.collider.enabled =true;
			btnTermsLink.gameObject.collider.enabled =true;
			m_ptrMainMenuScroll.SetActive(true);
			}
		}
			
		}

		///Start Privacy,Terms Link webview 
		static bool m_bWebViewOpen = false; // only open one WebView
		/// <summary>
		/// This reference is held per component, while the static flag above stops a second page
		/// from opening on any component until a close path resets it.
		/// </summary>
		private UniWebView webview;
		private void OpenURLtermsinWebview(string url) {
				
				if (webview == null&&!m_bWebViewOpen) {
					m_bWebViewOpen = true;
						GameObject webGo = GameObject.FindGameObjectWithTag ("WebView");
						
						if (webGo != null) {
							
								webview = webGo.GetComponent<UniWebView>();
								// A view already on the tagged object is reused, and one is added
								// only if it is absent.
								if (webview == null) {
										
										webGo.AddComponent<UniWebView>();
										
										webview = webGo.GetComponent<UniWebView>();
								
								}
				
								webview.backButtonEnable = true;
								webview.insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
								// These handlers are added on each open, and CloseWebView removes
								// them again.
								webview.OnReceivedMessage += OnReceivedMessage;
								webview.OnLoadComplete += OnLoadComplete;     
								webview.OnWebViewShouldClose += OnWebViewShouldClose;                           
				
								webview.url = url;
								webview.bouncesEnable = true;
				
								webview.Load();
						}
        }
    }

    private void OnReceivedMessage(UniWebView _webView, UniWebViewMessage message) {
			
				if (string.Equals(message.path, "close")) {
						
						_webView.Hide();
						CloseWebView(_webView);
				}
    }

    /// <summary>
    /// Drops the view, its handlers and the open flag, so the links can open a page again.
    /// </summary>
    private void CloseWebView(UniWebView _webView) {
				// Unity defers the actual destruction to the end of the frame, so removing the
				// handlers afterwards still works on the live component.
				Destroy(_webView);

				_webView.OnReceivedMessage -= OnReceivedMessage;
				_webView.OnLoadComplete -= OnLoadComplete;
				_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
				
				webview = null;
				m_bWebViewOpen = false;
    }                           
    private bool OnWebViewShouldClose(UniWebView _webView) {
				// The static flag is cleared for any view, but the close is accepted and the
				// reference dropped only for the view this component holds; the handlers stay
				// attached.
				m_bWebViewOpen =false;
			
				if (_webView == webview) {
						webview = null;                             
						return true;
				}
		
				return false;
		}
    
    /// <summary>
    /// The view is shown only after a successful load, so nothing appears while the page is
    /// loading. A failed load closes the view, so the links can open a page again.
    /// </summary>
    private void OnLoadComplete(UniWebView webView, bool success, string errorMessage) {
			
				if (success) {
						webView.Show();
						
				} else {
						CloseWebView(webView);
				}
		}
		
		///End Privacy,Terms Link webview 

     
		#region OnButtonClick()

		public ButtonType btnType;
		/// <summary>
		/// Unity stores the member chosen in the Inspector as its number, so inserting or
		/// reordering members changes which case existing buttons run.
		/// </summary>
		public enum ButtonType
		{
			btnSettings,
			btnInstructions,
			btnCredits,	
			btnClose,
			btnMenu,
			btnMenuClose,
			
			btnStart,
			btnChallengeGo,
			btnEndlessGo,	
			btnLevelselectback,	
			btnStartupInstructionsPlay,	
			btnLevelSelect,
			btnHome,
			btnNextLevel,
			btnReplayLevel,
			btnMoreTallaVex,
			bntRatethisGame,
			btnSoundOff,
			btnSoundOn,
			linkTermsofUse,
			linkprivacypolicy
			
		}
		
		/// <summary>
		/// Each case swaps panels with PanelShow, and most end with the same CameraFade call;
		/// values not listed in the switch do nothing.
		/// </summary>
		public void OnButtonClick()
		{
		
		switch (btnType)
		{
					
			case ButtonType.btnSettings:
				PanelShow(panelSettings, true);
				PanelShow(panelMenu, false);
				// The settings panel shows whichever sound button would change the current state:
				// the Sound Off button while sound is on, and the Sound On button otherwise.
				Transform anchor = panelSettings.transform.FindChild("Anchor - Center");
			if(GetPanels.g_bSoundOn)
				{
					anchor.FindChild("btn_SoundOff").gameObject.SetActive(true);
					anchor.FindChild("btn_SoundOn").gameObject.SetActive(false);
				}
			else
				{
					anchor.FindChild("btn_SoundOn").gameObject.SetActive(true);
					anchor.FindChild("btn_SoundOff").gameObject.SetActive(false);
				}
				
					CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
				
			case ButtonType.btnInstructions:
				PanelShow(panelInstructions, true);
				PanelShow(panelMenu, false);
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
			
			case ButtonType.btnCredits:
				PanelShow(panelCredits, true);
				PanelShow(panelMenu, false);
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
		
			case ButtonType.btnClose:
				PanelShow(panelMenu, true);
				PanelShow(panelSettings, false);
				PanelShow(panelInstructions, false);
				PanelShow(panelCredits, false);
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
				
			case ButtonType.btnMenu:
				PanelShow(panelMenu, true);
				PanelShow(panelMainMenu, false);
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
				
			case ButtonType.btnMenuClose:
				PanelShow(panelMenu, false);
				PanelShow(panelMainMenu, true);
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
				
			case ButtonType.btnStart:
				UIController.m_ptrIPlayhavenRequester.placement = "game_play";
				UIController.m_ptrIPlayhavenRequester.Request ();
				// This is recorded so that Escape in Update can close this panel again.
				enabledPanel = panelStartUp;
				PanelShow(panelStartUp, true);
				btnMenu.gameObject.collider.enabled =false;
				btnStart.gameObject.collider.enabled =false;
				btnMoreCN.gameObject.collider.enabled =false;
				btnPrivacyLink.gameObject.collider.enabled =false;
				btnTermsLink.gameObject.collider.enabled =false;
				int iStarsCount = 0;
				int iHighScore = 0;
				// Sums StarCount0 to StarCount19, and a missing key reads as 0. The total is shown
				// out of 60, that is 20 levels with up to 3 stars each; for example, counts 3 and
				// 2 with the rest unset show "5/60".
				for (int i = 0; i < 20; i++)
				{
       					 iStarsCount = iStarsCount +  PlayerPrefs.GetInt("StarCount" + i);
				}
				
				iHighScore = PlayerPrefs.GetInt ("EndlessScore");
				GameObject.Find("lbl_totalStarsCount").GetComponent<UILabel>().text = iStarsCount+"/"+60;
				GameObject.Find("lbl_bestScoreCount").GetComponent<UILabel>().text = iHighScore.ToString();
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
				
			case ButtonType.btnChallengeGo://Go to Challenge panel
				m_ptrMainMenuScroll.SetActive(false);
				PanelShow(panelStartUp, false);
				PanelShow(panelMainMenu, false);
				PanelShow(panelLevelselect, true);
				
				
			// Without a saved currentLevel, no level is drawn as unlocked.
			if(PlayerPrefs.HasKey("currentLevel"))
				{
					int i_complete = PlayerPrefs.GetInt("currentLevel");
					// Unlocks levels 1 to currentLevel+1, capped at 20 by the break at 21; for
					// example, a currentLevel of 4 reveals tex_Level1 to tex_Level5.
					for (int i = 1; i <= i_complete+1; i++)
					{
						if(i == 21)
							break;
							
						string sLevelName = "tex_Level"+i;
					
						GameObject objLevelUnlock = panelLevelsUnlock.transform.FindChild(sLevelName).gameObject;
						//Starcount
						GameObject objStarsParent = objLevelUnlock.transform.FindChild("stars").gameObject;
						objStarsParent.SetActive(true);
                        // Every star group is hidden first, so only the group matching the stored
                        // count ends up visible.
                        foreach(Transform childTarget in objStarsParent.transform)
						         childTarget.gameObject.SetActiveRecursively(false);	
						// Level i's stars are stored under index i-1, the same keys that the
						// btnStart case sums.
						int count = PlayerPrefs.GetInt("StarCount"+(i-1));
						// A count of 0 leaves every group hidden, and a count above 3 matches no
						// group.
						if(count!=0)
						foreach(Transform childTarget in objStarsParent.transform)
						{
							// Children are matched by name fragment, so they need names containing
							// one, two and three, such as starsone, starstwo and starsthree, which
							// the FindChild calls below use.
							if(childTarget.gameObject.name.Contains("one")){
								if(count == 1)
								{
									childTarget.gameObject.SetActiveRecursively(true);
									objStarsParent.transform.FindChild("starstwo").gameObject.SetActive(false);
									objStarsParent.transform.FindChild("starsthree").gameObject.SetActive(false);
								}
							}
								
							else if(childTarget.gameObject.name.Contains("two")){
								if(count == 2)
								{
									childTarget.gameObject.SetActiveRecursively(true);
									objStarsParent.transform.FindChild("starsone").gameObject.SetActive(false);
									objStarsParent.transform.FindChild("starsthree").gameObject.SetActive(false);
								}
							}
								
							else if(childTarget.gameObject.name.Contains("three")){
								if(count == 3){
									childTarget.gameObject.SetActiveRecursively(true);
									objStarsParent.transform.FindChild("starstwo").gameObject.SetActive(false);
									objStarsParent.transform.FindChild("starsone").gameObject.SetActive(false);
								}
							}
						}
				
							//Disable - background
							objLevelUnlock.transform.FindChild("tex_Background").gameObject.SetActive(false);
							//Enable - levelnumber	
							objLevelUnlock.transform.FindChild("levelNumber").gameObject.SetActive(true);
							//Enable - lock	
							objLevelUnlock.transform.FindChild("tex_unLock").gameObject.SetActive(true);
					}
				}
					CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
				
			case ButtonType.btnEndlessGo://Go to Endless panel
				PanelShow(panelStartUp, false);
				PanelShow(panelMainMenu, false);
				g_iGlobalLevelSelect = 0;
				// Endless play stores level 0 with the mode string "Challenge", and the Play
				// button on the instructions panel reads both.
				g_sGameMode = "Challenge";
				PanelShow(panelStartupInstructions, true);
				
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;
				
			case ButtonType.btnLevelselectback://Back to start menu
				m_ptrMainMenuScroll.SetActive(true);
				PanelShow(panelStartUp, false);
				PanelShow(panelMainMenu, true);
				PanelShow(panelLevelselect, false);
				btnStart.gameObject.collider.enabled =true;
				btnMenu.gameObject.collider.enabled =true;
				btnMoreCN.gameObject.collider.enabled =true;
				btnPrivacyLink.gameObject.collider.enabled =true;
				btnTermsLink.gameObject.collider.enabled =true;
				
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				break;

			case ButtonType.btnStartupInstructionsPlay:
				// This reads the statics set by an earlier Endless or level-select press, which
				// may have happened on another button's component.
				Hashtable tempGameDetails = new Hashtable();			// Add values to store
				tempGameDetails.Add("GameMode",g_sGameMode);			// This is a string
				tempGameDetails.Add("LevelSelected",g_iGlobalLevelSelect);	// This is an int
			
				// Hiding the panel and firing the transition happen inside the lambda handed to
				// CameraFade, not at the moment of the click.
				CameraFade.StartAlphaFade( Color.white, false, 1f,0,()=>{
						PanelShow(panelStartupInstructions, false);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_START_TRANSITION, tempGameDetails);
																		} );
				
				break;
				
			case ButtonType.btnLevelSelect://Level select
				PanelShow(panelLevelselect, false);
				g_iGlobalLevelSelect = m_iLevelNumber;
				// The level is also copied to Main.g_iCurrentLevel before any transition.
				Main.g_iCurrentLevel = g_iGlobalLevelSelect;
				g_sGameMode = "Levels";
				// Level 0 goes through the instructions panel, whose Play button then sends the
				// transition; any other level sends it directly with mode "Levels".
				if(g_iGlobalLevelSelect==0)
				{
						PanelShow(panelStartupInstructions, true);
						CameraFade.StartAlphaFade( Color.white, true, 1f);
				}
				else
				{
				Hashtable tempLevelDetails = new Hashtable();			// Add values to store
				tempLevelDetails.Add("GameMode",g_sGameMode);			// This is a string
				tempLevelDetails.Add("LevelSelected",g_iGlobalLevelSelect);	// This is an int

					CameraFade.StartAlphaFade( Color.white, false, 1f,0,()=>{
						PanelShow(panelStartupInstructions, false);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_START_TRANSITION, tempLevelDetails);
																		} );
				}
				break;
				
			case ButtonType.btnNextLevel://Next Level
				// At 19 or above, the challenge-complete event replaces the next-level event; both
				// branches then hide the score label and the result panel in the same way.
				if(GameController.g_iCurrentLevel>=19)
				{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CHALLENGE_COMPLETE, null);
					CameraFade.StartAlphaFade( Color.white, true, 1f);
					GameObject.Find("lbl_scoreCount").GetComponent<UILabel>().enabled =false;
					GameObject.Find("UI").GetComponent<GetPanels>().GameResult.gameObject.SetActive(false);
				
				}else{
					EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_NEXT_LEVEL, null);
					CameraFade.StartAlphaFade( Color.white, true, 1f);
					GameObject.Find("lbl_scoreCount").GetComponent<UILabel>().enabled =false;
					GameObject.Find("UI").GetComponent<GetPanels>().GameResult.gameObject.SetActive(false);
				}
				
				break;
		
			case ButtonType.btnHome://Go to home Panel
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_HOME_MENU, null);
				GameObject.Find("lbl_scoreCount").GetComponent<UILabel>().enabled =false;
					
				break;
			// Replay fires its event and then clears the same score label and result panel as the
			// next-level case.
			case ButtonType.btnReplayLevel:
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REPLAY_LEVEL, null);
				CameraFade.StartAlphaFade( Color.white, true, 1f);
				GameObject.Find("lbl_scoreCount").GetComponent<UILabel>().enabled =false;
				GameObject.Find("UI").GetComponent<GetPanels>().GameResult.gameObject.SetActive(false);
				break;
		
			case ButtonType.bntRatethisGame:
					Application.OpenURL(Const.m_srateGameurl);
			break;

			case ButtonType.btnMoreTallaVex:
	
				UIController.m_ptrIPlayhavenRequester.placement = "game_morecn";
				UIController.m_ptrIPlayhavenRequester.Request ();
	
				break;
			case ButtonType.linkTermsofUse:
				OpenURLtermsinWebview (Const.m_stermsofUse);
				break;
			case ButtonType.linkprivacypolicy:
				OpenURLtermsinWebview (Const.m_sprivacyurl);
				break;
			case ButtonType.btnSoundOn:
				OnClickSoundOn();
				break;
			case ButtonType.btnSoundOff:
				OnClickSoundOff();
				break;
			}
		}
		
		/// <summary>
		/// Runs on the pressed sound button's own component: it shows the sibling button and hides
		/// itself. The saved value is the inverse of the flag, so SoundOn 1 means muted.
		/// </summary>
		public void OnClickSoundOff()
		{
			this.transform.parent.FindChild("btn_SoundOn").gameObject.SetActive(true);
			this.gameObject.SetActive(false);
			GetPanels.g_bSoundOn =false;
			PlayerPrefs.SetInt("SoundOn",1);
			PlayerPrefs.Save();
	
			// Only the AudioSources that exist at this moment are muted; sources created later are
			// not touched here.
			AudioSource[] audioObjs = FindObjectsOfType<AudioSource>();
			for (int i = 0; i < audioObjs.Length; i++)
			{
				audioObjs[i].mute = true;
				
			}
		}
	
		public void OnClickSoundOn()
		{
			this.transform.parent.FindChild("btn_SoundOff").gameObject.SetActive(true);
			this.gameObject.SetActive(false);
			GetPanels.g_bSoundOn =true;
			// Here SoundOn is saved as 0 to mean sound is on, matching the inverted encoding in
			// OnClickSoundOff.
			PlayerPrefs.SetInt("SoundOn",0);
			PlayerPrefs.Save();
			AudioSource[] audioObjs = FindObjectsOfType<AudioSource>();
			for (int i = 0; i < audioObjs.Length; i++)
			{
				audioObjs[i].mute = false;
			
			}
		}
	
		#endregion
	
	/// <summary>
	/// Null panels are skipped, so a case may name panels that are not assigned on this button's
	/// component.
	/// </summary>
	private void PanelShow(UIPanel panel, bool show)
	{	
		if(panel != null)
			panel.gameObject.SetActive(show);
	}

}
