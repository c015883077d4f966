/*
 * Drives the horizontal scroll speed of four background sprite layers, all found inside one
 * instantiated prefab, in response to game events. Construction loads the prefab, looks up the
 * layer children and registers for six events. The event callback sets a stopped flag, a base
 * speed and the deceleration counters. The per-frame Update either drives the layers at the base
 * speed or, once stopped, lowers that speed frame by frame to a minimum. Destroy removes the same
 * six registrations.
 */
using System;
using UnityEngine;

/// <summary>
/// Parallax controller.
/// </summary>
public class ParallaxController : EventListener
{
	private OTFilledSprite m_ptrICity;
	private OTFilledSprite m_ptrITrees;
	private OTFilledSprite m_ptrIPath;
	private OTFilledSprite m_ptrISky;

	private GameObject  m_ptrIBackGround;
	/// <summary>
	/// Base speed fed to SetSpeed(float). Every handled event resets it to Main.g_fMaxMoveSpeed, so
	/// the 800 only holds until the first event.
	/// </summary>
	private float               m_fMoveSpeed   = 800f;

	private bool                m_bMovementStopped;
	/// <summary>
	/// Deceleration rate per unit of counter per second. m_iMinSpeed is never assigned here, so it
	/// keeps the int default of 0.
	/// </summary>
	private int                 m_iSpeedDx     = 100;
	private int                 m_iMinSpeed    ;
	
	private float               counter = 0;
	private float               counterSpeed = 1.0f;

	/// <summary>
	/// Initializes a new instance of the <see cref="ParallaxController"/> class.
	/// </summary>
	public ParallaxController()
	{
		Init();
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		// The child lookups below depend on the loaded prefab having children named city, trees,
		// path and sky, each with an OTFilledSprite.
		m_ptrIBackGround    = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Enviornment/Background")) as GameObject;

		m_ptrICity          = m_ptrIBackGround.transform.FindChild("city").gameObject.GetComponent<OTFilledSprite>();
		m_ptrITrees         = m_ptrIBackGround.transform.FindChild("trees").gameObject.GetComponent<OTFilledSprite>();
		m_ptrIPath          = m_ptrIBackGround.transform.FindChild("path").gameObject.GetComponent<OTFilledSprite>();
		m_ptrISky           = m_ptrIBackGround.transform.FindChild("sky").gameObject.GetComponent<OTFilledSprite>();
		
	
		
		RegisterEvents();
	}

	/// <summary>
	/// Sets the speed.
	/// </summary>
	/// <param name="envSpeed">Env speed.</param>
	private void SetSpeed(float envSpeed)
	{
		// Layer speeds scale with the ratio of envSpeed to the maximum. At envSpeed equal to the
		// maximum, sky scrolls 0.6, city 2.4, trees 4.8 and path 16 × 0.56 = 8.96. At half the
		// maximum, each value is halved: 0.3, 1.2, 2.4 and 4.48.
		float speedFactor = envSpeed / Main.g_fMaxMoveSpeed;
		
		m_ptrISky.scrollSpeed   = new Vector2( 1 * speedFactor * 0.60f, 0);
		m_ptrICity.scrollSpeed  = new Vector2( 4 * speedFactor * 0.60f, 0);
		m_ptrITrees.scrollSpeed = new Vector2( 8 * speedFactor * 0.60f, 0);
		m_ptrIPath.scrollSpeed  = new Vector2( 16 * speedFactor * 0.56f, 0);
	}

	/// <summary>
	/// Registers the events.
	/// </summary>
	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP,         this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME,      				   this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NEXT_LEVEL,    					   this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL,    				   this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_DIED,      				   this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_GAMEOVER,			   this);
	}

	/// <summary>
	/// Uns the register events.
	/// </summary>
	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP,        this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME,         				  this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEXT_LEVEL,        				  this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL,       				  this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_DIED,        				  this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_GAMEOVER,			  this);
	}

	/// <summary>
	/// Events the handler call back.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="data">Data.</param>
	public void EventHandlerCallBack(EventId type, object data)
	{
		// Stop events set the flag and restart the counter, so the slowdown in SetSpeed() begins
		// from full speed. Start, next level and replay clear the flag and apply full speed at
		// once. Game over has no case and changes nothing.
		switch(type)
		{
		case EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP:
			m_bMovementStopped  = true;
			m_fMoveSpeed		= Main.g_fMaxMoveSpeed;
			counter				= 0;
			counterSpeed		= 1.0f;
			break;
		case EventId.EVENT_START_GAME:
			m_bMovementStopped  = false;
			m_fMoveSpeed		= Main.g_fMaxMoveSpeed;
			counter				= 0;
			SetSpeed(m_fMoveSpeed);
			break;
		case EventId.EVENT_NEXT_LEVEL:
			m_bMovementStopped  = false;
			m_fMoveSpeed		= Main.g_fMaxMoveSpeed;
			SetSpeed(m_fMoveSpeed);
			break;
		case EventId.EVENT_REPLAY_LEVEL:
			m_bMovementStopped  = false;
			m_fMoveSpeed		= Main.g_fMaxMoveSpeed;
			SetSpeed(m_fMoveSpeed);
			break;
		case EventId.EVENT_RIGBY_DIED:
			m_bMovementStopped  = true;
			m_fMoveSpeed		= Main.g_fMaxMoveSpeed;
			// Death uses a tenth of the counter step of an immediate stop, so the layers slow more
			// gradually.
			counterSpeed		= 0.1f;
			counter				= 0;			
			break;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public void Update()
	{
		
		// Texture scales are reapplied on every frame, before any speed logic.
		m_ptrICity.gameObject.renderer.material.SetTextureScale("_MainTex", new Vector2(2.965599f, 1.4f));
		m_ptrITrees.gameObject.renderer.material.SetTextureScale("_MainTex", new Vector2(2.946666f, 1.15f));
		m_ptrIPath.gameObject.renderer.material.SetTextureScale("_MainTex", new Vector2(2.917436f, 0.96f));
		

		if(!Main.g_pauseGame)
		{
			if(!m_bMovementStopped)
			{
				m_ptrICity.enabled  = true;
				m_ptrITrees.enabled = true;
				m_ptrIPath.enabled  = true;
				m_ptrISky.enabled   = true;
				
				// While moving, the layers are re-enabled and driven at the base speed on every
				// frame.
				SetSpeed(m_fMoveSpeed);
			}
			
			// This call returns at once unless movement is stopped, so it only acts during a
			// slowdown.
			SetSpeed();
		}
		else
		{
			// Pausing sets the layers to zero speed; the deceleration waits for the resume.
			SetSpeed(0);
		}
	}

	/// <summary>
	/// Sets the speed.
	/// </summary>
	private void SetSpeed()
	{
		if(!m_bMovementStopped)
			return;

		// The counter grows by counterSpeed on each frame, so the decrement grows too. With
		// counterSpeed 1 and deltaTime 0.02, frame one subtracts 100 × 1 × 0.02 = 2 and frame two
		// subtracts 4. Once the speed is at or below the minimum, the else branch pins it there.
		if(m_fMoveSpeed > m_iMinSpeed)
		{
			counter += counterSpeed;
			m_fMoveSpeed -= m_iSpeedDx * counter * Time.deltaTime;
		}
		else
		{
			m_fMoveSpeed = m_iMinSpeed;
		}

		SetSpeed(m_fMoveSpeed);
	}

	public void Destroy()
	{
		UnRegisterEvents();
	}
}
