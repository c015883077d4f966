/*
 * Plays a power-up in which a sprite runs in, jumps high and lands, smashing any obstacles she
 * touches. Start lowers the "Platform" object, turns on Rigby's magnet collider and places her.
 * Update then steps WomanBehaviour through the RUNNING and JUMP stages until she lands, after
 * which she slides left with the level. On each obstacle trigger she hides its sprites, plays a
 * matching clip and particle effect, and retags it so later contacts skip it. Replay,
 * stop-movement and death events, or a golf hit, remove her early, and OnDestroy announces it
 * through the shared EventHandler.
 */
using UnityEngine;

public class MuscleWomanBehaviour : MonoBehaviour, EventListener
{
    /// <summary>
    /// Only RUNNING and JUMP have behaviour in WomanBehaviour. NONE and COUNT fall to its default
    /// case.
    /// </summary>
    public enum EWomanStages
    {
        NONE = -1,
        RUNNING = 0,
        JUMP,
        COUNT,
    }

    /// <summary>
    /// Animation states are separate from the stages. Update enters Land after landing, not from a
    /// stage.
    /// </summary>
    public enum EAnimationState { None = -1, Run = 0, Jump, Land, Count }
    EAnimationState m_eCurState = EAnimationState.None;
    
    void SetState(EAnimationState state)
    {
        // The guard lets WomanBehaviour call SetState(Jump) every frame, while the jump animation
        // and the magnet switch-off happen only on the first call.
        if (state == m_eCurState)
        {
            return;
        }

        m_eCurState = state;
        switch (state)
        {
            case EAnimationState.Run:
                m_ptrIWomenSprite.Play("run");
                break;
            case EAnimationState.Jump:
                Rigby rigby = FindObjectOfType(typeof(Rigby)) as Rigby;
                rigby.MagnetCollider().SetActive(false);
                m_ptrIWomenSprite.PlayOnce("jump");
                break;
            case EAnimationState.Land:
                m_ptrIWomenSprite.Play("land");
                break;
            default:
                break;
        }
    }
    
    OTAnimatingSprite m_ptrIWomenSprite;
    OTSpriteSheet m_ptrIRunLadyContainer;
    ParticleSystem m_ptrIParticleSystem;
    EWomanStages m_eWomanStages;
    /// <summary>
    /// This is the reference point for her path. Adding (450, -15, 0) gives the ground target (0,
    /// -243, -11), and Start places her at (-350, -243, -11), so she runs 350 units to the right.
    /// </summary>
    Vector3 m_v3MuscleManPosition = new Vector3(-450, -228, -11);
    bool m_bJumpedUp = false;
    bool m_bJumpedDown = false;
    Texture m_texWomenLand;
    GameObject m_ptrPlatform;
    Vector3 m_v3PlatformActualPosition;
    void Start()
    {
        Rigby rigby = FindObjectOfType(typeof(Rigby)) as Rigby;
        rigby.MagnetCollider().SetActive(true);
        m_ptrPlatform = GameObject.Find("Platform");
        m_v3PlatformActualPosition = m_ptrPlatform.transform.position;
        // The platform drops 30 units for the power-up, and OnBecameInvisible moves it back to the
        // saved position.
        m_ptrPlatform.transform.position -=new Vector3(0,30,0);
        
        m_ptrIRunLadyContainer = GameObject.FindWithTag("RunLadyContainer").GetComponent<OTSpriteSheet>();
        // The sheet is split into 3 by 2 frames while she runs and jumps. Update switches it to a
        // single frame once she has landed.
        m_ptrIRunLadyContainer._framesXY = new Vector2(3, 2);

        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_SPAWNED, "MuscleWomen");
        m_ptrIWomenSprite = GetComponent<OTAnimatingSprite>();
        SetState(EAnimationState.Run);
        m_eWomanStages = EWomanStages.RUNNING;
        transform.position = m_v3MuscleManPosition + new Vector3(100, -15, 0);
        m_ptrIParticleSystem = new ParticleSystem();

        RegisterEvents();
    }

    void OnTriggerEnter(Collider hit)
    {
        // The tag must equal "obstacles" exactly, unlike KeyboardTrigger's case-insensitive
        // substring test.
        if (hit.gameObject.tag == "obstacles")
        {
            string target = hit.gameObject.name.ToLower();
            // Branches are tested in order and the first name match wins, so a name holding both
            // "paint" and "crate" takes the paint-cans branch. Each branch hides the UISprite
            // components of the direct children, plays its clip at volume 0.5 (muted when sound is
            // off) and spawns the matching particle type at the obstacle.
            if (target.Contains("vending"))
            {
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zvending", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Vending, hit.transform.position, false);
            }
            else if (target.Contains("arcade"))
            {
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zarcade", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Arcade, hit.transform.position, false);
            }
            else if (target.Contains("rock"))
            {
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zrock", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Rock, hit.transform.position, false);
            }
            else if (target.Contains("trash") || target.Contains("dust"))
            {
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/ztrashcans", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.TrashCans, hit.transform.position, false);
            }
            else if (target.Contains("paint") || target.Contains("multiple"))
            {
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zpaintcans", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.PaintCans, hit.transform.position, false);
            }
            else if (target.Contains("fridge"))
            {
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zfridge", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Fridge, hit.transform.position, false);
            }
            else if (target.Contains("sofa"))
            {
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zsofa", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Sofa, hit.transform.position, false);
            }
            else if (target.Contains("propane"))
            {
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zexplosion", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Propane, hit.transform.position, false);
            }
            else if (target.Contains("crate"))
            {
                AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zcrates", 0.5f);
                ptrSound.mute = !GetPanels.g_bSoundOn;
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
                m_ptrIParticleSystem.SpawnParticles(ParticleSystem.EParticleType.Crate, hit.transform.position, false);
            }
            else if (target.Contains("tunnel") || target.Contains("pipe"))
            {
                // Tunnels and pipes only lose their sprites, with no sound or particles.
                foreach (Transform child in hit.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
            }

            // These steps run for every "obstacles" hit, including names that match no branch. The
            // new tag and name stop a second contact from matching either branch, and the child
            // named "Collider", if any, is destroyed.
            hit.gameObject.tag = "DestroyedByPower";

            if (hit.transform.FindChild("Collider") != null)
                Destroy(hit.transform.FindChild("Collider").gameObject);
            hit.gameObject.name = "DestroyedByPower";
        }
        else if (hit.gameObject.name.Contains("golf"))
        {
            // A golf hit is checked by case-sensitive name, and only for objects not tagged
            // "obstacles". Destroying her here still raises the destroyed event through OnDestroy.
            m_ptrIParticleSystem = null;
            Destroy(this.gameObject);
        }

    }

    void WomanBehaviour()
    {
        float dist;
        float speed = 400f;
        switch (m_eWomanStages)
        {
            case EWomanStages.RUNNING:
                // Using speed / dist as the Lerp fraction moves her about speed times deltaTime
                // units per frame, roughly 400 units per second. If that step exceeds the
                // distance, the fraction passes 1 and Vector3.Lerp clamps it, putting her on the
                // target.
                dist = Vector3.Distance(m_v3MuscleManPosition + new Vector3(450, -15, 0), transform.position);
                if (dist > 10.0f)
                {
                    transform.position = Vector3.Lerp(transform.position, m_v3MuscleManPosition + new Vector3(450, -15, 0), (speed / dist) * Time.deltaTime);
                }
                else
                {
                    // While she waits within 10 units, each frame schedules another ChangeStage
                    // call 2 s later. All of them only set JUMP, so the first one starts the jump.
                    Invoke("ChangeStage", 2.0f);
                }
                break;
            case EWomanStages.JUMP:
                SetState(EAnimationState.Jump);
                dist = Vector3.Distance(new Vector3(0, 600, 0), transform.position);
                // She rises toward the peak at about 3000 units per second until within 10 units.
                // The next frame takes the final else, sets m_bJumpedUp and runs ResetValues, and
                // later frames bring her back to the ground target at about 4000 units per second.
                if (dist > 10.0f && !m_bJumpedUp)
                {
                    speed = 3000f;
                    transform.position = Vector3.Lerp(transform.position, new Vector3(0, 600, 0), (speed / dist) * Time.deltaTime);
                }
                else if (m_bJumpedUp)
                {
                    dist = Vector3.Distance(m_v3MuscleManPosition + new Vector3(450, -15, 0), transform.position);
                    if (dist > 10.0f)
                    {
                        speed = 4000f;
                        transform.position = Vector3.Lerp(transform.position, m_v3MuscleManPosition + new Vector3(450, -15, 0), (speed / dist) * Time.deltaTime);
                    }
                    else
                    {
                        // Landing hands control to Update's m_bJumpedDown branch, asks listeners
                        // to clear some obstacles, and leaves her one second before destruction.
                        m_bJumpedDown = true;
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DESTROY_SOME_OBSTACLES, null);
                        Destroy(this.gameObject, 1.0f);
                        m_ptrIParticleSystem = null;
                        // With no particle system left she smashes nothing more on her way out.
                        collider.enabled = false;
                    }
                }
                else
                {
                    m_bJumpedUp = true;
                    ResetValues();
                }
                break;

            default:
                break;
        }

    }

    void OnDestroy()
    {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_DESTROYED, null);
        UnRegisterEvents();
    }

    void ChangeStage()
    {
        m_eWomanStages = EWomanStages.JUMP;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bJumpedDown)
        {
            m_ptrIRunLadyContainer._framesXY = new Vector2(1, 1);
            // After landing she slides left at Main.g_fMaxMoveSpeed units per second, and the
            // guard in SetState plays the land animation only once.
            transform.Translate(Vector3.left * Time.deltaTime * Main.g_fMaxMoveSpeed);
            SetState(EAnimationState.Land);
        }
        else
        {
            WomanBehaviour();
        }
    }

    bool m_bReset = false;
    void ResetValues()
    {
        // The guard limits the camera animation and magnet switch-off to one run, whether
        // ResetValues is reached from the jump peak or from an event before destruction.
        if (m_bReset)
        {
            return;
        }
        m_bReset = true;

        // Camera.main returns null when no camera carries the MainCamera tag, so the animation is
        // skipped in that case.
        if (Camera.main)
        {
            Camera.main.animation.Play("MuscleWomenJumpReturn");
        }
        Rigby rigby = FindObjectOfType(typeof(Rigby)) as Rigby;
        rigby.MagnetCollider().SetActive(false);
    }


    /// <summary>
    /// Unity calls this once her renderer is no longer seen by any camera, which puts the platform
    /// back where Start found it.
    /// </summary>
    void OnBecameInvisible()
    {
        m_ptrPlatform.transform.position = m_v3PlatformActualPosition;
    }
    #region EVENT EXECUTION
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_DIED, this);
    }
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_DIED, this);
    }
    public void EventHandlerCallBack(EventId type, System.Object data)
    {
        switch (type)
        {
            
            case EventId.EVENT_RIGBY_DIED:
            case EventId.EVENT_ENVIRONMENT_STOPMOVEMENT:
            case EventId.EVENT_NEXT_LEVEL:
            case EventId.EVENT_REPLAY_LEVEL:
                // ResetValues runs first so the camera return and magnet switch-off still happen
                // if she is removed before reaching the peak. NEXT_LEVEL is listed, but
                // RegisterEvents does not register it.
                ResetValues();
                Destroy(this.gameObject);
                break;
        }
    }
    #endregion
}
