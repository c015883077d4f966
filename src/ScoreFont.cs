/*
 * Shows floating score text. SetValues plays a bonus sound, which is muted when sound is off,
 * starts the child's FontAnimation and writes the score into the child's TextMesh. The object
 * removes itself two seconds later, or at once on a level replay. It registers for the replay
 * event in Start and unregisters in OnDestroy.
 */
using UnityEngine;

public class ScoreFont : MonoBehaviour, EventListener {

	// Use this for initialization
	void Start () {
        RegisterEvents();
	}

    void OnDestroy() { 
        UnRegisterEvents();
    }

    public void RegisterEvents() {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
    }

    public void UnRegisterEvents() { 
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);  
    }

    public void EventHandlerCallBack(EventId type, object data) {
        switch (type) {
            case EventId.EVENT_REPLAY_LEVEL:
                Destroy(this.gameObject);
                break;
            default:
                break;
        }//Switch ends
    }

    public void SetValues(int score){
        // Scheduled first, so the two-second lifetime is already set even if a later step in this
        // method throws.
        Destroy(this.gameObject, 2.0f);
        AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbonus", 0.5f);
        source.mute = !(GetPanels.g_bSoundOn);
        GameObject obj = transform.GetChild(0).gameObject;
        obj.animation.Play("FontAnimation");
        TextMesh txt = obj.GetComponent<TextMesh>();
        txt.text = "" + score;
        float fXvalue = Random.Range(-550, -650);
	}
}
