/*
 * Bobs the parent transform between two heights while in the Stationery stage, which
 * SetStage(Started) enters at once while scheduling DestroyNearbyObjects nine seconds later. That
 * call removes one spawned obstacle and picks another for Update to watch. When the watched one
 * loses its "obstacles" tag, or a handled event arrives, the stage becomes Finished and the object
 * is destroyed. OnDestroy then turns the power-up off on the parent's Rigby and drops the
 * listeners.
 */
using UnityEngine;

public class BabyDuckPowerUp : MonoBehaviour, EventListener
{
	public enum EStage
	{
		None = 0,
		Started,
		Stationery,
		Finished,
		Count
	}

	private bool start = false;
	private EStage m_eCurStage;
	private Vector3 m_v3ReqdPos;
	private Vector3 m_v3UpperPosition;
	private Vector3 m_v3LowerPosition;
	private Transform m_tRigbyTransform;
	private Transform m_tEndObstacle = null;
	private float dist;

	private float speed = 40.0f;

	void Start()
	{
		m_tEndObstacle = null;
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_SPAWNED, "BabyDuck");

		m_tRigbyTransform = transform.parent;
		float fVerticalDisplacement = 50.0f;

		// The bob range is fixed in world space: the top is y = 400 at the parent's starting x and
		// z, and the bottom is 50 units lower at y = 350.
		m_v3UpperPosition = new Vector3(m_tRigbyTransform.position.x,400,m_tRigbyTransform.position.z);
		m_v3LowerPosition = m_v3UpperPosition - new Vector3(0, fVerticalDisplacement, 0);

		m_v3ReqdPos = m_v3UpperPosition;

		RegisterEvents();
	}

	void Update()
	{
		UpAndDownMovement();

		if(m_tEndObstacle != null && m_tEndObstacle.tag != "obstacles")
		{
			// A tunnel gets half a second before the finish, while any other obstacle ends the
			// power-up at once.
			if(!m_tEndObstacle.name.ToLower().Contains("tunnel"))
				FinishBabyDuckPowerUp();
			else
				Invoke("FinishBabyDuckPowerUp",0.5f);
		}
	}

	public void SetStage(EStage stage)
	{
		if (m_eCurStage == stage)
			return;
		
		m_eCurStage = stage;
		
		switch (stage)
		{		
			case EStage.Started:
				SetStage(EStage.Stationery);
				Invoke("DestroyNearbyObjects",9.0f);
				break;
				
			case EStage.Stationery:
				break;
			
			case EStage.Finished:
				Destroy(gameObject);
				break;
		}
	}

	void DestroyNearbyObjects()
	{
		// Runs a single pass, so the list must hold at least four entries: index 2 becomes the
		// watched end obstacle, and index 3 is removed, counted off and destroyed unless its name
		// contains "golf".
		for(int i=0;i<1;i++)
		{
			m_tEndObstacle = ObstacleSpawner.m_pszISpawnedObstacleList[2];

			Transform dmgObject = ObstacleSpawner.m_pszISpawnedObstacleList[3];
			if(!dmgObject.name.ToLower().Contains("golf"))
			{
				ObstacleSpawner.m_pszISpawnedObstacleList.Remove(dmgObject);
				ObstacleSpawner.g_iObstaclePresent -=1;
				Destroy(dmgObject.gameObject);
			}
		}
	}

	void FinishBabyDuckPowerUp()
	{
		SetStage(EStage.Finished);
	}

	void OnDestroy()
	{
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_DESTROYED, null);
		Rigby rigby = transform.parent.GetComponent<Rigby>();

		rigby.DisablePowerUp();
		UnRegisterEvents();
	}

	void UpAndDownMovement()
	{
		if(m_eCurStage != EStage.Stationery)
			return;

		if(!start)
		{
			start = true;
		}
		// dist is the absolute height gap to the target, measured before this frame's move; when
		// the heights are equal it keeps its last value.
		if(transform.parent.position.y > m_v3ReqdPos.y)
			dist = transform.parent.position.y - m_v3ReqdPos.y;
		else if(transform.parent.position.y < m_v3ReqdPos.y)
			dist = m_v3ReqdPos.y - transform.parent.position.y;

		// Scaling the Lerp factor by speed/dist makes each step about speed × deltaTime, a steady
		// 40 units per second: with dist = 50 and deltaTime = 0.02, t = 0.016 and the step is 0.8.
		// At dist 0 the factor is infinite and Mathf.Lerp clamps it to 1.
		transform.parent.position = new Vector3(transform.parent.position.x,Mathf.Lerp(transform.parent.position.y,m_v3ReqdPos.y,Time.deltaTime * (speed/dist)),transform.parent.position.z);
		transform.parent.position = new Vector3(transform.parent.position.x,Mathf.Clamp(transform.parent.position.y,0,m_v3UpperPosition.y),transform.parent.position.z);

		// Within one unit of the target, the target swaps to the other end and dist is recomputed,
		// so the next frame heads back the other way.
		if(dist < 1.0f)
		{
			if(m_v3ReqdPos == m_v3UpperPosition)
				m_v3ReqdPos = m_v3LowerPosition;
			else
				m_v3ReqdPos = m_v3UpperPosition;

			if(transform.parent.position.y > m_v3ReqdPos.y)
				dist = transform.parent.position.y - m_v3ReqdPos.y;
			else if(transform.parent.position.y < m_v3ReqdPos.y)
				dist = m_v3ReqdPos.y - transform.parent.position.y;
		}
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
				CancelInvoke("FinishBabyDuckPowerUp");
				FinishBabyDuckPowerUp();
				break;
		}
	}
	#endregion
}
