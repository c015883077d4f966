using UnityEngine;

public class PlayHitFx : MonoBehaviour {

	public GameObject m_ptrRigby;
	
	UISprite	  m_Sprite;
	float		  m_fTimer;
	int			  m_iCurrentFrame;

	// Awake runs before the first OnEnable, which comes at the scene's load.
	void Awake () {
		m_iCurrentFrame = 1;
		m_fTimer = 0.0f;
		m_Sprite = GetComponent<UISprite>();
	}
	
	void OnEnable()
	{
		// Shown 20 units to the right of m_ptrRigby each time it is enabled. At the scene's load
		// Rigby has not handed himself over yet.
		if (m_ptrRigby)
		{
			Vector3 tempPos = m_ptrRigby.transform.position;
			tempPos.x += 20;
			transform.position = tempPos;
		}
		m_iCurrentFrame = 1;
		m_fTimer = 0.0f;
		m_Sprite.spriteName = "HitEffect1";
	}
	
	// Update is called once per frame
	void Update () {
		m_fTimer += Time.deltaTime;
		// At most one frame advance per Update, every 0.02 s, so eight frames take at least 0.16
		// s.
		if(m_fTimer >= 0.02f)
		{
			// After the last frame it hides itself. OnEnable resets the timer for the next hit.
			if(m_Sprite.spriteName == "HitEffect8")
			{
				// Reset.
				m_Sprite.spriteName = "HitEffect1";
				m_iCurrentFrame = 1;
				gameObject.SetActive(false);
			}
			else
			{
				m_fTimer = 0.0f;
				m_iCurrentFrame++;
				m_Sprite.spriteName = "HitEffect"+m_iCurrentFrame;
			}
		}
	}
}
