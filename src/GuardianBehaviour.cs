/*
 * Raises a sprite to one height and then a higher one, about every 0.3 seconds dropping an
 * explosion ahead of it along a 51-degree line. Each explosion also moves an invisible trigger
 * box, whose GuardianTrigger knocks out obstacles. Update runs the stage logic until m_bJumpedDown
 * is set; after that the sprite only slides left. OnDestroy removes the box and the explosion
 * parent 0.7 seconds later.
 */
using UnityEngine;

public class GuardianBehaviour : MonoBehaviour, EventListener
{
	private const int FIRE_ANGLE = 51;
	private const int EXPLOSION_DEPTH = -12;
	private const int X_MAX_POSITION = 450;
	public enum EGuardianStages
	{
		NONE = -1,
		FLYIN = 0,
		RANDOM,
		COUNT
	}

	private EGuardianStages m_eGuardianStages;
	private bool m_bExplode = true;
	private bool m_bJumpedUp;
	private bool m_bJumpedDown;
	private GameObject m_ptrExplosionParent;
	public Vector3 m_v3ExplosionPosition;
	private GameObject m_ptrTriggerObject;
	private bool m_bEnableExplosion;
	private bool m_bPowerUpDisabled;
	/// <summary>
	/// Fixed ground reference: the two stage targets sit 300 and 800 units above it, and explosions
	/// land 50 units below it.
	/// </summary>
	readonly Vector3 m_v3MuscleManPosition = new Vector3(-450f, -228f , -11f);

	void Start()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_SPAWNED, "Guardian");

		m_ptrExplosionParent = new GameObject();
		m_ptrExplosionParent.name = "ExplosionParticleParent";
		m_eGuardianStages = EGuardianStages.FLYIN;
		transform.position = new Vector3(-X_MAX_POSITION, -510, 0);

		gameObject.GetComponent<OTAnimatingSprite>().depth = EXPLOSION_DEPTH;
		Invoke("ExplosionEnable", 0.3f);
		TriggerObjectSetUp();
		RegisterEvents();
	}

	void TriggerObjectSetUp()
	{
		m_ptrTriggerObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
		m_ptrTriggerObject.name = "ExplosionBox";
		m_ptrTriggerObject.AddComponent<GuardianTrigger>();
		m_ptrTriggerObject.renderer.enabled = false;
		m_ptrTriggerObject.transform.localScale = new Vector3(100, 100, 50);
	}

	void GuardianActions()
	{
		switch (m_eGuardianStages)
		{
		case EGuardianStages.FLYIN:
			// Each frame the sprite covers 2 × deltaTime of the gap to (-450, 72, -11); within 10
			// units, RANDOM starts a second later.
			if (Vector3.Distance(m_v3MuscleManPosition + new Vector3(0f, 300f, 0f), transform.position) > 10)
			{
				transform.position = Vector3.Lerp(transform.position, m_v3MuscleManPosition + new Vector3(0f, 300f, 0f), 2 * Time.deltaTime);
			}
			else
			{
				Invoke("ChangeStage", 1);
			}
			break;
		case EGuardianStages.RANDOM:
		
			if(Vector3.Distance((m_v3MuscleManPosition + new Vector3(0f, 800f, 0f)), transform.position) > 2 && !m_bJumpedUp)
			{
				transform.position = Vector3.Lerp(transform.position, m_v3MuscleManPosition + new Vector3(0f, 800f, 0f), 0.7f * Time.deltaTime);
			}
			else
			{
				// Reached once, because after m_bJumpedDown is set Update stops calling
				// GuardianActions, so the delayed Destroy, the MoveBomb unparent and the disable
				// each happen a single time.
				m_bJumpedDown = true;
				Destroy(this.gameObject, 1);
				UnParentMoveBomb();
				DisablePowerUp();

			}
				break;
		}
	}

	Vector3 ExplosionPointPosition()
	{
		// After DisablePowerUp the box no longer moves, so every later explosion appears at its
		// last position.
		if (m_bPowerUpDisabled)
		{
			return m_ptrTriggerObject.transform.position;
		}
		float xDistance;
		// Projects from the sprite down to ground height along a 51-degree slope. At (-450, 72),
		// the 300-unit drop divided by tan 51° ≈ 1.235 gives x ≈ -207, so the explosion lands at
		// (-137, -278) and the box at (-237, -278).
		xDistance = transform.position.x - ((m_v3MuscleManPosition.y - transform.position.y) / Mathf.Tan(FIRE_ANGLE * Mathf.Deg2Rad));
		Vector3 v3ExplosionTilePosition = new Vector3(xDistance + 70, m_v3MuscleManPosition.y - 50, EXPLOSION_DEPTH);
		m_ptrTriggerObject.transform.position = v3ExplosionTilePosition - new Vector3(100.0f, 0f, 0f);	
		return v3ExplosionTilePosition;
	}
	
	void ChangeStage()
	{
		m_eGuardianStages = EGuardianStages.RANDOM;
	}
	void Update()
	{	
		if (m_bJumpedDown)
		{
			transform.Translate(Vector3.left * Time.deltaTime * Main.g_fMaxMoveSpeed);
		}
		else
		{
			GuardianActions();
		}

		if (m_ptrExplosionParent)
		{
			// Explosions are children of this object, so they drift left at a fifth of
			// g_fMaxMoveSpeed.
			m_ptrExplosionParent.transform.Translate(Vector3.left * Time.deltaTime * Main.g_fMaxMoveSpeed / 5);
		}
		InstantiateExplosion();
	}

	void ExplosionEnable()
	{
		m_bEnableExplosion = true;
	}

	void EnableExplosion()
	{
		m_bExplode = true;
	}

	void InstantiateExplosion()
	{
		if (!m_bEnableExplosion)
		{
			return;
		}
		// m_bExplode is cleared here and set again 0.3 seconds later, which spaces the explosions;
		// m_bEnableExplosion holds off the first one until 0.3 seconds after Start.
		if (m_bExplode)
		{
			m_bExplode = false;
			Invoke("EnableExplosion", 0.3f);
			GameObject o = Instantiate(Resources.Load("Prefabs/AnimationObjects/Explosion")) as GameObject;
			o.transform.parent = m_ptrExplosionParent.transform;
			o.transform.position = ExplosionPointPosition();
			Destroy(o, 1);
		}
	}

	void UnParentMoveBomb()
	{	
		// Expects a MoveBomb in the scene; with none, the cast gives null and the next call
		// throws.
		MoveBomb pMoveBomb = FindObjectOfType(typeof(MoveBomb)) as MoveBomb;
		pMoveBomb.Unparent();
	}

	void DisablePowerUp()
	{
		m_bPowerUpDisabled = true;
		UnRegisterEvents();
	}
	void OnDestroy()
	{
		if (Camera.main)
		{
			Camera.main.animation.Play("GuardianJumpReturn");
		}
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_DESTROYED, null);
		Destroy(m_ptrTriggerObject, 0.7f);
		// Destroying the parent also removes any explosions still under it.
		Destroy(m_ptrExplosionParent, 0.7f);
		UnRegisterEvents();
	}

	#region Interface_Functions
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
	public void EventHandlerCallBack(EventId type, object data)
	{
		switch(type)
		{
		case EventId.EVENT_RIGBY_DIED:
		case EventId.EVENT_ENVIRONMENT_STOPMOVEMENT:
		case EventId.EVENT_NEXT_LEVEL:
		case EventId.EVENT_REPLAY_LEVEL:
			m_bJumpedDown = true;
			DisablePowerUp();
			Destroy(gameObject);
			break;
		}
	}
	#endregion
}
