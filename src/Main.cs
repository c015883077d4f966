/*
 * Drives the app across scene loads. Awake keeps the first Main and creates the game, input and
 * scene controllers; Start sends EVENT_FIRST and registers for scene and level events. Each frame
 * it updates input, animations, the game controller (only in the game scene) and the screen
 * orientation. EVENT_START_TRANSITION stores the level and mode and switches to the game scene.
 * OnLevelWasLoaded then sets up the game controller and passes the stored values on in
 * EVENT_START_GAME. Menu events clear the spawned-obstacle list before switching scenes.
 */
using UnityEngine;
using System.Collections;
using System;

public class Main : MonoBehaviour , EventListener
{
    public enum EState
    {
        EVENT_FIRST
    };

    private int maxFrameRate = 100;
    private const float SPLASH_TIME = 0f;
    private float m_fRequestTime = 40.0f;
    public float m_fCameraMoveSpeed = 350;
    public static float g_fMaxMoveSpeed = 950;
    /// <summary>
    /// Set from the isboolPause entry of EVENT_APPLICATION_PAUSE; CharacterManager.Update pauses
    /// its sprite while this is true.
    /// </summary>
    public static bool g_pauseGame = false;
    public float CameraMoveSpeed() { return m_fCameraMoveSpeed; }
    private float m_fSplashScreenTimer;
    private bool m_bFirstLaunch;
    private bool m_bIsPaused;
    private Hashtable m_pszsGameDetails;
    /// <summary>
    /// Static, so GameController and OnApplicationFocus can ask for the current scene without a
    /// reference to Main.
    /// </summary>
    public static SceneController m_ptrISceneController;
    private InputController m_ptrIInputController;
    private GameController m_ptrIGameController;
    private UIControllerMenu m_ptrIUIController;
    private EState m_eState;
    public static int g_iCurrentLevel = 0;
    public static bool g_bEndlessTutorialShown = false;

    void Awake()
    {
        Init();
    }

    void Start()
    { 
        // Sent before this object adds its own listeners, so Main does not receive its own
        // EVENT_FIRST.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_FIRST, this);
        m_eState = EState.EVENT_FIRST;
        // Awake's Init has already created the controllers, so the null checks in StartLevel
        // normally keep the existing instances.
        StartLevel();
        RegisterEvents();
    }

    void OnApplicationFocus(bool focus)
    {
        // Losing focus while in the game scene opens the pause panel; requires a GetPanels
        // object in that scene.
        if (!focus && Main.m_ptrISceneController.m_currentSceneID == SceneID.SCENE_GAME)
        {
            FindObjectOfType<GetPanels>().OnClickPause();
        }
    }

    public void loadMenuAfterGameOver()
    {
    }

    //========================
    // StartLevel
    //========================
    public void StartLevel()
    {
        if (m_ptrIGameController == null)
        {
            m_ptrIGameController = new GameController();
        }

        if (m_ptrIInputController == null)
        {
            m_ptrIInputController = new InputController();
        }

        if (m_ptrISceneController == null)
        {
            m_ptrISceneController = new SceneController();
        }
    }

    void Update()
    {
        if (m_ptrIInputController != null)
        {
            m_ptrIInputController.Update();
        }

        AnimationManager.Update();
        UpdateScene();
        checkAndUpdateOrientation();
    }

    void checkAndUpdateOrientation()
    {
        // Only the two landscape readings change the orientation; portrait, face-up or unknown
        // readings keep the last one set.
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
        else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
    }

    private void UpdateScene()
    {
        if (m_ptrISceneController != null)
        {
            SceneID scene = m_ptrISceneController.GetCurrentSceneID();
            switch(scene)
            {
                case SceneID.SCENE_GAME:
                    if (m_ptrIGameController != null)
                    {
                        m_ptrIGameController.Update();
                    }
                    break;

                default:
                    break;
            }
        }
        // Grows by 10 per second of frame time, in every scene.
        m_fSplashScreenTimer += Time.deltaTime * 10;
    }

    void OnLevelWasLoaded(int level)
    {
        // The loaded level index is cast straight to SceneID, so build indices must match the
        // SceneID values.
        switch ((SceneID)level)
        {
            case SceneID.SCENE_GAME:
                {
                    if (m_ptrIGameController != null)
                    {
                        // Init runs before the trigger, so GameController's EVENT_START_GAME
                        // handler finds a level manager to pass the level to.
                        m_ptrIGameController.Init();
                        Hashtable data = new Hashtable();
                        // m_iNextLevel and m_strGameMode were stored by the EVENT_START_TRANSITION
                        // handler before the scene switch.
                        data.Add("LevelSelected", m_iNextLevel);
                        data.Add("GameMode", m_strGameMode);
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_START_GAME, data);
                    }
                    break;
                }

            case SceneID.SCENE_MENU:
                {
                    if (m_bMileSelect)
                    {
                        UIController ui = FindObjectOfType<UIController>();
                        ui.ShowMileSelect();
                        m_bMileSelect = false;
                    }
                }
                break;
        }
        // Called for every loaded level, including levels that match no case above.
        m_ptrISceneController.OnLoadComplete((SceneID)level);
    }

    public void Destroy()
    {
        m_ptrIGameController.Destroy();
        m_ptrIInputController.Destroy();
        m_ptrISceneController.Destroy();
        UnRegisterEvents();
    }

    // Awake
    void Init()
    {
        // created is static, so only the first Main to wake marks its object to survive scene
        // loads; a later instance still runs the controller checks below.
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }

        if (m_ptrIGameController == null)
        {
            // GameController's constructor registers its own listeners, so each new instance
            // starts receiving events at once.
            m_ptrIGameController = new GameController();
        }

        if (m_ptrIInputController == null)
        {
            m_ptrIInputController = new InputController();
        }

        if (m_ptrISceneController == null)
        {
            m_ptrISceneController = new SceneController();
        }
    }

    void OnDestroy()
    {
        if (m_ptrIGameController != null)
        {
            m_ptrIGameController.Destroy();
        }

        if (m_ptrISceneController != null)
        {
            m_ptrISceneController.Destroy();
        }

        if (m_ptrIInputController != null)
        {
            m_ptrIInputController.Destroy();
        }
        UnRegisterEvents();
    }

    void SetFirstLaunch(bool launch)
    {
    }
    bool GetFirstLaunch()
    {
        return m_bFirstLaunch;
    }

    public void SetState(EState state)
    {
        EState prevState = m_eState;
        m_eState = state;
        // StateChange runs only when the state really changes; setting the same state again does
        // nothing.
        if (prevState != m_eState)
        {
            StateChange();
        }
    }

    private void StateChange()
    {
        EState nextState = m_eState;
        switch (nextState)
        {
            default:
                break;
        }
    }

    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_SCENE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_TRANSITION, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_HOME_MENU, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_NEXT_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_PAUSE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_MILE_SELECT, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_SCENE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_TRANSITION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_HOME_MENU, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEXT_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_PAUSE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MILE_SELECT, this);
    }

    private int m_iNextLevel;
    private string m_strGameMode;
    private bool m_bMileSelect;

    public void EventHandlerCallBack(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_START_GAME:
                m_fRequestTime = 10f;
                break;

            case EventId.EVENT_START_SCENE:
                break;

            case EventId.EVENT_START_TRANSITION:
                Hashtable level = data as Hashtable;
                // The direct casts need a boxed int and a string; any other stored type throws
                // InvalidCastException.
                m_iNextLevel = (int)level["LevelSelected"];
                m_strGameMode = (string)level["GameMode"];
                m_ptrISceneController.SwitchScene(SceneID.SCENE_GAME);
                break;

            case EventId.EVENT_HOME_MENU:
                // The shared obstacle list is emptied and then dropped before leaving for the
                // menu.
                ObstacleSpawner.m_pszISpawnedObstacleList.Clear();
                ObstacleSpawner.m_pszISpawnedObstacleList = null;
                m_ptrISceneController.SwitchScene(SceneID.SCENE_MENU);
                break;

            case EventId.EVENT_MILE_SELECT:
                ObstacleSpawner.m_pszISpawnedObstacleList.Clear();
                ObstacleSpawner.m_pszISpawnedObstacleList = null;
                m_ptrISceneController.SwitchScene(SceneID.SCENE_MENU);
                // Read and reset in OnLevelWasLoaded when the menu scene has finished loading.
                m_bMileSelect = true;
                break;

            case EventId.EVENT_NEXT_LEVEL:
                ObstacleSpawner.m_pszISpawnedObstacleList.Clear();
                break;

            case EventId.EVENT_REPLAY_LEVEL:
                ObstacleSpawner.m_pszISpawnedObstacleList.Clear();
                break;

            case EventId.EVENT_APPLICATION_PAUSE:
                Hashtable obj = data as Hashtable;
                // Unboxes a bool; a missing key or a value of another type throws here.
                g_pauseGame = (bool)obj["isboolPause"];
                break;

        }
    }

    private static bool created = false;
}
