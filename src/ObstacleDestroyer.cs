/*
 * Moves a trigger volume along with the running character and turns what it touches into smash
 * effects. Each object tagged "obstacles" gets its shadow and sprite children hidden, a clip and a
 * particle burst picked by a substring of its name, and the tag "ToBeDestroyed". Touching an
 * object whose name has "golf" raises the stop events instead. Events from EventHandler reset the
 * tutorial and death state, or sweep obstacles in bulk: every tagged obstacle through
 * DestroyAllObstacles, or spawned-list entries 1 to 6 through DestroySomeObstacles. A collision
 * sets a shake flag, Update applies the shake each frame while the flag is on, and an Invoke timer
 * clears it.
 */
using UnityEngine;

/// <summary>
/// Implements EventListener so EventHandler can call EventHandlerCallBack. Start registers the
/// listener and OnDestroy removes it.
/// </summary>
public class ObstacleDestroyer : MonoBehaviour , EventListener {

	/// <summary>
	/// The character whose position this object copies each frame. Start looks it up by name, and
	/// Update retries the lookup while it is still null.
	/// </summary>
	private GameObject m_ptrIMuscleMan = null ;
	private ParticleSystem m_ptrIParticleSystem = null ;
	/// <summary>
	/// Static, so both tutorial flags are shared by all instances and outlive this object. Each is
	/// set the first time its tutorial is queued and cleared on EVENT_START_GAME and
	/// EVENT_REPLAY_LEVEL.
	/// </summary>
	public static bool m_bCrateTutorial = false ;
	public static bool m_bTunnelTutorial = false ;

	/// <summary>
	/// The shake methods read these flags every frame. A collision sets them and a delayed Disable
	/// call clears them.
	/// </summary>
	private bool m_bEnableCameraShake = false ;
	private bool m_bEnableHeavyCameraShake = false ;
	private bool m_bEnableMinimalCameraShake = false ;
	/// <summary>
	/// Set by EVENT_RIGBY_DIED. While it is set, "golf" contacts are ignored, so the stop events
	/// are raised only once per run.
	/// </summary>
	private bool m_bPlayerDied = false ;

	void Start () {
		RegisterEvents () ;
		// Find returns null if the character has not been spawned yet. Update keeps retrying in
		// that case.
		m_ptrIMuscleMan = GameObject.Find ("CharacterRun(Clone)") ;
		// This ParticleSystem is the game's own type with SpawnParticles and EParticleType. It is
		// made with new, not taken from a component.
		m_ptrIParticleSystem = new ParticleSystem();
	}

	void CameraLightShake()
	{
		// Runs every frame while the flag is on and picks a new roll each time. Random.Range with
		// int arguments excludes its maximum, so rot_z is only ever -1 or 0 degrees.
		if( !m_bEnableCameraShake ) {
			return;	
		}

		if (Camera.main != null) {
			float rot_z = Random.Range(-1,1);
			Camera.main.transform.eulerAngles = new Vector3(0f,0f,rot_z);
			foreach ( Camera cam in Camera.allCameras ) { 
				// Only cameras that have an Animation component carrying this clip get it blended
				// in. Other cameras get only the roll set above, and only if they are the main
				// camera.
				if( cam.GetComponent<Animation>() != null && cam.animation.GetClip("GUILightCameraShake") != null ) {
					cam.animation.Blend("GUILightCameraShake");
				}
			}

		}
	}

	void CameraHeavyShake()
	{
		if (!m_bEnableHeavyCameraShake) {
				return;	
		}

		if (Camera.main != null) {
				// The int overload excludes the maximum, so the roll is a whole number from -3 to
				// 2.
				float rot_z = Random.Range (-3, 3);
				Camera.main.transform.eulerAngles = new Vector3 (0f, 0f, rot_z);
		}
	}

	void CameraMinimalShake()
	{
		if (!m_bEnableMinimalCameraShake) {
			return;
		}
		
		if (Camera.main != null) {
			// The float overload includes both ends, so the roll can be anything from -0.5 to 0.5
			// degrees.
			float rot_z = Random.Range(-0.5f ,0.5f );
			Camera.main.transform.eulerAngles = new Vector3(0f,0f,rot_z);
			foreach ( Camera cam in Camera.allCameras ) { 
				if( cam.GetComponent<Animation>() != null && cam.animation.GetClip("GUIMinimalCameraShake") != null ) {
					// Unlike the light shake, this uses Play rather than Blend, so the clip is
					// started instead of mixed with whatever is already running.
					cam.animation.Play("GUIMinimalCameraShake");
				}
			}

			
		}
	}

	/// <summary>
	/// Invoked 0.3 s after each obstacle hit. It zeroes the roll so the last random tilt does not
	/// stay on screen. Every hit queues its own timer, so the earliest pending timer ends the shake
	/// even if a later hit set the flag again.
	/// </summary>
	void DisableMinimalCameraShake()
	{
		m_bEnableMinimalCameraShake = false;
		if (Camera.main != null) {
			Camera.main.transform.eulerAngles = new Vector3(0f,0f,0f);
		}
	}

	/// <summary>
	/// Invoked 0.5 s after a propane hit. It ends the light shake and levels the main camera.
	/// </summary>
	void DisableCameraShake()
	{
		m_bEnableCameraShake = false ;
		Camera.main.transform.eulerAngles = new Vector3( 0f , 0f , 0f ) ;
	}



	void OnTriggerEnter( Collider hit )
	{

		// Only live obstacles are handled. The retag further down takes the object out of this
		// branch, so touching it again does not replay its effects.
		if ( hit.gameObject.tag == "obstacles" ) {
			// Lower-casing makes the substring tests case-insensitive. The first matching branch
			// wins, so "RockCrate" would take the rock branch. A name that matches none still gets
			// the minimal shake and the retag.
			string objName = ( hit.gameObject.name ).ToLower() ;
			// Every obstacle hit shakes the camera slightly for 0.3 s, whatever its kind.
			m_bEnableMinimalCameraShake = true ;
			Invoke("DisableMinimalCameraShake",0.3f);

			if( objName.Contains("vending"))
			{
				// Iterating a Transform visits only direct children. Only UISprite children whose
				// lower-case names contain "shadow" or "sprite" are hidden.
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				// PlayClip returns the AudioSource it started. Mute is applied to it right after,
				// from the global sound setting.
				AudioSource vendingSource = SoundManager.SharedInstance.PlayClip("Audio/zvending",0.5f,false);
				vendingSource.mute = !( GetPanels.g_bSoundOn ) ;
				// Particles appear at the obstacle's position. This path passes false as the last
				// argument, while the power sweep in DestroySomeObstacles passes true.
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Vending , hit.gameObject.transform.position, false ) ;
			}
			else if( objName.Contains("arcade"))
			{
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				AudioSource arcadeSource = SoundManager.SharedInstance.PlayClip("Audio/zarcade",0.5f,false);
				arcadeSource.mute = !( GetPanels.g_bSoundOn ) ;
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Arcade , hit.gameObject.transform.position, false ) ;
			}
			else if( objName.Contains("rock") ) 
			{
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				AudioSource rockSource = SoundManager.SharedInstance.PlayClip("Audio/zrock",0.5f,false);
				rockSource.mute = !( GetPanels.g_bSoundOn ) ;
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Rock , hit.gameObject.transform.position, false ) ;
			}
			else if( objName.Contains("trash") || objName.Contains("dust") )
			{
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				// Names containing "trash" or "dust" share the trash-can clip and particles.
				AudioSource trashSource = SoundManager.SharedInstance.PlayClip("Audio/ztrashcans",0.5f,false);
				trashSource.mute = !( GetPanels.g_bSoundOn ) ;
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.TrashCans , hit.gameObject.transform.position, false ) ;
			}
			else if ( objName.Contains("paint") ||objName.Contains("multiple")) 
			{
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				// Names containing "paint" or "multiple" share the paint-can clip and particles.
				AudioSource paintSource = SoundManager.SharedInstance.PlayClip("Audio/zpaintcans",0.5f,false);
				paintSource.mute = !( GetPanels.g_bSoundOn ) ;
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.PaintCans , hit.gameObject.transform.position, false ) ;
			}
			else if ( objName.Contains("fridge")  ) 
			{
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				AudioSource fridgeSource = SoundManager.SharedInstance.PlayClip("Audio/zfridge",0.5f,false);
				fridgeSource.mute = !( GetPanels.g_bSoundOn ) ;
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Fridge , hit.gameObject.transform.position, false ) ;
			}
			else if ( objName.Contains("sofa")   ) 
			{
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				AudioSource sofaSource = SoundManager.SharedInstance.PlayClip("Audio/zsofa",0.5f,false);
				sofaSource.mute = !( GetPanels.g_bSoundOn ) ;
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Sofa , hit.gameObject.transform.position, false ) ;
			}
			else if ( objName.Contains("propane") ) 
			{
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				// Propane uses the explosion clip. It is the only kind that also turns on the
				// light shake, for 0.5 s, on top of the minimal shake.
				AudioSource propaneSource = SoundManager.SharedInstance.PlayClip("Audio/zexplosion",0.5f,false);
				propaneSource.mute = !( GetPanels.g_bSoundOn ) ;
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Propane , hit.gameObject.transform.position, false ) ;
				m_bEnableCameraShake = true ;
				Invoke ("DisableCameraShake" , 0.5f ) ;
			}
			else if ( objName.Contains("crate")   ) 
			{
				foreach (Transform child in hit.gameObject.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				AudioSource crateSource = SoundManager.SharedInstance.PlayClip("Audio/zcrates",0.5f,false);
				crateSource.mute = !( GetPanels.g_bSoundOn ) ;
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Crate , hit.gameObject.transform.position, false ) ;
			}

			// The new tag keeps the object out of this trigger branch, out of the
			// DestroyAllObstacles search, and out of DestroySomeObstacles.
			hit.gameObject.tag = "ToBeDestroyed" ;

			// The child named "Collider" is destroyed after a 1 s delay rather than at once. The
			// obstacle object itself is not destroyed here.
			if( hit.transform.FindChild("Collider") != null ) {
				Destroy( hit.transform.FindChild("Collider").gameObject , 1f ) ;
			}

			// Tutorials run only in endless mode, and only until both have been shown. This reads
			// entry 2 of the spawned list, so it assumes the list holds at least three entries.
			if( LevelManager.m_bEndless ) {
				if(( !m_bCrateTutorial ) ||  ( !m_bTunnelTutorial ))
				{
					// An upcoming COUNTER obstacle queues the crate tutorial. The flag is set
					// before the 1 s delay, so further hits during that second do not queue it
					// again.
					if( ObstacleSpawner.m_pszISpawnedObstacleList[2].gameObject.GetComponent<Obstacle>().GetObstacleType() == EObstacleType.COUNTER && !m_bCrateTutorial ) {
						// Set at once, although ShowInstruction only fires one second later.
						ObstacleSpawner.g_bIsInstructionShowing = true ;
						m_bCrateTutorial = true ;
						Invoke ("ShowInstruction" , 1f ) ;
					} else if( ObstacleSpawner.m_pszISpawnedObstacleList[2].gameObject.GetComponent<Obstacle>().GetObstacleType() == EObstacleType.Tunnel && !m_bTunnelTutorial ) {
						ObstacleSpawner.g_bIsInstructionShowing = true ;
						Invoke ("ShowInstruction" , 1f ) ;
						m_bTunnelTutorial = true ;
						LevelManager.g_bIsTutorial = false;
						Main.g_bEndlessTutorialShown = true ;
					}
				}

			}
			

		} else if( hit.gameObject.name.Contains("golf") ) {
			// Collided with Rigby
			if( m_bPlayerDied ) {
				// After EVENT_RIGBY_DIED this path does nothing until a start or replay clears the
				// flag.
				return ;
			}
			float delay = 0 ;
			// The environment stops at once. In endless mode the result follows with no delay; in
			// other modes it follows after 2 s.
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP ,false) ;
			if( !LevelManager.m_bEndless ) {
				delay = 2f ;
			}
			Invoke ("ShowGameResult" , delay ) ;
		}
	}

	void ShowInstruction( )
	{
		// Sends the current level number as the event data.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_TUTORIAL_ENDLESS,GameController.g_iCurrentLevel ) ;
	}

	void ShowGameResult( )
	{
		// Fires the movement stop that the delayed result call is waiting for.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT ,false) ;
	}

	// Update is called once per frame
	void Update () {
		// Unity's bool conversion also treats a destroyed object as missing, so the name lookup
		// runs again.
		if( !m_ptrIMuscleMan ) {
			m_ptrIMuscleMan = GameObject.Find ("CharacterRun(Clone)") ;
		}
		if ( m_ptrIMuscleMan ) {
			// Copying the character's position keeps this trigger volume on the runner, so
			// OnTriggerEnter fires for whatever the runner reaches.
			transform.position = m_ptrIMuscleMan.transform.position ;
		}
		// Both shakes are polled every frame and each returns at once while its flag is off. The
		// heavy shake is not polled here.
		CameraLightShake () ;
		CameraMinimalShake () ;
	}

	void OnDestroy () {
		// Removes the same five events that RegisterEvents adds.
		UnRegisterEvents () ;
	}
	public void RegisterEvents() {
		// The five events handled in EventHandlerCallBack. The two lists must stay in step with
		// UnRegisterEvents.
		EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_DIED ,this ) ;
		EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME ,this ) ;
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL ,this ) ;
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DESTROY_OBSTACLES ,this ) ;
		EventHandler.SharedInstance().AddListener(EventId.EVENT_DESTROY_SOME_OBSTACLES ,this ) ;
	}


	public void UnRegisterEvents() {
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_DIED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DESTROY_OBSTACLES, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_DESTROY_SOME_OBSTACLES, this);
	}

	void DestroyAllObstacles()
	{
		// Only active objects still tagged "obstacles" are returned, so ones already hit
		// ("ToBeDestroyed") are left out.
		GameObject[] obstacles = GameObject.FindGameObjectsWithTag ("obstacles");  

		foreach ( GameObject obs in obstacles ) {
			string objName = ( obs.name ).ToLower() ;
			Vector3 obsPos = obs.transform.position ;
			// Obstacles with x below 1500 get particles. Farther ones get no particles, and only
			// tunnels and pipes among them have sprites hidden. This sweep plays no sound and
			// removes no colliders, but it retags every obstacle it finds.
			if( obsPos.x < 1500f ) {
				if( objName.Contains("vending"))
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					// Passes false as the last argument, as the collision path does.
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Vending , obs.transform.position, false ) ;
				}
				else if( objName.Contains("arcade"))
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Arcade , obs.transform.position, false ) ;
				}
				else if( objName.Contains("rock") ) 
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Rock , obs.transform.position, false ) ;
				}
				else if( objName.Contains("trash") || objName.Contains("dust") )
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.TrashCans , obs.transform.position, false ) ;
				}
				else if ( objName.Contains("paint")  || objName.Contains("multiple")) 
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.PaintCans , obs.transform.position, false ) ;
				}
				else if ( objName.Contains("fridge")  ) 
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Fridge , obs.transform.position, false ) ;
				}
				else if ( objName.Contains("sofa")   ) 
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Sofa , obs.transform.position, false ) ;
				}
				else if ( objName.Contains("propane") ) 
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Propane , obs.transform.position, false ) ;
				}
				else if ( objName.Contains("crate")   ) 
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
					m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Crate , obs.transform.position, false ) ;
				}
				else if ( objName.Contains("tunnel") || objName.Contains("pipe") )
				{
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") || ((child.name).ToLower()).Contains("enterance") ) {
								child.GetComponent<UISprite>().enabled = false ;
							}
						}
					}
				}

				obs.tag = "ToBeDestroyed" ;
			} else {
				if ( objName.Contains("tunnel") || objName.Contains("pipe") )
				{
					// Past x 1500, every UISprite child of a tunnel or pipe is hidden, whatever
					// its name.
					foreach (Transform child in obs.transform) {
						if( child.GetComponent<UISprite>() != null ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				obs.tag = "ToBeDestroyed" ;

			}
		}
	}

	public void DestroySomeObstacles()
	{
		// Example: with a spawned list of 4 entries, the loop visits entries 1, 2 and 3. With 10
		// entries it stops after entry 6.
		int i ;
		int count ;
		// This walks spawned list entries 1 to 6 inclusive and skips entry 0, stopping at the
		// list's end when it holds fewer.
		for( i = 1 , count = 6 ; i <= count && i < ObstacleSpawner.m_pszISpawnedObstacleList.Count ; i++) {
			GameObject obs = ObstacleSpawner.m_pszISpawnedObstacleList[i].gameObject ;
			// Obstacles already smashed or cleared are skipped.
			if( obs.tag == "ToBeDestroyed" || obs.tag == "DestroyedByPower" ) {
				continue ;
			}
			string objName = ( obs.name ).ToLower() ;
			if( objName.Contains("vending"))
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				// The child named "Collider" goes at once here, whereas a collision removes it
				// after a 1 s delay.
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				// The power sweep passes true as the last argument, where the collision and
				// DestroyAllObstacles paths pass false.
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Vending , obs.transform.position, true ) ;
			}
			else if( objName.Contains("arcade"))
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Arcade , obs.transform.position, true ) ;
			}
			else if( objName.Contains("rock") ) 
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Rock , obs.transform.position, true ) ;
			}
			else if( objName.Contains("trash") || objName.Contains("dust"))
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.TrashCans , obs.transform.position, true ) ;
			}
			else if ( objName.Contains("paint")  || objName.Contains("multiple")) 
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.PaintCans , obs.transform.position, true ) ;
			}
			else if ( objName.Contains("fridge")  ) 
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Fridge , obs.transform.position, true ) ;
			}
			else if ( objName.Contains("sofa")  ) 
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Sofa , obs.transform.position, true ) ;
			}
			else if ( objName.Contains("propane") ) 
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Propane , obs.transform.position, true ) ;
			}
			else if ( objName.Contains("crate")   ) 
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
				if( obs.transform.FindChild("Collider") != null ) {
					Destroy( obs.transform.FindChild("Collider").gameObject ) ;
				}
				m_ptrIParticleSystem.SpawnParticles( ParticleSystem.EParticleType.Crate , obs.transform.position, true ) ;
			}
			else if ( objName.Contains("tunnel") || objName.Contains("pipe") )
			{
				foreach (Transform child in obs.transform) {
					if( child.GetComponent<UISprite>() != null ) {
						if( ((child.name).ToLower()).Contains("shadow") || ((child.name).ToLower()).Contains("sprite") || ((child.name).ToLower()).Contains("enterance") ) {
							child.GetComponent<UISprite>().enabled = false ;
						}
					}
				}
			}
			
			// Every visited entry is retagged, even one whose name matched no branch. That way a
			// second sweep skips it.
			obs.tag = "DestroyedByPower" ;
		}
	}

	private void ClearAllObjects()
	{
		// Destroys every active object tagged "ObstacleParticle" left from earlier smashes.
		GameObject[] particles = GameObject.FindGameObjectsWithTag ("ObstacleParticle");  
		foreach ( GameObject par in particles ) {
			Destroy(par);
		}
				// Empties the shared spawned list. The obstacle objects it pointed at are not
				// destroyed here.
				ObstacleSpawner.m_pszISpawnedObstacleList.Clear();
	}

	#region implemented abstract members of EventListener
	
	public void EventHandlerCallBack (EventId type, object data)
	{
		switch( type ) 
		{
		// EVENT_START_GAME and EVENT_REPLAY_LEVEL do the same reset: both tutorials can show
		// again, leftover particles and the spawned list are cleared, and "golf" contacts are
		// handled again.
		case EventId.EVENT_START_GAME :
			m_bCrateTutorial = false ;
			m_bTunnelTutorial = false ;
			ClearAllObjects() ;
			m_bPlayerDied = false ;
			break ;
		case EventId.EVENT_RIGBY_DIED :
			// From here on, "golf" contacts are ignored, so the stop and result events do not
			// repeat after death.
			m_bPlayerDied = true ;
			break ;
		case EventId.EVENT_REPLAY_LEVEL :
			m_bCrateTutorial = false ;
			m_bTunnelTutorial = false ;
			ClearAllObjects() ;
			m_bPlayerDied = false ;
			break ;
		case EventId.EVENT_DESTROY_OBSTACLES :
			// Destroy All Obstacles.
			DestroyAllObstacles() ;
			break;
		case EventId.EVENT_DESTROY_SOME_OBSTACLES :
			// Destroy the nearest obstacles.
			DestroySomeObstacles() ;
			break;
		default :break;
		}
	}
	
	#endregion
}
