/*
 * Runs a short-lived power-up that, when told of a hit, shows a mirrored three-frame lightning
 * bolt, plays a keyboard scale animation and a zap sound, and hides the struck obstacle's sprites
 * on the last frame. PlayAnimation only arms flags. Update then calls BoltAnimation, which passes
 * control through Invoke to ChangeBoltTexture and then to PlayNextAnim (back to Update) or
 * DisableBolt. The object removes itself after ten seconds or on a replay or stop-movement event,
 * and reports its spawn and destruction through the shared EventHandler.
 */
using UnityEngine;

public class KeyboardPowerUp : MonoBehaviour, EventListener
{
    private Texture m_defaultBoltTexture;
    public Texture m_boltTexture2;
    public GameObject m_ptrKeyboard;
    public GameObject m_ptrBolt;
    private GameObject m_ptrHitGameObject;
    
    private int m_iBoltIndex = 0;
    private bool m_bPlayBoltAnim = false;
    private bool m_bAnimCompleted = true;


    //Use this for initialization
    void Start()
    {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_SPAWNED, "Keyboard");
        m_ptrBolt.SetActive(false);
        // Bolt1's texture becomes the default for every frame, so BoltAnimation can restore
        // whichever frame ChangeBoltTexture switched to m_boltTexture2.
        m_defaultBoltTexture = m_ptrBolt.transform.FindChild("Bolt1").renderer.material.mainTexture;
        
        Destroy(this.gameObject, 10.0f);

        RegisterEvents();
    }

    

    //Update is called once per frame
    void Update()
    {
        // BoltAnimation clears m_bPlayBoltAnim and only PlayNextAnim sets it again, so each bolt
        // frame starts once, about 0.06 s apart, rather than every frame.
        if (m_bPlayBoltAnim && !m_bAnimCompleted)
        {
            BoltAnimation();
        }
    }

    public void PlayAnimation(Vector3 pos,GameObject hitObject)
    {
        if (pos.x < 0)
            m_ptrBolt.transform.localScale = new Vector3(-0.9f, 1, 1);
        else
            m_ptrBolt.transform.localScale = new Vector3(0.9f, 1, 1);

        
        // A second call during a running bolt replaces this object, so the sprites hidden on the
        // last frame belong to the latest hit.
        m_ptrHitGameObject = hitObject;
        m_bPlayBoltAnim = true;
        m_bAnimCompleted = false;
        m_ptrBolt.SetActive(true);
        KeyBoardMechanics();



        AudioSource ptrSound = SoundManager.SharedInstance.PlayClip("Audio/zzap", 1);
        ptrSound.mute = !GetPanels.g_bSoundOn;
    }
    void KeyBoardMechanics()
    {
        m_ptrKeyboard.animation.Play("KeyboardScaleAnim");
    }
    void BoltAnimation()
    {

        // The index runs 1, 2, 3. A finished run leaves it at 3, so it wraps to 0 here and the
        // increment below starts again at Bolt1.
        if (m_iBoltIndex == 3)
            m_iBoltIndex = 0;
        for (int i = 0; i < m_ptrBolt.transform.childCount; i++)
        {
            m_ptrBolt.transform.GetChild(i).gameObject.SetActive(false);
        }
        m_bPlayBoltAnim = false;
        m_iBoltIndex++;
        
        GameObject currBolt = m_ptrBolt.transform.FindChild("Bolt"+m_iBoltIndex).gameObject;
        currBolt.SetActive(true);
        
        currBolt.renderer.material.mainTexture = m_defaultBoltTexture;

        if (m_iBoltIndex == 3)
        {
            // When the hit object is a "Collider" child, the sprites to hide are its siblings
            // under the shared parent.
            if (m_ptrHitGameObject.name.Contains("Collider"))
            {
                foreach (Transform child in m_ptrHitGameObject.transform.parent)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
            }
            else
            {
                foreach (Transform child in m_ptrHitGameObject.transform)
                {
                    if (child.GetComponent<UISprite>() != null)
                    {
                        child.GetComponent<UISprite>().enabled = false;
                    }
                }
            }
        }

        // Trace: Bolt1 is shown, 0.03 s later its texture swaps, and 0.03 s after that
        // PlayNextAnim rearms Update for Bolt2. After Bolt3's swap, DisableBolt ends the run
        // instead.
        Invoke("ChangeBoltTexture", 0.03f);
    }

    void ChangeBoltTexture()
    {
        GameObject currBolt = m_ptrBolt.transform.FindChild("Bolt"+m_iBoltIndex).gameObject;
        currBolt.renderer.material.mainTexture = m_boltTexture2;
        if (m_iBoltIndex == 3)
            Invoke("DisableBolt", 0.03f);
        else
            Invoke("PlayNextAnim", 0.03f);
    }

    void PlayNextAnim()
    {
        m_bPlayBoltAnim = true;
    }
    void OnDestroy()
    {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_DESTROYED, null);
        UnRegisterEvents();
    }

    void DisableBolt()
    {
        m_bAnimCompleted = true;
        m_ptrBolt.SetActive(false);
    }

    #region EVENT EXECUTION
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, this);
    }
    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, this);
    }

    public void EventHandlerCallBack(EventId type, System.Object data)
    {
        switch (type)
        {

            // RegisterEvents registers only the replay and stop-movement ids, but any of the four
            // listed ids destroys the power-up.
            case EventId.EVENT_RIGBY_DIED:
            case EventId.EVENT_ENVIRONMENT_STOPMOVEMENT:
            case EventId.EVENT_NEXT_LEVEL:
            case EventId.EVENT_REPLAY_LEVEL:
                Destroy(this.gameObject);
                break;
        }
    }
    #endregion
}
