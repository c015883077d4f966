/*
 * Runs a game session once the game scene is active. Init creates the parallax, level and message
 * objects, and the constructor registers for start and menu events. EVENT_START_GAME chooses the
 * game mode and level and passes them to the level manager. Home or mile-select events destroy the
 * three objects again. Update moves the parallax and level managers forward only while the scene
 * controller reports the game scene.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameController : EventListener
{
    public enum EGameMode
    {
        NONE = -1,
        Levels = 0,
        Challenge,
        Count
    }

    /// <summary>
    /// Static, so the mode chosen by the last EVENT_START_GAME can be read without an instance.
    /// </summary>
    public static EGameMode m_eGameMode = EGameMode.Levels;
    public static int g_iCurrentLevel;
    private ParallaxController m_ptrIParallaxController;
    private LevelManager m_ptrILevelManager;
    private UIMessage m_ptrIUiMessage;

    public GameController()
    {
        m_eGameMode = EGameMode.Levels;
        RegisterEvents();
    }

    public int testValue = 0;

    public void Update()
    {
        testValue++;
        if (Main.m_ptrISceneController.GetCurrentSceneID() == SceneID.SCENE_GAME)
        {
            // The parallax and level managers are created and cleared together, so checking one
            // covers both.
            if (m_ptrIParallaxController != null)
            {
                m_ptrIParallaxController.Update();
                m_ptrILevelManager.Update();
            }
        }
    }

    GameObject newObject;

    public void Init()
    {
        // This must run before EVENT_START_GAME arrives, because that handler calls the level
        // manager made here.
        m_ptrIParallaxController = new ParallaxController();
        m_ptrILevelManager = new LevelManager();
        m_ptrIUiMessage = new UIMessage();
    }

    public void Destroy()
    {
        // All three objects are created together, so a null level manager means all three have
        // already gone.
        if (m_ptrILevelManager != null)
        {
            m_ptrILevelManager.Destroy();
            m_ptrILevelManager = null;
            m_ptrIParallaxController.Destroy();
            m_ptrIParallaxController = null;
            m_ptrIUiMessage.Destroy();
            m_ptrIUiMessage = null;
        }
        UnRegisterEvents();
    }

    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_HOME_MENU, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_MILE_SELECT, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HOME_MENU, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MILE_SELECT, this);
    }

    public void EventHandlerCallBack(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_START_GAME:
                Hashtable pData = data as Hashtable;
                // A GameMode value other than these two leaves m_eGameMode as it was.
                if (pData["GameMode"] == "Challenge")
                {
                    m_eGameMode = GameController.EGameMode.Challenge;
                }
                else if (pData["GameMode"] == "Levels")
                {
                    m_eGameMode = GameController.EGameMode.Levels;
                }
                // The value goes through ToString, so a boxed int or a numeric string both parse;
                // a missing key gives null and makes ToString throw.
                g_iCurrentLevel = int.Parse(pData["LevelSelected"].ToString());
                m_ptrILevelManager.Levelgenerator(m_eGameMode, g_iCurrentLevel);
                break;

            case EventId.EVENT_HOME_MENU:
            case EventId.EVENT_MILE_SELECT:

                // After this the managers stay null until Init runs again, so Update skips them
                // and Destroy's guard skips this cleanup.
                m_ptrILevelManager.Destroy();
                m_ptrILevelManager = null;
                m_ptrIParallaxController.Destroy();
                m_ptrIParallaxController = null;
                m_ptrIUiMessage.Destroy();
                m_ptrIUiMessage = null;
                break;
        }
    }
}
