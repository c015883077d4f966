/*
 * Runs the player character sprite and a second spawned object through a shared event hub. The
 * constructor spawns both prefabs, records their start positions, sets the riding animation and
 * registers for game, touch and level events. Event callbacks only switch animation states and set
 * flags, speed and positions. Update then acts on those flags each unpaused frame: it chooses the
 * animation from the left-tap and death flags, raises the speed while m_bMovementStopped is set,
 * and moves the character right by that speed.
 */
using UnityEngine;
using System.Collections;
using System;

public class CharacterManager : EventListener
{
    /// <summary>
    /// Only Ride, Side and Jump have framesets in SetAnimationState; asking for any other value
    /// changes neither the current state nor the animation.
    /// </summary>
    public enum EMuscleManState
    {
        None        = -1,
        Ride		= 0	,
        Jump			,
        DoubleJump		,
        Fly				,
        Side			,
        Count			,
    };

    /// <summary>
    /// Cached sprite component of the character; SetAnimationState looks it up again if it has been
    /// lost.
    /// </summary>
    private OTAnimatingSprite m_ptrIMuscleManAnimation;

    private EMuscleManState m_eCurrState;
    private EMuscleManState m_ePrevState;
    private GameObject m_ptrIMuscleMan;
    private GameObject m_ptrIRigby;
    private float m_fTimeGap = 0.08f;
    /// <summary>
    /// Upper limit for m_fMoveSpeed; SetSpeed clamps to it once it is reached.
    /// </summary>
    private float m_fMaxSpeed = 1000;
    private bool m_bPlayerDied;
    /// <summary>
    /// Base acceleration step, multiplied by counter and the frame time in SetSpeed.
    /// </summary>
    private int m_iSpeedDx = 100;
    private Vector2 m_v2ScreenSize;
    private Vector3 m_v3InitialMuscleManPosition;
    private Vector3 m_v3InitialRigbyPosition;
    private float m_fMoveSpeed;
    private bool m_bTouched;
    private float m_fWaitTime;
    private bool m_bIsLeftTap;
    private bool m_bMovementStopped;
    /// <summary>
    /// Counts the frames of the current speed-up, so each frame adds a larger step; every stop,
    /// death or level event resets it to 0.
    /// </summary>
    int counter;

    public CharacterManager()
    {
        m_ptrIMuscleMan = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/CharacterRun")) as GameObject;
        m_ptrIRigby = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/AnimationObjects/RigbyJump")) as GameObject;
        m_ptrIMuscleManAnimation = m_ptrIMuscleMan.GetComponent<OTAnimatingSprite>();
        // Fixed names, so that GameObject.Find("Rigby(Clone)") in the EVENT_START_GAME handler can
        // find the second object again.
        m_ptrIMuscleMan.name = "CharacterRun(Clone)";
        m_ptrIRigby.name = "Rigby(Clone)";

        // Spawn positions, put back on EVENT_NEXT_LEVEL, EVENT_REPLAY_LEVEL and
        // EVENT_APPLICATION_GAMEOVER.
        m_v3InitialMuscleManPosition = m_ptrIMuscleMan.transform.position;
        m_v3InitialRigbyPosition = m_ptrIRigby.transform.position;

        // m_eCurrState still holds its default of 0, which is Ride, so this call only enables the
        // sprite and returns early; the next line sets the Run1 frameset directly.
        SetAnimationState(EMuscleManState.Ride);
        m_ptrIMuscleManAnimation.animationFrameset = "Run1";

        // Screen size is read once, here; the EVENT_TOUCH_START handler uses it to find the left
        // part of the screen.
        m_v2ScreenSize.x = Screen.width;
        m_v2ScreenSize.y = Screen.height;
        RegisterEvents();
    }

    private void Init()
    {
        RegisterEvents();
    }

    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_JUMPSTARTED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_JUMPCOMPLETED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_SIDESTATE, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_NEXT_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_START, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_END, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_DIED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_GAMEOVER, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_JUMPSTARTED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_JUMPCOMPLETED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_SIDESTATE, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEXT_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_START, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_DIED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_GAMEOVER, this);
    }

    public void EventHandlerCallBack(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_START_GAME:
                m_fMoveSpeed = 0;
                m_bMovementStopped = false;
                SetAnimationState(EMuscleManState.Ride);
                if (m_ptrIRigby == null)
                {
                    m_ptrIRigby = GameObject.Find("Rigby(Clone)");
                }
                break;

            case EventId.EVENT_RIGBY_SIDESTATE:
                SetAnimationState(EMuscleManState.Side);
                break;

            case EventId.EVENT_RIGBY_JUMPSTARTED:
                SetAnimationState(EMuscleManState.Jump);
                break;

            case EventId.EVENT_RIGBY_JUMPCOMPLETED:
                SetAnimationState(EMuscleManState.Ride);
                break;

            case EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP:
                m_fMoveSpeed = 0;
                // Resetting counter starts the next speed-up from its smallest step.
                counter = 0;
                m_bMovementStopped = true;
                break;

            case EventId.EVENT_NEXT_LEVEL:
                m_fMoveSpeed = 0;
                counter = 0;
                m_bMovementStopped = false;
                m_ptrIRigby.transform.position = m_v3InitialRigbyPosition;
                m_ptrIMuscleMan.transform.position = m_v3InitialMuscleManPosition;
                SetAnimationState(EMuscleManState.Ride);
                m_bPlayerDied = false;
                break;

            case EventId.EVENT_APPLICATION_GAMEOVER:
                m_fMoveSpeed = 0;
                counter = 0;
                m_bMovementStopped = false;
                m_ptrIRigby.transform.position = m_v3InitialRigbyPosition;
                m_ptrIMuscleMan.transform.position = m_v3InitialMuscleManPosition;
                CameraFade.StartAlphaFade(Color.white, true, 1.0f);
                break;

            case EventId.EVENT_RIGBY_DIED:
                m_fMoveSpeed = 0;
                counter = 0;
                m_bMovementStopped = true;
                // While this flag is set, PlayerStateManager forces the Jump animation on every
                // frame and blocks the Side switch.
                m_bPlayerDied = true;
                break;

            case EventId.EVENT_REPLAY_LEVEL:
                m_fMoveSpeed = 0;
                counter = 0;
                m_bMovementStopped = false;
                m_ptrIRigby.transform.position = m_v3InitialRigbyPosition;
                m_ptrIMuscleMan.transform.position = m_v3InitialMuscleManPosition;
                m_bPlayerDied = false;
                SetAnimationState(EMuscleManState.Ride);
                break;

            case EventId.EVENT_TOUCH_START:
                Hashtable obj = (Hashtable)data;
                Vector2 touchPoint = (Vector2)obj["touchPoint"];
                // A tap counts as left only in the left half and below the top eleventh. On a
                // 1280x720 screen that means x <= 640 and y < 654.5.
                if (touchPoint.x <= m_v2ScreenSize.x / 2 && touchPoint.y < m_v2ScreenSize.y * 10.0f / 11.0f)
                {
                    // Only EVENT_TOUCH_END clears this flag; a touch outside the region leaves any
                    // earlier value as it is.
                    m_bIsLeftTap = true;
                }
                break;

            case EventId.EVENT_TOUCH_END:
                m_bIsLeftTap = false;
                break;

        }
    }

    public void SetAnimationState(EMuscleManState state)
    {
        // The UnityEngine.Object bool test is also false for a destroyed object, so a destroyed
        // character is looked up again through its "Character" tag.
        if (!m_ptrIMuscleMan)
        {
            m_ptrIMuscleMan = GameObject.FindWithTag("Character");
            m_ptrIMuscleManAnimation = m_ptrIMuscleMan.GetComponent<OTAnimatingSprite>();
        }
        else if (!m_ptrIMuscleManAnimation)
        {
            m_ptrIMuscleManAnimation = m_ptrIMuscleMan.GetComponent<OTAnimatingSprite>();
        }
        m_ptrIMuscleManAnimation.enabled = true;
        // The sprite is enabled before this early return, so asking for the same state again still
        // turns the animation back on.
        if (state == m_eCurrState)
        {
            return;
        }

        // m_ePrevState is written before the switch, even for states that have no case below.
        m_ePrevState = m_eCurrState;
        switch (state)
        {
            case EMuscleManState.Ride:
                m_ptrIMuscleManAnimation.animationFrameset = "Run1";
                m_ptrIMuscleManAnimation.Play();
                m_eCurrState = state;
                break;
            case EMuscleManState.Side:
                m_ptrIMuscleManAnimation.animationFrameset = "SideRun";
                m_ptrIMuscleManAnimation.Play();
                m_eCurrState = state;
                break;
            case EMuscleManState.Jump:
                m_ptrIMuscleManAnimation.animationFrameset = "Run2";
                m_ptrIMuscleManAnimation.Play();
                m_eCurrState = state;
                break;
        }
    }

    void PlayerMovement()
    {
        if( m_ptrIMuscleMan )
        m_ptrIMuscleMan.transform.Translate(Vector3.right * Time.deltaTime * m_fMoveSpeed);
    }

    public void Update()
    {
        if( !Main.g_pauseGame )
        {
            if( !m_ptrIMuscleManAnimation.isPlaying )
                m_ptrIMuscleManAnimation.Resume();
            m_ptrIMuscleManAnimation.enabled = true;
            // State, then speed, then movement, so the move uses the speed worked out in this same
            // frame.
            PlayerStateManager();
            SetSpeed();
            PlayerMovement();
        }
        else 
            m_ptrIMuscleManAnimation.Pauze();

    }

    void SetSpeed()
    {
        if (m_bMovementStopped)
        {
            if ( m_fMoveSpeed < m_fMaxSpeed )
            {
                counter++;
                // The step grows each frame: at 60 fps (dt about 0.0167) frame 1 adds 1.67 and
                // frame 2 adds 3.33. After n frames the total is 100*dt*n(n+1)/2, so frame 35
                // takes the speed to about 1050.
                m_fMoveSpeed += m_iSpeedDx * counter * Time.deltaTime;
            }
            else
            {
                // The clamp runs on the frame after the limit is passed, so the speed can stay
                // above m_fMaxSpeed for one frame (1050 in the example above).
                m_fMoveSpeed = m_fMaxSpeed;
            }
        }
    }

    void PlayerStateManager()
    {
        // A left tap switches to Side unless the character is mid-jump or the player has died.
        if (m_bIsLeftTap && m_eCurrState != EMuscleManState.Jump && !m_bPlayerDied)
        {
            SetAnimationState(CharacterManager.EMuscleManState.Side);
        }
        if (m_bPlayerDied)
        {
            SetAnimationState(CharacterManager.EMuscleManState.Jump);
        }
    }

    public void Destroy()
    {
        // Both spawned objects are destroyed, and the listeners are removed so the event hub stops
        // calling this instance.
        UnityEngine.Object.Destroy(m_ptrIRigby);
        UnityEngine.Object.Destroy(m_ptrIMuscleMan);
        m_ptrIMuscleManAnimation = null;
        UnRegisterEvents();
    }

    public void ChangeAnimation(EMuscleManState state)
    {
        SetAnimationState(state);
    }
}
