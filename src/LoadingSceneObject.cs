/*
 * Scrolls three bush textures sideways each frame. On start it sets a default sound preference and
 * starts the looping music, muted to match that preference.
 */
using UnityEngine;

public class LoadingSceneObject : MonoBehaviour
{
	Material m_IMat0;
	Material m_IMat1;
	Material m_IMat2;
	public GameObject m_ptrBushes1;
	public GameObject m_ptrBushes2;
	public GameObject m_ptrBushes3;
	public float m_fScrollSpeed = 1f;
	
	void Start()
	{
		m_IMat0 = m_ptrBushes1.transform.renderer.material;
		m_IMat1 = m_ptrBushes2.transform.renderer.material;
		m_IMat2 = m_ptrBushes3.transform.renderer.material;
       
        if (!PlayerPrefs.HasKey("SoundOn"))
        {
            PlayerPrefs.SetInt("SoundOn", 0);
            PlayerPrefs.Save();
        }
		
		// The music is started only when no object with this name exists yet.
		GameObject audiosrc = GameObject.Find("Audio: Audio/zloop1");
		if(audiosrc == null)
		{
            // Preference 1 means muted, so g_bSoundOn is true only for 0.
            GetPanels.g_bSoundOn = (PlayerPrefs.GetInt("SoundOn") == 1) ? false : true;
        AudioSource audio = SoundManager.SharedInstance.PlayClip("Audio/zloop1",1,true);
        audio.mute = !GetPanels.g_bSoundOn;
        }
        
	}
	
	// Update is called once per frame
	void Update () 
	{
		Scroll(m_IMat0);
		Scroll(m_IMat1);
		Scroll(m_IMat2);
	}
	
	void Scroll(Material mat)
	{
		float offset = mat.mainTextureOffset.x + (m_fScrollSpeed * Time.deltaTime);
        // Wraps the offset back below 1; for example 0.98 + 0.05 = 1.03 becomes 0.03. The y offset
        // is always reset to 0.
        if (offset > 1)
            offset--;
		
		mat.mainTextureOffset = new Vector2(offset, 0);
	}
}
