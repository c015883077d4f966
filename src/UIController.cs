/*
 * Drives the menu screens by turning UIPanel objects on or off: button clicks move forward
 * according to each component's btnType, the Escape key steps back one screen or quits, and
 * ShowMileSelect opens the level grid, marking levels open and showing their stars from
 * PlayerPrefs. Every panel change goes through PanelShow, and Start caches a PlayHaven requester
 * in a static field shared by all instances.
 */
using UnityEngine;
using System;
using PlayHaven;


public class UIController : MonoBehaviour 
{
	public UIPanel panelCredits;
	public UIPanel panelInstructions;
	public UIPanel panelSettings;
	public UIPanel panelMenu;
	public UIPanel panelMileSelect;
	public GameObject panelLevelsUnlock;
	public UIPanel panelStartUp;
	public UIPanel panelMainMenu;
	public UIPanel panelStartUpInstructions;

	public GameObject m_ptrMainMenuScroll;
	public static PlayHavenContentRequester m_ptrIPlayhavenRequester;
	public ButtonType btnType;
	public enum ButtonType
	{
		btnSettings,
		btnInstructions,
		btnCredits,
		btnClose,
		nextLevel,
		replayLevel,
		mileSelect
	}

	void Start()
	{
		// Static, so whichever instance starts last sets the value for all; null if this object
		// has no such component.
		m_ptrIPlayhavenRequester = gameObject.GetComponent<PlayHavenContentRequester>();
	}
	/// <summary>
	/// countinous checking of back button on android
	/// </summary>
	void Update()
	{
		// Branches are checked in order and the first match wins. Example: from mile select,
		// Escape shows main menu and startup; the next Escape hits the first branch and leaves
		// only main menu; the one after quits.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(panelMenu.gameObject.activeSelf||panelStartUp.gameObject.activeSelf)
			{
				PanelShow(panelMainMenu,true);
				PanelShow(panelMenu,false);
				PanelShow(panelSettings,false);
				PanelShow(panelInstructions,false);
				PanelShow(panelCredits,false);
				PanelShow(panelMileSelect,false);
				PanelShow(panelStartUp,false);
				PanelShow(panelStartUpInstructions,false);
			}
			else if(panelInstructions.gameObject.activeSelf||panelSettings.gameObject.activeSelf || panelCredits.gameObject.activeSelf)
			{

				PanelShow(panelMainMenu,false);
				PanelShow(panelMenu,true);
				PanelShow(panelSettings,false);
				PanelShow(panelInstructions,false);
				PanelShow(panelCredits,false);
				PanelShow(panelMileSelect,false);
				PanelShow(panelStartUp,false);
				PanelShow(panelStartUpInstructions,false);
				
			}
			else if( panelMileSelect.gameObject.activeSelf || panelStartUpInstructions.gameObject.activeSelf)
			{
				
				PanelShow(panelMainMenu,true);
				PanelShow(panelMenu,false);
				PanelShow(panelSettings,false);
				PanelShow(panelInstructions,false);
				PanelShow(panelCredits,false);
				PanelShow(panelMileSelect,false);
				PanelShow(panelStartUp,true);
				PanelShow(panelStartUpInstructions,false);
				if(!m_ptrMainMenuScroll.activeSelf)
				{
					m_ptrMainMenuScroll.SetActive(true);
				}
				
			}
			else if(panelMainMenu.gameObject.activeSelf)
			{
				
				Application.Quit();
				}
			
			
	
		}
	}
	/// <summary>
	/// Event handler for buttons present on UIPanels
	/// </summary>

	public void OnButtonClick()
	{
		// btnType is set per component, so each button carrying this script picks its own case;
		// values without a case change nothing.
		switch(btnType)
		{
	
			case ButtonType.btnSettings:
				PanelShow(panelSettings,true);
				PanelShow(panelMenu,false);
				break;
			case ButtonType.btnInstructions:
				PanelShow(panelInstructions,true);
				PanelShow(panelMenu,false);
				break;
			case ButtonType.btnCredits:
				PanelShow(panelCredits,true);
				PanelShow(panelMenu,false);
				break;
			
			case ButtonType.btnClose:
				PanelShow(panelMenu,true);
				PanelShow(panelSettings,false);
				PanelShow(panelInstructions,false);
				PanelShow(panelCredits,false);
				PanelShow(panelMileSelect,false);
				break;
			case ButtonType.nextLevel:

				break;
			case ButtonType.mileSelect:
				ShowMileSelect();
				break;

		}
	}
	/// <summary>
	/// shows mileSelect Panel for main menu buttons
	/// </summary>
	public void ShowMileSelect()
	{
		
		PanelShow(panelMileSelect,true);
		PanelShow(panelMenu,false);
		PanelShow(panelSettings,false);
		PanelShow(panelInstructions,false);
		PanelShow(panelCredits,false);
		PanelShow(panelStartUp,false);
		PanelShow(panelMainMenu,false);
		PanelShow(panelStartUpInstructions,false);
	
		// With no currentLevel key the loop is skipped, so no level is marked open here.
		if(PlayerPrefs.HasKey("currentLevel"))
		{
			int intCurlvIndex = PlayerPrefs.GetInt("currentLevel");
			// if a new game is installed the current level index would be set 0 so first level is set to active by default irrespective of the starsCount
			for (int i = 1; i <= intCurlvIndex +1; i++)
			{
				if (i == 21)
				{
					break;
				}
				string sprLevelName = "tex_Level" + i;
				// Each tex_LevelN child and its stars, tex_Background, levelNumber and tex_unLock
				// children must exist, since FindChild returning null makes .gameObject throw.
				GameObject objLevelUnlock = panelLevelsUnlock.transform.FindChild(sprLevelName).gameObject;
				
				GameObject objStarsParent = objLevelUnlock.transform.FindChild("stars").gameObject;
				objStarsParent.SetActive(true);
				// star count is assigned based on current level 
				// all stars are reset every time mile select is entered
				
				foreach (Transform child in objStarsParent.transform)
				{
					child.gameObject.SetActiveRecursively(false);
				}
				// Stars are stored one index below the level number, so level 1 reads StarCount0;
				// a missing key reads as 0 and leaves all stars hidden.
				int starCount = PlayerPrefs.GetInt("StarCount" + (i - 1));
				if (starCount != 0)
				{
					// sets the object active based on starcount at that particular level
					foreach (Transform child in objStarsParent.transform)
					{
						// Names are matched by substring in this order, so a child whose name
						// contains one is never tested for two or three.
						if (child.gameObject.name.Contains("one"))
						{
							if (starCount == 1)
							{
								child.gameObject.SetActiveRecursively(true);
								objStarsParent.transform.FindChild("starstwo").gameObject.SetActive(false);
								objStarsParent.transform.FindChild("starsthree").gameObject.SetActive(false);
								
							}
						}
						else if (child.gameObject.name.Contains("two"))
						{
							if (starCount == 2)
							{
								child.gameObject.SetActiveRecursively(true);
								objStarsParent.transform.FindChild("starsone").gameObject.SetActive(false);
								objStarsParent.transform.FindChild("starsthree").gameObject.SetActive(false);
							}
						}
						else if (child.gameObject.name.Contains("three") && starCount == 3)
						{
							child.gameObject.SetActiveRecursively(true);
							objStarsParent.transform.FindChild("starstwo").gameObject.SetActive(false);
							objStarsParent.transform.FindChild("starsone").gameObject.SetActive(false);
						}
					}
				}
				
				// Hides tex_Background and shows levelNumber and tex_unLock for each opened level.
				objLevelUnlock.transform.FindChild("tex_Background").gameObject.SetActive(false);
				objLevelUnlock.transform.FindChild("levelNumber").gameObject.SetActive(true);
				
				objLevelUnlock.transform.FindChild("tex_unLock").gameObject.SetActive(true);
				
				
				
			}
		}
		// Runs after the panels change, whether or not any level was opened.
		CameraFade.StartAlphaFade(Color.white,true,1f);
		
		
	}


	
	
	
	/// <summary>
	/// shows/hides the respective UI Panels
	/// </summary>
	/// <param name="panel">panel.</param>
	/// <param name="show">show.</param>
	void PanelShow(UIPanel panel,bool show)
	{
		// Sets the panel's whole GameObject on or off, so a hidden panel's scripts also stop
		// getting Update calls.
		panel.gameObject.SetActive(show);
	}}
