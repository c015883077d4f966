using UnityEngine;

public class Instruction : MonoBehaviour {
    //Different instruction text images for swipe to move, jumping to move, double jump to move
    public enum EInstruction {
        None = 0,
        Slide,
        Jump,
        DoubleJump,
        Count,
    };
    /// <summary>
    /// Keeps Update from queuing a new EnableBlink every frame; the texture toggles once every 0.3
    /// s.
    /// </summary>
    private bool m_bBlink = true;
    // Use this for initialization
    void Start() {
        // The instruction blinks for 5 s and then removes itself.
        Destroy(gameObject, 5.0f);
        AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbegin2", 1.0f);
        source.mute = !(GetPanels.g_bSoundOn);
    }

    // Update is called once per frame
    void Update() {
        Blink();
    }
    void Blink() {
        if (m_bBlink) {
            if (guiTexture.enabled)
                guiTexture.enabled = false;
            else
                guiTexture.enabled = true;

            m_bBlink = false;

            Invoke("EnableBlink", 0.3f);
        }
    }
    void EnableBlink() {
        m_bBlink = true;
    }
}
