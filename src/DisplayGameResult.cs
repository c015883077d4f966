using UnityEngine;

public class DisplayGameResult : MonoBehaviour {
    /// <summary>
    /// 1-based index of the next star to show. It is static, so it persists across instances until
    /// OnDisable resets it to 1. Stars are shown while it is at most m_StarsWon.
    /// </summary>
    static int m_StarCount = 1;
    public static int m_StarsWon;
    
    /// <summary>
    /// One score per star, read with index m_StarCount - 1.
    /// </summary>
    public static int[] m_iScore = new int[3];

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable() {
        //update the current level
        int iCurrentlevel = PlayerPrefs.GetInt("currentLevel");
        // Progress moves up by one at most per call. Example: stored 3, level 3 gives 4 > 3, so 4
        // is saved; stored 5 is left alone.
        if (GameController.g_iCurrentLevel + 1 > iCurrentlevel) {
            iCurrentlevel += 1;
            PlayerPrefs.SetInt("currentLevel", iCurrentlevel);
            PlayerPrefs.Save();
        }

        // Hides all three stars first, so the animation reveals them one by one.
        GameObject.Find("stars_1").transform.FindChild("starsenable").GetComponent<UISprite>().enabled = false;
        GameObject.Find("stars_2").transform.FindChild("starsenable").GetComponent<UISprite>().enabled = false;
        GameObject.Find("stars_3").transform.FindChild("starsenable").GetComponent<UISprite>().enabled = false;
        this.PlayCameraAnimation();
    }
    
    void OnDisable() {
        m_StarCount = 1;
    }

    public void PlayStarAnimation() {
        // Stops once the count passes m_StarsWon. Each call shows one star and its score, then
        // advances.
        if (m_StarCount <= m_StarsWon) {
            GameObject ptrStarObj = GameObject.Find("stars_" + m_StarCount.ToString()).transform.FindChild("starsenable").gameObject;
            GameObject scoreObj = GameObject.Find("lbl_scoreCount");
            scoreObj.GetComponent<UILabel>().text = m_iScore[m_StarCount - 1].ToString();
            switch (m_StarCount) {
                case 1:
                    scoreObj.GetComponent<UILabel>().color = new Color32(255, 116, 0, 255);
                    break;
                case 2:
                    scoreObj.GetComponent<UILabel>().color = new Color32(255, 70, 0, 255);
                    break;
                case 3:
                    scoreObj.GetComponent<UILabel>().color = new Color32(255, 32, 32, 255);
                    break;
            }//Switch ends
            if (ptrStarObj == null)
                return;
            AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zslam", 1.0f);
            source.mute = !(GetPanels.g_bSoundOn);
            ptrStarObj.GetComponent<UISprite>().enabled = true;
            ptrStarObj.animation.Play();
            scoreObj.GetComponent<UILabel>().enabled = true;
            scoreObj.animation.Play();
            m_StarCount += 1;
        }//if(m_StarCount <= m_StarsWon) ends
    }//PlayStarAnimation ends
    /// <summary>
    /// Blend layers the shake over any clip each camera is already playing.
    /// </summary>
    public void PlayCameraAnimation() {
        if (m_StarCount <= m_StarsWon) {
            Camera[] nCameras = Camera.allCameras;
            foreach (Camera camera in nCameras) {
                if (camera.GetComponent<Animation>() != null) {
                    if (camera.animation.GetClip("CameraShake") != null) {
                        camera.animation.Blend("CameraShake");
                    }
                    if (camera.animation.GetClip("GUICameraShake") != null) {
                        camera.animation.Blend("GUICameraShake");
                    }
                }
            }
        }//if(m_StarCount <= m_StarsWon) ends
    }
}
