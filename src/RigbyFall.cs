using UnityEngine;

//-------------------------------------------------------------------
//          CLASS : Rigby Fall
//-------------------------------------------------------------------
/// <summary>
/// Rigby Fall.
/// </summary>
public class RigbyFall : MonoBehaviour, EventListener {

    //-------------------------------------------------------------------
    // Private Members
    //-------------------------------------------------------------------

    private OTAnimatingSprite m_ptrIRigbySprite;	 // Reference to the rigby sprite

    /// <summary>
    /// Set in the Inspector. Gravity is taken off it every frame, not scaled by frame time, so a
    /// larger start value gives a higher and longer rise.
    /// </summary>
    public float m_fVerticalSpeed;          // vertical speed of rigby when going up
    private float m_fGravity = 0.5f;        // rigby's gravity when going down
    private float m_fRigbyYPos;             // current position of rigby

    private float m_fMaxYPosition;          // position where rigby is at maximum
    private float m_fMinYPosition;          // position where rigby is at minimum

    public float m_fRigbyJumpHeight = 20.0f; // Height of the rigby jump

    public float m_fLandYPosition = 80.0f; // how far does rigby fall

    //-------------------------------------------------------------------
    // Register Events
    //-------------------------------------------------------------------
    /// <summary>
	///  Registers the events.
    /// </summary>
    public void RegisterEvents() {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
    }

    //-------------------------------------------------------------------
    // UnRegister Events
    //-------------------------------------------------------------------
    /// <summary>
	///  UnRegisters the events.
    /// </summary>
    public void UnRegisterEvents() {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this); 
    }

    //-------------------------------------------------------------------
    // START()  - called when script instance is being loaded.
    //-------------------------------------------------------------------
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
        RegisterEvents();

        //position of rigby after its dead
        transform.position = new Vector3(-450f, -250f, -12f);
        m_fRigbyYPos = transform.position.y;
        m_fMaxYPosition = m_fRigbyYPos + m_fRigbyJumpHeight;
        m_fMinYPosition = m_fRigbyYPos - m_fLandYPosition;
        m_ptrIRigbySprite = GetComponent<OTAnimatingSprite>();
        // Chains the fall: Fall1 ends, then Fall2 plays, then game over follows 0.5 s later.
        m_ptrIRigbySprite.onAnimationFinish = OnAnimationFinish;

        m_ptrIRigbySprite.PlayOnce("Fall1");
        m_ptrIRigbySprite.speed = 0.2f;

        animation.Play("RigbyFallAnim");

    }

    void OnDestroy() {
        UnRegisterEvents();
    }

    void OnAnimationFinish(OTObject ob) {
        if (m_ptrIRigbySprite.animationFrameset == "Fall1") {
            m_ptrIRigbySprite.PlayOnce("Fall2");
            m_ptrIRigbySprite.speed = 0.3f;
        }
        else if (m_ptrIRigbySprite.animationFrameset == "Fall2") {
            Invoke("GameOver", 0.5f);
        }
    }

    void GameOver() {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_APPLICATION_GAMEOVER, null);
        Destroy(this.gameObject);
    }

    //-------------------------------------------------------------------
    // UPDATE() - called every frame
    //-------------------------------------------------------------------
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update() {
        MoveVertical();
    }


    //-------------------------------------------------------------------
    // EventHandlerCallBack - Event Handler Call back for event caught
    //-------------------------------------------------------------------
    /// <summary>
    /// Events the handler call back.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="data">Data.</param>
    public void EventHandlerCallBack(EventId type, object data) {
        switch (type) {
            case EventId.EVENT_REPLAY_LEVEL:
                // Cancels a pending GameOver so a replay does not also raise game over.
                CancelInvoke();
                Destroy(this.gameObject);
                break;
            default:
                break;
        }//Switch ends
    }//EventHandlerCallBack ends


    //-------------------------------------------------------------------
    // MOVER VERTICAL- Order: Rigby will hop on the screen
    //-------------------------------------------------------------------
    /// <summary>
    /// Moves the vertical.
    /// </summary>
    void MoveVertical() {
        // Gravity is applied before the bounds checks. At the floor the speed is then zeroed
        // before the translate, so the sprite rests exactly on the floor instead of sinking.
        m_fVerticalSpeed -= m_fGravity;
        if (transform.position.y > m_fMaxYPosition) {
            // Once the top is passed, gravity jumps from 0.5 to 6.5 and stays there, so the drop
            // is much faster than the rise.
            m_fGravity = 6.5f;
            transform.position = new Vector3(transform.position.x, m_fMaxYPosition, transform.position.z);
        }
        else if (transform.position.y <= m_fMinYPosition) {
            transform.position = new Vector3(transform.position.x, m_fMinYPosition, transform.position.z);
            m_fVerticalSpeed = 0;
        }
        // Translate rigby vertically by the current speed
        transform.Translate(Vector3.up * Time.deltaTime * m_fVerticalSpeed, Space.World);
    }
}
