/*
 * Drives a powerup that flies in, smashes obstacles on contact and then runs off screen. Start
 * announces the spawn, places the object below and left of a fixed anchor point and sets the first
 * stage. Each Update moves it toward a stage-specific target offset from that anchor, and delayed
 * Invoke calls advance the stage. Obstacle triggers hide the obstacle's sprites, play a matching
 * sound and particle burst, retag the obstacle and remove its Collider child. The object destroys
 * itself when it reaches the run-out target, touches a golf object or receives a handled event,
 * and OnDestroy announces the removal and unregisters.
 */
using UnityEngine;

//-------------------------------------------------------------------
//          CLASS : UnicornBehaviour
//-------------------------------------------------------------------
/// <summary>
/// Unicorn behaviour.
/// </summary>
public class UnicornBehaviour : MonoBehaviour, EventListener {

    //-------------------------------------------------------------------
    // USER DEFINED ENUMERATOR TO MAINTAIN UNICORNS CURRENT STATE
    //-------------------------------------------------------------------
    public enum EUnicornStages {
        /// <summary>
        /// Start begins at MovingIn_Stage1. AdvanceStage then moves it to MovingIn_Stage2 and then
        /// RunOut; ChangeStage goes straight to RunOut.
        /// </summary>
        None = -1,
        MovingIn,
        MovingIn_Stage1,
        MovingIn_Stage2,
        /// <summary>
        /// RunOut is the last stage: reaching its target destroys the object.
        /// </summary>
        RunOut,
        Count,
    }

    //-------------------------------------------------------------------
    // Private member
    //-------------------------------------------------------------------
    private GameObject m_ptrPlatform;

    private bool m_bJumpedUp = false;
    private bool m_bJumpedDown = false;
    private float m_fBombWaitTime;

    private ParticleSystem m_ptrIParticleSystem;

    private bool m_bEnableCameraShake = false;

    /// <summary>
    /// Anchor for every stage target. Start places the object at (-550, -328, -11), MovingIn_Stage1
    /// aims at (250, -328, -11), MovingIn and MovingIn_Stage2 at (50, -228, -11), and RunOut at
    /// (1050, -228, -11).
    /// </summary>
    private readonly Vector3 m_v3MuscleManPosition = new Vector3(-450f, -228f, -11f);

    /// <summary>
    /// Keeps a stage's delayed call from being queued on every frame; MovingIn_Stage2 clears it
    /// each frame, so that stage still queues one per frame.
    /// </summary>
    private bool m_bChangeState;

    /// <summary>
    /// Starts as None, which no case in UnicornActions handles, so nothing moves until Start sets
    /// MovingIn_Stage1.
    /// </summary>
    private EUnicornStages m_eUnicornStages = EUnicornStages.None;
    private EUnicornStages m_eCurStage;
    //-------------------------------------------------------------------
    // START()  - called when script instance is being loaded.
    //-------------------------------------------------------------------
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {
        // Pairs with the removal in OnDestroy, so a replay event arriving at any time after Start
        // destroys this object.
        RegisterEvents();
        //Send a event to let everyone know that this powerup is spawned
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_SPAWNED, "Unicorn");

        m_ptrPlatform = GameObject.Find("Platform");
        m_eUnicornStages = EUnicornStages.MovingIn_Stage1;
        // Starts 100 units left of and below the anchor, at (-550, -328, -11).
        transform.position = m_v3MuscleManPosition - new Vector3(100.0f, 100.0f, 0.0f);
        m_ptrIParticleSystem = new ParticleSystem();
    }

    void OnDestroy() {
        // Runs on every destruction path, including the self-destroys in OnTriggerEnter,
        // UnicornActions and EventHandlerCallBack.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_DESTROYED, null);
        UnRegisterEvents();
    }

	//-------------------------------------------------------------------
	// ON TRIGGER ENTER() - gets called when collider gets in contact with other collider
	//-------------------------------------------------------------------
	
	/// <summary>
	/// Ons the trigger enter.
	/// </summary>
	/// <param name="hit">Hit.</param>
	void OnTriggerEnter(Collider hit) 
	{
		// An obstacle is handled once: the retag at the end of this branch means later contacts no
		// longer match this tag.
		if(hit.gameObject.tag == "obstacles")
		{	
			// Names are lowercased and tested in order, and the first match wins, e.g. a name
			// containing both trash and pipe takes the trash branch, not the tunnel one.
			string strName = hit.gameObject.name.ToLower();
            if (strName.Contains("vending")) {
                // Iterating a Transform visits only its direct children, so sprites deeper in the
                // hierarchy stay visible.
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zvending", 1.0f);
                // When sound is off the clip still plays but is muted.
                source.mute = !(GetPanels.g_bSoundOn);
                // Particles spawn at the obstacle's position, not at the powerup's.
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Vending, hit.transform.position);
            } else if (strName.Contains("arcade")) {
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zarcade", 1.0f);
                source.mute = !(GetPanels.g_bSoundOn);
			    foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
				    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Arcade, hit.transform.position);
            } else if (strName.Contains("rock")) {
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zrock", 1.0f);
                source.mute = !(GetPanels.g_bSoundOn);
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }

                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Rock, hit.transform.position);
            } else if (strName.Contains("trash") || strName.Contains("dust")) {
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/ztrashcans", 1.0f);
                source.mute = !(GetPanels.g_bSoundOn);
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.TrashCans, hit.transform.position);
            } else if (strName.Contains("paint") || strName.Contains("multiple")) {
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zpaintcans", 1.0f);
                source.mute = !(GetPanels.g_bSoundOn);
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.PaintCans, hit.transform.position);
            } else if (strName.Contains("fridge")) {
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zfridge", 1.0f);
                source.mute = !(GetPanels.g_bSoundOn);
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Fridge, hit.transform.position);
            } else if (strName.Contains("sofa")) {
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zsofa", 1.0f);
                source.mute = !(GetPanels.g_bSoundOn);
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Sofa, hit.transform.position);
            } else if (strName.Contains("propane")) {
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zexplosion", 1.0f);
                source.mute = !(GetPanels.g_bSoundOn);
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Propane, hit.transform.position);
            } else if (strName.Contains("crate")) {
                AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zcrates", 1.0f);
                source.mute = !(GetPanels.g_bSoundOn);
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Crate, hit.transform.position);
            } else if (strName.Contains("tunnel") || strName.Contains("pipe")) {
                // Tunnels and pipes only lose their sprites; no sound or particles are played for
                // them.
                foreach (Transform t in hit.transform) {
                    if (t.GetComponent<UISprite>() != null) {
                        t.GetComponent<UISprite>().enabled = false;
                    }
                }
            }
            // Runs for every obstacle, including names that match no branch, which keep their
            // sprites but still lose their Collider child.
            hit.gameObject.tag = "DestroyedByPower";

            // Removes only the child named Collider when present, leaving the obstacle object
            // itself in the scene.
            if(hit.transform.FindChild("Collider") != null)
                Destroy(hit.transform.FindChild("Collider").gameObject);
		}//if(hit.gameObject.tag == "obstacles") ends
        else if (hit.gameObject.name.Contains("golf")) {
            // Golf contact is checked only for objects not tagged obstacles; it ends the powerup
            // at once, and OnDestroy then sends the destroyed event.
            m_ptrIParticleSystem = null;
            Destroy(this.gameObject);
        } //if(hit.name.contains("golf")) ends
    }//OnTriggerEnter ends
    void CameraLightShake() {
        if (m_bEnableCameraShake == false) {
            return;
        }
        float fRotationZ = Random.Range(-1, 1);
        Camera.main.transform.eulerAngles = new Vector3(0.0f, 0.0f, fRotationZ);
    }
	//-------------------------------------------------------------------
	// UNICORN ACTIONS() 
	//-------------------------------------------------------------------
	/// <summary>
	/// Moves the unicorn according to its current stage.
	/// </summary>
	void UnicornActions() {
        // RunOut moves at this speed. MovingIn_Stage2 raises it to 500 for its own frame only, and
        // the value goes back to 400 on the next call.
        int iVelocity = 400;
		switch(m_eUnicornStages)
		{
		case EUnicornStages.MovingIn:
                // A fixed Lerp fraction of 3 * deltaTime closes a share of the remaining gap each
                // frame, e.g. 6% at 0.02 s per frame, so motion slows near the target and stops
                // within 10 units.
                if (Vector3.Distance(m_v3MuscleManPosition + new Vector3(500f, 0.0f, 0.0f), transform.position) > 10.0f) {
                    transform.position = Vector3.Lerp(transform.position, m_v3MuscleManPosition + new Vector3(500f, 0.0f, 0.0f), 3.0f * Time.deltaTime);
                }
                if (!m_bChangeState) {
                    // Queued once through the flag; 6 s later ChangeStage switches to RunOut.
                    Invoke("ChangeStage", 6.0f);
                    m_bChangeState = true;
                }
			break;
        case EUnicornStages.MovingIn_Stage1:
                // The collider stays off while flying in, so obstacles touched during this stage
                // are not smashed.
                collider.enabled = false;
                if (Vector3.Distance(m_v3MuscleManPosition + new Vector3(700f, -100f, 0.0f), transform.position) > 10.0f) {
                    transform.position = Vector3.Lerp(transform.position, m_v3MuscleManPosition + new Vector3(700f, -100.0f, 0.0f), 3.0f * Time.deltaTime);
                }
                if (!m_bChangeState) {
                    // 0.7 s later AdvanceStage moves to MovingIn_Stage2, whose first frame clears
                    // the flag again.
                    Invoke("AdvanceStage", 0.7f);
                    m_bChangeState = true;
                }
            break;
        case EUnicornStages.MovingIn_Stage2:
                // The flag is cleared every frame here, so AdvanceStage is queued each frame. The
                // first call to fire moves to RunOut; later ones find RunOut and change nothing.
                m_bChangeState = false;
                collider.enabled = true;
                float fDist2 = Vector3.Distance(m_v3MuscleManPosition + new Vector3(500f, 0.0f, 0.0f), transform.position);
                if (fDist2 > 10.0f) {
                    iVelocity = 500;
                    // The fraction velocity / distance * deltaTime makes each step a fixed 500
                    // units per second rather than a share of the gap, e.g. 250 units away at 0.02
                    // s gives t = 0.04, a 10-unit step. When t exceeds 1, Lerp clamps and the
                    // object lands on the target.
                    transform.position = Vector3.Lerp(transform.position, m_v3MuscleManPosition + new Vector3(500f, 0.0f, 0.0f), iVelocity / fDist2 * Time.deltaTime);
                }
                if (!m_bChangeState) {
                    Invoke("AdvanceStage", 6.0f);
                    m_bChangeState = true;
                }
			break;
		case EUnicornStages.RunOut:
                // The same constant-speed step as MovingIn_Stage2, here 400 units per second
                // toward (1050, -228, -11).
                float fDist3 = Vector3.Distance(m_v3MuscleManPosition + new Vector3(1500f, 0.0f, 0.0f), transform.position);
                if (fDist3 > 2.0f) {
                    // Within 2 units the else branch destroys the object, which ends the stage
                    // sequence.
                    transform.position = Vector3.Lerp(transform.position, m_v3MuscleManPosition + new Vector3(1500f, 0.0f, 0.0f), iVelocity / fDist3 * Time.deltaTime);
                } else {
                    m_bJumpedDown = true;
                    Destroy(this.gameObject);
                }
        break; 
		}
    }
    void OnBecameInvisible() {
        Debug.Log("Unicorn Invisible");
    }
    void ChangeStage() {
        // Called only from the MovingIn stage; it skips MovingIn_Stage2 and goes straight to
        // RunOut.
        m_eUnicornStages = EUnicornStages.RunOut;
    }
    void AdvanceStage() {
        // Steps forward only from the two moving-in stages. In any other stage it does nothing,
        // which makes the extra calls queued during MovingIn_Stage2 harmless.
        if (m_eUnicornStages == EUnicornStages.MovingIn_Stage1)
            m_eUnicornStages = EUnicornStages.MovingIn_Stage2;
        else if (m_eUnicornStages == EUnicornStages.MovingIn_Stage2)
            m_eUnicornStages = EUnicornStages.RunOut;
    }
    //-------------------------------------------------------------------
	// UPDATE() - called every frame
	//-------------------------------------------------------------------
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		UnicornActions ();
	}

    public void RegisterEvents() {
        // Only the replay event is registered here.
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
    }

    public void UnRegisterEvents() { 
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);  
    }

    public void EventHandlerCallBack(EventId type, object data) {
        switch (type) {
            case EventId.EVENT_RIGBY_DIED:
            case EventId.EVENT_ENVIRONMENT_STOPMOVEMENT:
            case EventId.EVENT_NEXT_LEVEL:
            case EventId.EVENT_REPLAY_LEVEL:
                // The destroyed event is sent here and sent again by OnDestroy when Destroy
                // removes the object.
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_DESTROYED, null);
                m_bJumpedDown = true;
                Destroy(this.gameObject);
                break;
            default:
                break;
        }
    }
}//Class ends
