/*
 * Drives the runner's player character. Each unpaused frame, Update reads tap flags set by touch
 * events, runs the ride/jump/duck state machine, moves the sprite vertically toward one of three
 * fixed heights above its starting ground point, ramps forward speed and eases the energy bar.
 * Vertical motion shares m_v3StartPosition, m_v3TargetPosition and m_bDisableVerticalMove: Jump
 * steps along the start-to-target direction, and CheckDistance, once within one frame's step,
 * snaps to the target and picks the next leg (fall to ground, bounce again, or land and ride).
 * Trigger collisions score cans, start power-ups and cost energy on obstacles. Game-flow events
 * from the shared EventHandler reset or stop the character, and Invoke timers end the double-jump
 * window, the hit cooldown and the collision grace period.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements EventListener so the shared EventHandler can deliver the twelve events subscribed in
/// RegisterEvents to EventHandlerCallBack.
/// </summary>
public class Rigby : MonoBehaviour, EventListener {

	/// <summary>
	/// None is the value before the first frame; with no tap, RigbyStateManager turns it into Ride.
	/// Count has no case in SetAnimationState.
	/// </summary>
	public enum EAnimationState {
		None = 0,
		Ride ,
		Jump ,
		DoubleJump ,
		Fall ,
		Duck,
		Fly,
		BounceUp,
		BounceDown,
		Count
	};
	
	//character movement & behavioral parameters---

	const float m_fNormalJumpSpeed = 1200f;
	/// <summary>
	/// Becomes m_fJumpSpeed only for bouncer legs; the Jump case of SetAnimationState restores the
	/// normal speed, so it stays at this value until the next ordinary jump.
	/// </summary>
	const float m_fBouncerJumpSpeed = 2000f;
	/// <summary>
	/// Subtracted per obstacle hit: from a full 100, the fifth hit reaches 0 and triggers the fall
	/// and the death event.
	/// </summary>
	const int m_iEnergyLoss = 20;
	/// <summary>
	/// Rebounds after the first bouncer ascent; the landing check counts down from 5, so the
	/// character rises six times in all unless a stop or replay event zeroes the counter.
	/// </summary>
	const int m_iTotalBounces = 5;

	/// <summary>
	/// Base of all jump targets: small jump 250, double jump 1.9 × 250 = 475, power bouncer 4 × 250
	/// = 1000 units above the starting ground position.
	/// </summary>
	float m_fJumpHeight = 250f;
	/// <summary>
	/// Ground position captured in Start; every descent targets it and every landing snaps back to
	/// its y.
	/// </summary>
	Vector3 m_v3ActualPos;
	Vector3 m_v3SmallJumpPos;
	Vector3 m_v3DoubleJumpPos;
	Vector3 m_v3PowerBouncerJumpPos;
	Vector3 m_v3TargetPosition;
	Vector3 m_v3StartPosition;
	float m_fJumpSpeed = m_fNormalJumpSpeed;
	/// <summary>
	/// Set by Jump to one frame's step (speed × deltaTime); CheckDistance treats anything this
	/// close as arrival, e.g. 1200 × 1/60 = 20 units.
	/// </summary>
	float m_fMinDistance;
	/// <summary>
	/// Carried rate of change of the energy bar; see HealthBarEffect.
	/// </summary>
	float m_fHealthOffset;
	
	/// <summary>
	/// Pause at the top of a jump or bounce before WaitAndThenFall turns the motion downward.
	/// </summary>
	float m_fWaitTime = 0.1f;
	/// <summary>
	/// Length of the double-jump window that opens when a jump starts.
	/// </summary>
	float m_fDoubleJumpDisableTime = 0.5f;

	/// <summary>
	/// Damping applied to the previous bar offset (0.8) and gain on the remaining gap (0.5), both
	/// used by HealthBarEffect.
	/// </summary>
	float m_fHealthAccel = 0.8f;
	float m_fHealthConvert = 0.5f;
	
	//character movement & behavioral bool variables---

	bool m_bDisableVerticalMove = true;
	/// <summary>
	/// True from jump start until landing; blocks a new jump while airborne.
	/// </summary>
	bool m_bIsJumping;
	/// <summary>
	/// Set by an obstacle hit and cleared after m_fHitDisableTime or on landing; while set, further
	/// obstacle triggers are ignored and an ascending Jump is treated as arrived.
	/// </summary>
	bool m_bIsObstacleHit;
	bool m_bIsDoubleJumpEnabled;
	/// <summary>
	/// Set by the Duck state and by tunnel contact; while true, Update re-requests Duck each frame,
	/// and touch end clears it only outside a tunnel.
	/// </summary>
	bool m_bBeInDuckState;
	bool m_bIsInTunnel;
	
	//character energy and score related variables---
	int m_iEnergy = 100;
	/// <summary>
	/// Forward speed ramps toward this cap, adding m_iSpeedDx × frame count × deltaTime each frame;
	/// see SetSpeed.
	/// </summary>
	float m_fMaxSpeed = 1000f;
	int m_iSpeedDx = 100;
	
	int m_iBounceCounter;
	int m_iScore;
	/// <summary>
	/// Green-can combo: each can scores 10 × the combo, so three cans in a row give 10 + 20 + 30 =
	/// 60; an obstacle hit resets it to 0.
	/// </summary>
	int m_iHitCount;
	int m_iTotalGreenCanAbsorbed;
	int m_iObstacleHitCount;
	int m_iCurLevel;
	
	bool m_bIsDoubleTap;
	/// <summary>
	/// Cleared after hitting a tunnel or pipe so green cans inside score nothing; restored by
	/// OnTriggerExit.
	/// </summary>
	bool m_bConsumeCans = true;
	/// <summary>
	/// Set by touch events on the right or left half of the screen. The right tap is cleared at the
	/// end of each unpaused Update, so it acts for one frame, while the left tap lasts until touch
	/// end.
	/// </summary>
	bool m_bIsRightTap;
	bool m_bIsLeftTap;
	/// <summary>
	/// Right taps counted inside the double-jump window, including the tap that started the jump.
	/// </summary>
	int m_iNoOfTap;
	
	/// <summary>
	/// Cooldown after an obstacle hit before touch and obstacle detection return.
	/// </summary>
	float m_fHitDisableTime = 0.1f;

	Vector2 m_v2ScreenSize;
	float m_fMoveSpeed;
	bool m_bMovementStopped = false;
	/// <summary>
	/// Gates right taps only; turned off after a hit and by stop and death events, and turned back
	/// on by DisableObstacleHit or DelayTouchOnStarting.
	/// </summary>
	bool m_bEnableTouch = true;
	bool m_bTouched;
	
	/// <summary>
	/// Frames since the speed ramp began; reset by stop, death, replay and next-level events.
	/// </summary>
	int counter = 0;
	
	GameObject m_ptrMagnetCollider;
	/// <summary>
	/// Set on any power-up pickup; nothing in this class clears it.
	/// </summary>
	public static bool g_bPowerCollected;

	//components and objects---
	UILabel m_ptrIScoreCounter;
	UISprite m_ptrIEnergyFill;
	BoxCollider m_ptrIBoxCollider;
	public OTAnimatingSprite m_ptrICharAnimationSprite;
	public EAnimationState m_eCurState;
		
	public Transform hitFx;

	PowerUpManager m_ptrIPowerUpManager;
	GameObject m_ptrRigbyFall;
	
	//default start
	void Start () {
		m_bIsInTunnel = false;
		m_iScore = 0;
		m_ptrIScoreCounter = GameObject.FindWithTag("ScoreCount").GetComponent<UILabel>();
		CameraFade.StartAlphaFade (Color.white, true, 1f);
		transform.tag = "Rigby";
		m_ptrIEnergyFill = GameObject.FindWithTag("EnergyFill").GetComponent<UISprite>();
		hitFx = GameObject.Find("HitFx").transform;
		hitFx.GetComponent<PlayHitFx>().m_ptrRigby = gameObject;
		hitFx.gameObject.SetActive(false);
		
		m_ptrIBoxCollider = transform.gameObject.GetComponent<BoxCollider>();
		m_ptrIBoxCollider.size = new Vector3(3.18f, 0.66f, 10f);

		m_ptrICharAnimationSprite = GetComponent<OTAnimatingSprite>();
		m_ptrICharAnimationSprite.enabled = true;
		m_ptrICharAnimationSprite.animationFrameset = "JumpUp";
		m_ptrICharAnimationSprite.looping = false;
		m_ptrICharAnimationSprite._size = new Vector2(80f, 140f);
		
		m_ptrMagnetCollider = GameObject.FindWithTag("MagnetCollider");
		m_ptrMagnetCollider.SetActive(false);
		
		m_v3ActualPos = transform.position;
		m_v3SmallJumpPos = m_v3ActualPos;
		m_v3SmallJumpPos.y += m_fJumpHeight;
		m_v3DoubleJumpPos = m_v3ActualPos;
		m_v3DoubleJumpPos.y += 1.9f * m_fJumpHeight;
		// Sprite starts hidden; in SetAnimationState only Jump, DoubleJump and Fall make it
		// visible, while Ride and Duck hide it again.
		transform.renderer.enabled = false;
		
		m_v3PowerBouncerJumpPos = m_v3ActualPos;
		m_v3PowerBouncerJumpPos.y += 4f * m_fJumpHeight;
		
		RegisterEvents();
		m_v2ScreenSize.x = Screen.width;
		m_v2ScreenSize.y = Screen.height;
		// Plays one random yell two seconds after startup.
		Invoke("YellSound",2);
		// Must follow the lookups above, because it writes to the score label and energy fill.
		ResetEnergyAndScore();
	}
	
	//returns magnet collider
	public GameObject MagnetCollider() {
		return m_ptrMagnetCollider;
	}
	
	//resets scores and energy
	void ResetEnergyAndScore() {
		m_iScore = 0;
		m_iHitCount = 0;
		m_ptrIScoreCounter.text = string.Empty + m_iScore;
		m_iEnergy = 100;
		m_ptrIEnergyFill.fillAmount = m_iEnergy / 100f;
		m_bIsObstacleHit = false;
		m_bIsInTunnel = false;
	}
	
	//changes animation state
	public static string powerUpType = string.Empty;
	/// <summary>
	/// Returns early when the state is unchanged, so Update's per-frame Duck request does not reset
	/// scale, collider or animation. Otherwise the scale is reset to 110×150; only Fall, Ride and
	/// Fly override it. None and Count have no case and leave m_eCurState unchanged.
	/// </summary>
	public void SetAnimationState(EAnimationState state) {
		if(state == m_eCurState) {
			return;
		}

		m_ptrICharAnimationSprite.enabled = true;
		transform.localScale = new Vector3(110, 150, transform.localScale.z);

		switch(state) {
			
			case EAnimationState.Jump : 
				// The camera jump blend is skipped while a power-up is active, i.e. while
				// powerUpType holds the name sent with EVENT_POWERUP_SPAWNED.
				if(powerUpType == string.Empty) {
					if(Camera.main != null) {
						Camera.main.animation.Blend("Jump");
					}
				}
				// Restores the normal speed in case a bouncer left it at 2000.
				m_fJumpSpeed = m_fNormalJumpSpeed;
				m_ptrICharAnimationSprite.PlayOnce("JumpUp");
				transform.renderer.enabled = true;
				m_ptrICharAnimationSprite.Play();
				m_ptrIBoxCollider.center = new Vector3(0, 0.13f, 10);
				m_ptrIBoxCollider.size = new Vector3(0.64f, 0.66f, 10);
				m_eCurState = state;
				m_bBeInDuckState = false;
				break;
				
			case EAnimationState.DoubleJump :
				m_ptrICharAnimationSprite.PlayOnce("JumpUp");
				transform.renderer.enabled = true;
				m_eCurState = state;
				m_bBeInDuckState = false;
				break;
				
			case EAnimationState.Fall :
				transform.localScale = new Vector3(120, 120, transform.localScale.z);
				m_ptrICharAnimationSprite.PlayOnce("JumpDown");
				transform.renderer.enabled = true;
				m_ptrIBoxCollider.center = new Vector3(0.10f, 0.13f, 10);
				m_ptrIBoxCollider.size = new Vector3(0.50f, 0.50f, 10);
				m_eCurState = state;
				m_bBeInDuckState = false;
				break;
				
			case EAnimationState.Duck :
				transform.renderer.enabled = false;
				m_ptrIBoxCollider.center = new Vector3(0.00f, 0.13f, 10);
				m_ptrIBoxCollider.size = new Vector3(1f, 0.66f, 10);
				m_eCurState = state;
				m_bBeInDuckState = true;
				break;
				
			case EAnimationState.Ride :				
				transform.localScale = new Vector3(80, 140, transform.localScale.z);
				transform.renderer.enabled = false;
				m_ptrIBoxCollider.center = new Vector3(-0.00f, 0.13f, 10);
				m_ptrIBoxCollider.size = new Vector3(1f, 0.66f, 10);
				m_eCurState = state;
				m_bBeInDuckState = false;
				break;
				
			// Baby-duck flight: targets the double-jump height from the ground, attaches a Duck
			// prefab as a child of this object, and keeps the magnet collider on until
			// DisablePowerUp.
			case EAnimationState.Fly :
				Camera.main.animation.Play("BabyDuckJumpMoveUp");
				transform.localScale = new Vector3(100, 100, transform.localScale.z);
				m_ptrICharAnimationSprite.Play("Fly");
				m_ptrICharAnimationSprite._looping = true;
				m_v3TargetPosition = m_v3DoubleJumpPos;
				m_v3StartPosition = m_v3ActualPos;
				GameObject duck = Instantiate(Resources.Load("Prefabs/AnimationObjects/Duck")) as GameObject;
				duck.name = "Duck";
				duck.transform.position = transform.position;
				duck.transform.parent = transform;
				BabyDuckPowerUp babyDuck = duck.transform.GetComponent<BabyDuckPowerUp>();
				babyDuck.SetStage(BabyDuckPowerUp.EStage.Started);
				m_ptrMagnetCollider.SetActive(true);
				m_eCurState = state;
				m_bBeInDuckState = false;
				break;
			
			case EAnimationState.BounceUp :
				Camera.main.animation.Stop();
				Camera.main.animation.Play("BouncerJump");
				m_fJumpSpeed = m_fBouncerJumpSpeed;
				m_ptrICharAnimationSprite.PlayOnce("JumpUp");
				m_eCurState = state;
				m_bBeInDuckState = false;
				break;
			
			case EAnimationState.BounceDown :
				m_ptrICharAnimationSprite.PlayOnce("JumpDown");
				m_eCurState = state;
				m_bBeInDuckState = false;
				break;
				
		}
	}
	
	/// <summary>
	/// Range with int arguments excludes the upper bound, so the clip is one of zyell1 to zyell4;
	/// nothing plays while paused or stopped.
	/// </summary>
	void YellSound() {
		if(!Main.g_pauseGame && !m_bMovementStopped) {
			int selector = UnityEngine.Random.Range(1,5);
			string clipName = "Audio/zyell" + selector;
			AudioSource source = SoundManager.SharedInstance.PlayClip(clipName);
			source.mute = !GetPanels.g_bSoundOn;
		}
	}
	
	//frame start function
	void Update () {
		
		// Order matters: the state manager may start a jump and open the double-jump window in the
		// same frame in which DoubleJumpProcess counts that tap, and MoveVertical runs after both
		// so this frame's target is used.
		if(!Main.g_pauseGame) {
			RigbyStateManager();
			DoubleJumpProcess();
			MoveVertical();
			
			if(m_bBeInDuckState) {
				SetAnimationState(EAnimationState.Duck);
			}
			SetSpeed();
			PlayerMovement();
			HealthBarEffect();
			
			// The right tap is consumed here, so a held touch does not repeat jumps.
			m_bIsRightTap = false;
		} else {
			m_ptrICharAnimationSprite.Pauze();
		}
		
		// Update keeps scheduling EnableCollision while the flag stays set, even while paused; the
		// earliest call clears it about 1.5 seconds after the flag is first seen.
		if(g_bDisableCollision) {
			Invoke("EnableCollision",1.5f);
		}
	}
	
	public static bool g_bDisableCollision;
	
	void EnableCollision() {
		g_bDisableCollision = false;
	}
	
	//when rigby is moving speed is increasing
	void SetSpeed() { 
		// The ramp runs only while m_bMovementStopped is true, the same condition PlayerMovement
		// uses to translate.
		if(!m_bMovementStopped) {
			return;
		}
		
		// Example at 60 fps: frame n adds 100·n/60, so after 34 frames the speed is about 992;
		// frame 35 takes it to about 1050, and the next frame clamps it to 1000.
		if(m_fMoveSpeed < m_fMaxSpeed) {
			counter++;
			m_fMoveSpeed += m_iSpeedDx * counter * Time.deltaTime;
		} else {
			m_fMoveSpeed = m_fMaxSpeed;
		}
	}
	
	//rigby initial state manager
	void RigbyStateManager() {
		// Input is ignored while bouncing or while m_bMovementStopped is set; bounce states are
		// driven only by CheckDistance.
		if (m_bMovementStopped || m_eCurState == EAnimationState.BounceDown || m_eCurState == EAnimationState.BounceUp) {
			return;
		}

		// Jump start: targets the small-jump point from the ground, enables vertical motion and
		// opens the double-jump window for m_fDoubleJumpDisableTime seconds.
		if(!Main.g_pauseGame && m_bIsRightTap && !m_bIsJumping && m_eCurState != EAnimationState.Duck) 
		{
			m_bBeInDuckState = false;
			m_bIsJumping = true;
			m_bDisableVerticalMove = false;
			m_v3TargetPosition = m_v3SmallJumpPos;
			m_v3StartPosition = m_v3ActualPos;
			SetAnimationState(EAnimationState.Jump);
			EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_RIGBY_JUMPSTARTED,null);
		
			m_bIsDoubleJumpEnabled = true;
			Invoke("DisableDoubleJump",m_fDoubleJumpDisableTime);
		}
		else if(m_bIsLeftTap && !Main.g_pauseGame)
		{
			// Ducking is refused while airborne.
			if(m_eCurState == EAnimationState.Jump || m_eCurState == EAnimationState.Fall  || m_eCurState == EAnimationState.Fly) {
				return;
			}
			SetAnimationState(EAnimationState.Duck);
		}
		else 
		{
			// With neither tap, once ducking is released the character returns to Ride; this
			// branch also turns the initial None state into Ride.
			if(m_eCurState == EAnimationState.Jump || m_eCurState == EAnimationState.Fall || m_eCurState == EAnimationState.Fly) {
				return;
			}
			if(!m_bBeInDuckState) {	
				if(m_eCurState != EAnimationState.Ride) {
					RideValuesSetUp();
				}
			}
		}
	}
	
	//player horizontal movement
	void PlayerMovement() {
		if(m_bMovementStopped) {
			transform.Translate(Vector3.right * Time.deltaTime * m_fMoveSpeed);
		}
	}
	
	//double jump conditions and procedure
	void DoubleJumpProcess() {
		if(m_eCurState == EAnimationState.Fly || m_eCurState == EAnimationState.BounceUp || m_eCurState == EAnimationState.BounceDown || m_eCurState == EAnimationState.None) {
			return;
		}
		
		// Each right tap inside the window plays the jump sound and is counted. The starting tap
		// counts as the first, so one more tap within 0.5 s makes two and switches to a double
		// jump.
		if(m_bIsRightTap && m_bIsDoubleJumpEnabled && !m_bMovementStopped) {
			AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zjump");
			source.mute = !GetPanels.g_bSoundOn;
			m_iNoOfTap++;
			if(m_iNoOfTap == 2)
			{
				m_bIsDoubleTap = true;
				if(powerUpType == string.Empty) {
					if(Camera.main != null) {
						Camera.main.animation.Blend("DoubleJump");
					}
				}
			}
		}
		
		if(m_bIsDoubleJumpEnabled && m_bIsDoubleTap)
		{
			// Only the target changes; the start stays on the ground, so Jump keeps moving
			// straight up to the higher point.
			m_v3TargetPosition = m_v3DoubleJumpPos;
		}
	}
	
	//vertical movement while it is enabled
	void MoveVertical() {
		if(!m_bDisableVerticalMove) {
			Jump();
			CheckDistance();
		}
	}
	
	//disable double jump after particular instance
	void DisableDoubleJump() {
		m_bIsDoubleJumpEnabled = false;
		m_iNoOfTap = 0;
		m_bIsDoubleTap = false;
	}
	
	//Power Bouncer effect when power bouncer is collected
	void EnablePowerBouncer() {
		// Starts the first bouncer ascent from the ground toward the 1000-unit target at bouncer
		// speed; later ascents are restarted by CheckDistance while m_iBounceCounter is above 0.
		SetAnimationState(EAnimationState.BounceUp);
		m_v3TargetPosition = m_v3PowerBouncerJumpPos;
		m_v3StartPosition = m_v3ActualPos;
		m_iBounceCounter = m_iTotalBounces;
		m_bDisableVerticalMove = false;
	}
	
	//it clears obstacles present in front of rigby when power bouncer is going
	void ClearAreaOfObstacles() {
		// Runs once and needs the spawned obstacle list to hold at least four entries. It removes
		// the entry at index 3 unless its name contains "golf" in any letter case, keeping the
		// spawner's obstacle count in step.
		for(int i  = 0 ; i < 1 ; i++) {
			Transform obstacle = ObstacleSpawner.m_pszISpawnedObstacleList[3];
			if(!obstacle.name.ToLower().Contains("golf")) {
				ObstacleSpawner.m_pszISpawnedObstacleList.Remove(obstacle);
				Destroy(obstacle.gameObject);
				ObstacleSpawner.g_iObstaclePresent--;
			}
		}
	}
	
	//disable power up and restore previous state
	public void DisablePowerUp() {
		// Also turns off collisions; Update re-enables them about 1.5 s later. During BounceDown
		// the descent is left to CheckDistance, which lands the character; otherwise it switches
		// to Fall and starts the descent at once, without the m_fWaitTime pause.
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_DESTROYED, null);
		// deactivation of magnet collider for power ups
		m_ptrMagnetCollider.SetActive(false);
		Obstacle.g_bPowerUpSpawned = false;
		g_bDisableCollision = true;
		
		if(m_eCurState == EAnimationState.BounceDown)
		{
			return;
		}
		if(m_eCurState == EAnimationState.Fly) {
			Camera.main.animation.Play("BabyDuckJumpReturn");
		}
		
		SetAnimationState(EAnimationState.Fall);
		m_ptrICharAnimationSprite.Play(); 
		WaitAndThenFall();
	}
	
	//check distance from targeted position
	void CheckDistance() {
		float fDistance = 0;
		
		// checking whether it is in flying mode and changing height to normal jump height
		if(m_eCurState == EAnimationState.Fly && m_v3TargetPosition != m_v3DoubleJumpPos) {
			// While flying, the target is forced back to the double-jump height, and while
			// bouncing up, to the bouncer height, each restarting from the ground so the direction
			// stays vertical.
			m_v3TargetPosition = m_v3DoubleJumpPos;
			m_v3StartPosition = m_v3ActualPos;
		} else if(m_eCurState == EAnimationState.BounceUp && m_v3TargetPosition != m_v3PowerBouncerJumpPos) {
			m_v3TargetPosition = m_v3PowerBouncerJumpPos;
			m_v3StartPosition = m_v3ActualPos;
		}
		
		if(transform.position.y < m_v3TargetPosition.y) {
			fDistance = m_v3TargetPosition.y - transform.position.y;
		} else {
			fDistance = transform.position.y - m_v3TargetPosition.y;
		}
			// Arrival means being within one frame's step, or comes at once if an obstacle is hit
			// during an ordinary Jump.
			if(fDistance <= m_fMinDistance || (m_bIsObstacleHit && m_eCurState == EAnimationState.Jump)) {
				// A high point was reached: snap to its exact y, then turn a bounce downward, hold
				// a flight, or switch to Fall; WaitAndThenFall starts the descent after
				// m_fWaitTime.
				if(m_v3TargetPosition == m_v3SmallJumpPos || m_v3TargetPosition == m_v3DoubleJumpPos || m_v3TargetPosition == m_v3PowerBouncerJumpPos) {
					transform.position = new Vector3(transform.position.x, m_v3TargetPosition.y, transform.position.z);
					
					if(m_eCurState == EAnimationState.BounceUp) {
						SetAnimationState(EAnimationState.BounceDown);
						m_ptrICharAnimationSprite.Play();
						Invoke("WaitAndThenFall",m_fWaitTime);
					}
					else if(m_eCurState == EAnimationState.Fly) {
						if(m_v3TargetPosition == m_v3SmallJumpPos) {
							m_v3TargetPosition = m_v3DoubleJumpPos;
							m_bDisableVerticalMove = false;
						}
					} 
					else if(m_eCurState != EAnimationState.BounceDown) 
					{
						SetAnimationState(EAnimationState.Fall);
						m_ptrICharAnimationSprite.Play();
						Invoke("WaitAndThenFall",m_fWaitTime);
					}
				} else if(m_v3TargetPosition == m_v3ActualPos) {
					Debug.Log(m_eCurState + ", " + m_iBounceCounter);
					
					// The counter holds the landings still to rebound: from 5 the character
					// rebounds five times, clearing one obstacle ahead on the landing where the
					// counter is 2, the fourth landing.
					if(m_eCurState == EAnimationState.BounceDown && m_iBounceCounter > 0) {
						SetAnimationState(EAnimationState.BounceUp);
						transform.position = new Vector3(transform.position.x, m_v3TargetPosition.y, transform.position.z);
						m_v3TargetPosition = m_v3PowerBouncerJumpPos;
						m_v3StartPosition = m_v3ActualPos;
						if(m_iBounceCounter == 2) {
							ClearAreaOfObstacles();						
						}
						m_iBounceCounter--;
					} else {
						// Final landing: a finished bouncer ends its power-up before the normal
						// landing steps.
						if(m_eCurState == EAnimationState.BounceDown) {
							DisablePowerUp();
						}
						
						// Landing resets jump state and stops vertical motion until the next jump.
						m_bIsObstacleHit = false;
						transform.position = new Vector3(transform.position.x, m_v3TargetPosition.y, transform.position.z);
						m_bIsJumping = false;
						m_bDisableVerticalMove = true;
						RideValuesSetUp();
						AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zland");
						source.mute = !GetPanels.g_bSoundOn;
					}
				}
			}
	}
	
	//rigby normal state when jump is finished
	void RideValuesSetUp() {
		// Each switch to Ride through here also announces that the jump has completed.
		SetAnimationState(EAnimationState.Ride);
		EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_RIGBY_JUMPCOMPLETED,null);
	}
	
	//fall after reaching target position
	void WaitAndThenFall() {
		// Descent leg from the current point to the ground; Jump derives its downward direction
		// from these two points.
		m_v3TargetPosition = m_v3ActualPos;
		m_v3StartPosition = transform.position;
		m_bDisableVerticalMove = false;
	}
	
	//player can jump in present state
	void Jump() {
		// Moves a fixed distance per second along the start-to-target direction, not by the
		// remaining gap, so CheckDistance must stop it; m_fMinDistance is kept equal to this
		// frame's step for that check.
		Vector3 v3RemainingVector = (m_v3TargetPosition - m_v3StartPosition).normalized;
		transform.position += v3RemainingVector * m_fJumpSpeed * Time.deltaTime;
		m_fMinDistance= m_fJumpSpeed * Time.deltaTime;
		
	}
	
	//function to call outside of this class giving jump height
	public Vector3 JumpHeight(EObstacleType obsType) {
		// Small obstacles get the small-jump point; every other type gets the double-jump point.
		if(obsType == EObstacleType.Small) {
			return m_v3SmallJumpPos;
		}
		
		return m_v3DoubleJumpPos;
	}
	
	//collision detection for rigby
	void OnTriggerEnter(Collider hit) {
		// Unity defers Destroy to the end of the frame, so the name checks below can still read
		// the collider.
		if(hit.tag == "Can") {
			Destroy(hit.gameObject);
			// Every green can adds to the total, but score is added only while m_bMovementStopped
			// is clear and cans are being consumed.
			if(hit.transform.name.Contains("Green")) {
				m_iTotalGreenCanAbsorbed++;
				if(!m_bMovementStopped && m_bConsumeCans) {
					m_iHitCount++;
					m_iScore += (m_iHitCount * 10);
					Hashtable data = new Hashtable();
					data.Add("score", m_iHitCount * 10);
					data.Add("position", transform.position);
					EventHandler.SharedInstance().TriggerEvent(EventId.Event_GENERATE_SCOREFONT, data);
					m_ptrIScoreCounter.text = string.Empty + m_iScore;
				}
			} else if(hit.transform.name.Contains("White")) {
				AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbonus2");
				source.mute = !GetPanels.g_bSoundOn;
				Camera.main.animation.Play("MuscleWomenJump");
				m_ptrIPowerUpManager = new PowerUpManager (PowerUpManager.PowerUpTypes.MUSCLEWOMAN);
				DestroyPowerUp ();
				g_bPowerCollected = true;
			} else if(hit.transform.name.Contains("Black")) {
				AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbonus2");
				source.mute = !GetPanels.g_bSoundOn;
				m_ptrIPowerUpManager = new PowerUpManager (PowerUpManager.PowerUpTypes.KEYBOARD);
				DestroyPowerUp ();
				g_bPowerCollected = true;
			} else if(hit.transform.name.Contains("Red")) {
				AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbonus2");
				source.mute = !GetPanels.g_bSoundOn;
				m_ptrIPowerUpManager = new PowerUpManager (PowerUpManager.PowerUpTypes.ENERGYBOOST);
				DestroyPowerUp ();
				g_bPowerCollected = true;
			} else if(hit.transform.name.Contains("Yellow")) {
				AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbonus2");
				source.mute = !GetPanels.g_bSoundOn;
				// When already flying, the pickup sound still plays but the power-up is skipped.
				if(m_eCurState == EAnimationState.Fly) {
					return;
				}
				
				m_ptrIPowerUpManager = new PowerUpManager (PowerUpManager.PowerUpTypes.BABYDUCKS);
				DestroyPowerUp ();
				SetAnimationState(EAnimationState.Fly);	
				g_bPowerCollected = true;
			} else if(hit.transform.name.Contains("Brown")) {
				AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbonus2");
				source.mute = !GetPanels.g_bSoundOn;
				Camera.main.animation.Play("GuardianJump");
				m_ptrIPowerUpManager = new PowerUpManager (PowerUpManager.PowerUpTypes.GUARDIAN);
				DestroyPowerUp ();
				g_bPowerCollected = true;
			} else if(hit.transform.name.Contains("Blue")) {
				AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbonus2");
				source.mute = !GetPanels.g_bSoundOn;
				m_ptrIPowerUpManager = new PowerUpManager (PowerUpManager.PowerUpTypes.UNICORN);
				DestroyPowerUp ();
				g_bPowerCollected = true;
			} else if(hit.transform.name.Contains("Purple")) {
				// A bouncer pickup during a bounce is ignored.
				if(m_eCurState == EAnimationState.BounceDown || m_eCurState == EAnimationState.BounceUp) {
					return;
				}
				
				AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zbonus2");
				source.mute = !GetPanels.g_bSoundOn;
				EnablePowerBouncer ();
				m_ptrMagnetCollider.SetActive(true);
				m_ptrIPowerUpManager = new PowerUpManager (PowerUpManager.PowerUpTypes.POWERBOUNCER);
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_POWERUP_SPAWNED, "PowerBouncer");
				DestroyPowerUp ();
				g_bPowerCollected = true;
			} 
		}
		
		// Runs for every trigger, cans included. It is skipped during bouncer legs and after a
		// hit, until DisableObstacleHit or a landing clears the flag.
		if (!m_bIsObstacleHit) {
			if(m_eCurState == EAnimationState.BounceDown || m_eCurState == EAnimationState.BounceUp) {
				return;
			}
			
			// Ducking into a tunnel or pipe keeps the duck and costs no energy.
			if(hit.gameObject.name.Contains("tunnel") || hit.gameObject.name.Contains("Pipe")) {
				if(m_eCurState == EAnimationState.Duck) {
					m_bBeInDuckState = true;
					m_bIsInTunnel = true;
					return;
				}
			}

			// Damage applies only outside the grace period after a power-up. A tunnel or pipe hit
			// while not ducking forces a duck and stops can scoring until OnTriggerExit.
			if (hit.gameObject.tag == "obstacles" || hit.gameObject.tag == "ToBeDestroyed") {
				if(!g_bDisableCollision) {
					AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zhit1");
					source.mute = !GetPanels.g_bSoundOn;
					m_iObstacleHitCount++;
					if(hit.gameObject.name.Contains("tunnel") || hit.gameObject.name.Contains("Pipe")) {
						m_bConsumeCans = false;
						m_bBeInDuckState = true;
						m_bIsInTunnel = true;
						SetAnimationState(EAnimationState.Duck);
						EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_RIGBY_SIDESTATE, null);
					}

					// After a hit, touch and double jump are off and the combo resets; touch
					// returns after m_fHitDisableTime.
					m_bIsObstacleHit = true;
					m_iNoOfTap = 0;
					m_bEnableTouch = false;
					m_bIsDoubleTap = false;
					DisableDoubleJump();

					// animation for hitting an obstacle
					hitFx.gameObject.SetActive (true);
					Invoke ("DisableObstacleHit", m_fHitDisableTime);
					m_iHitCount = 0;
					// Energy falls by 20 per hit. When it drops below 1 (from 100, on the fifth
					// hit), the fall prefab is spawned at the origin, the sprite is hidden and the
					// death event is fired.
					if (m_iEnergy > 1) {
						m_iEnergy -= m_iEnergyLoss;

						if (m_iEnergy < 1) {   
							string fallPrefabPath = "Prefabs/AnimationObjects/RigbyFall";
							GameObject rigbyFall = Instantiate (Resources.Load (fallPrefabPath), Vector3.zero, transform.rotation) as GameObject;
							rigbyFall.SetActive (true);
							transform.renderer.enabled = false;

							EventHandler.SharedInstance ().TriggerEvent (EventId.EVENT_RIGBY_DIED, null);
							AudioSource fallSource = SoundManager.SharedInstance.PlayClip("Audio/zfall");
							fallSource.mute = !GetPanels.g_bSoundOn;
						}
					}
				}
			}
		}
	}
	
	// destroys power up way
	void DestroyPowerUp() {
		// Each pickup branch constructs a manager and ends it here straight away; the field is
		// then dropped so no reference outlives the call.
		g_bPowerCollected = true;
		m_ptrIPowerUpManager.Destroy ();
		m_ptrIPowerUpManager = null;
	}
	
	//health bar filling effect
	void HealthBarEffect() {
		// Damped easing of the bar toward m_iEnergy/100: the old offset keeps 0.8 of itself and
		// gains half the remaining gap. After a hit from 100 to 80 with a full bar, offsets of
		// −0.1, −0.13 and −0.089 give 0.9, 0.77 and about 0.68, overshooting before it swings
		// back; the fill is clamped to 0.001–1.
		m_fHealthOffset = m_fHealthOffset * m_fHealthAccel + (0.01f * m_iEnergy - m_ptrIEnergyFill.fillAmount) * m_fHealthConvert;
		m_ptrIEnergyFill.fillAmount = Mathf.Min(1f,Mathf.Max(0.001f, m_ptrIEnergyFill.fillAmount + m_fHealthOffset));
	}
	
	//returns current score
	public int GetTotalScore() {
		return m_iScore;
	}
	
	//returns absorbed green can counter
	public int AbsorbedGreenCans() {
		return m_iTotalGreenCanAbsorbed;
	}
	
	//returns total obstacle hit counter
	public int GetTotalHitCount() {
		return m_iObstacleHitCount;
	}
	
	/// <summary>
	/// Unsubscribes so the shared EventHandler no longer calls back into a destroyed object.
	/// </summary>
	void OnDestroy() {
		UnRegisterEvents();
	}
	
	void OnTriggerExit(Collider hit) {
		// Leaving a tunnel or pipe restores can scoring and releases the forced duck.
		if(hit.gameObject.name.Contains("Pipe") || hit.gameObject.name.Contains("tunnel")) {
			m_bConsumeCans = true;
			m_bBeInDuckState = false;
			m_bIsInTunnel = false;
		}
	}
	
	void DisableObstacleHit() {
		m_bIsObstacleHit = false;
		m_bEnableTouch = true;
	}
	
	//extra function, has no use at all currently
	void JumpSpeedSetup() {
		if(m_iCurLevel == 0) {

		}
	}

	/// <summary>
	/// Must list the same events as UnRegisterEvents.
	/// </summary>
	public void RegisterEvents() {
		EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NEXT_LEVEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_TOUCH_END, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_DIED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_GAMEOVER, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENERGY_INCREASE, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_POWERUP_SPAWNED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_POWERUP_DESTROYED, this);
	}
	
	public void UnRegisterEvents() {
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEXT_LEVEL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_START, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TOUCH_END, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_DIED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_GAMEOVER, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENERGY_INCREASE, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_POWERUP_SPAWNED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_POWERUP_DESTROYED, this);
	}
	
	public void EventHandlerCallBack(EventId type, object data) {
		switch(type) {
			
			case EventId.EVENT_START_GAME:
				ResetEnergyAndScore();
				// Expects a Hashtable whose LevelSelected entry is a boxed int; the unboxing cast
				// fails for any other type.
				Hashtable table = data as Hashtable;
				m_iCurLevel = (int)table["LevelSelected"];
				JumpSpeedSetup();
				m_iObstacleHitCount = 0;
				Obstacle.g_iTotalGreenCans = 0;
				m_bIsJumping = false;
				m_bBeInDuckState = false;
				// Touch is re-enabled 0.3 s later.
				Invoke("DelayTouchOnStarting",0.3f);
				break;
				
			case EventId.EVENT_TOUCH_START :
				Hashtable hash = (Hashtable)data;
				Vector2 v2TouchPoint = (Vector2)hash["touchPoint"];
				// A touch on the right half, below 10/11 of the screen height and while touch is
				// enabled, is a jump tap; the left half below the same line is a duck tap. On a
				// 1100-pixel-high screen, y must be under 1000.
				if(v2TouchPoint.x > m_v2ScreenSize.x / 2 && v2TouchPoint.y < m_v2ScreenSize.y * 10 / 11 && m_bEnableTouch) {
					m_bIsRightTap = true;
					m_bTouched = true;
				} else if (v2TouchPoint.x <= m_v2ScreenSize.x / 2 && v2TouchPoint.y < m_v2ScreenSize.y * 10 / 11) {
					m_bIsLeftTap = true;
				}
				break;
			
			case EventId.EVENT_TOUCH_END :
				m_bIsLeftTap = false;
				m_bIsRightTap = false;
				// Releasing ends a duck unless inside a tunnel.
				if(m_eCurState == EAnimationState.Duck && !m_bIsInTunnel) {
					m_bBeInDuckState = false;
				}
				m_bTouched = false;
				break;
			
			case EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP :
				// Only sets the movement flag, without the resets of the STOPMOVEMENT case.
				m_bMovementStopped = true;
				break;
				
			case EventId.EVENT_ENVIRONMENT_STOPMOVEMENT :
			
				// A flight ends through DisablePowerUp; a bounce gets its counter zeroed so its
				// next landing ends it.
				if(m_eCurState == EAnimationState.Fly) {
					DisablePowerUp();
				} else if(m_eCurState == EAnimationState.BounceDown || m_eCurState == EAnimationState.BounceUp) {
					m_iBounceCounter = 0;
				}
				m_bEnableTouch = false;
				m_bMovementStopped = true;
				m_fMoveSpeed = 0;
				m_bIsJumping = false;
				m_bBeInDuckState = false;
			    GetComponent<OTAnimatingSprite>().Stop();
				SetAnimationState(EAnimationState.Ride);
				DisableDoubleJump();
				Obstacle.g_bPowerUpSpawned = false;
				counter = 0;
				break;
			
			case EventId.EVENT_RIGBY_DIED :
				m_bEnableTouch = false;
				// Cancels every pending Invoke on this component, including the double-jump, fall,
				// hit-cooldown, collision and touch-delay timers.
				CancelInvoke();
				m_bMovementStopped = true;
				m_bIsJumping = false;
				m_bBeInDuckState = false;
				m_fMoveSpeed = 0;
				counter = 0;
				m_iObstacleHitCount = 0;
				Obstacle.g_iTotalGreenCans = 0;
			    GetComponent<OTAnimatingSprite>().Stop();
				SetAnimationState(EAnimationState.Ride);
				DisableDoubleJump();
				Obstacle.g_bPowerUpSpawned = false;
				break;
			
			case EventId.EVENT_APPLICATION_GAMEOVER:
				m_bEnableTouch = false;
			
				// Unlike the stop and death cases, this clears the movement flag.
				m_bMovementStopped = false;
				m_bIsJumping = false;
				m_bBeInDuckState = false;
				m_iObstacleHitCount = 0;
				Obstacle.g_iTotalGreenCans = 0;
			    GetComponent<OTAnimatingSprite>().Stop();
				SetAnimationState(EAnimationState.Ride);
				DisableDoubleJump();
				Obstacle.g_bPowerUpSpawned = false;
				break;
			
			case EventId.EVENT_REPLAY_LEVEL :

				if(m_eCurState == EAnimationState.Fly) {
					DisablePowerUp();
				} else if(m_eCurState == EAnimationState.BounceDown || m_eCurState == EAnimationState.BounceUp) {
					m_iBounceCounter = 0;
				}
				if(m_eCurState == EAnimationState.Duck && !m_bIsInTunnel) {
					m_bBeInDuckState = false;
				}
				
				Invoke("DelayTouchOnStarting",0.3f);
				m_bMovementStopped = false;
				m_fMoveSpeed = 0;
				counter = 0;
				m_bIsJumping = false;
				m_bBeInDuckState = false;
				ResetEnergyAndScore();
				m_iObstacleHitCount = 0;
				Obstacle.g_iTotalGreenCans = 0;
			    GetComponent<OTAnimatingSprite>().Stop();
				SetAnimationState(EAnimationState.Ride);
				
				// Replay takes its level from GameController rather than from event data.
				m_iCurLevel = GameController.g_iCurrentLevel;
				
				Obstacle.g_bPowerUpSpawned = false;
				DisableDoubleJump();
				JumpSpeedSetup();
				break;
			
			
			case EventId.EVENT_NEXT_LEVEL :
			
				if(m_eCurState == EAnimationState.Duck && !m_bIsInTunnel) {
					m_bBeInDuckState = false;
				}
			
				Invoke("DelayTouchOnStarting",0.3f);
				m_bMovementStopped = false;
				m_fMoveSpeed = 0;
				counter = 0;
				m_bIsJumping = false;
				m_bBeInDuckState = false;
				ResetEnergyAndScore();
				
				m_iCurLevel = GameController.g_iCurrentLevel;
				JumpSpeedSetup();
				m_iObstacleHitCount = 0;
				Obstacle.g_iTotalGreenCans = 0;
			    GetComponent<OTAnimatingSprite>().Stop();
				SetAnimationState(EAnimationState.Ride);
				
				DisableDoubleJump();
				Obstacle.g_bPowerUpSpawned = false;
				break;
			case EventId.EVENT_ENERGY_INCREASE :
				// Adds 50, capped at 100: 60 becomes 100 and 40 becomes 90.
				m_iEnergy = (m_iEnergy + 50 > 100 ? 100 : m_iEnergy + 50);
				Obstacle.g_bPowerUpSpawned = false;
				break;
			case EventId.EVENT_POWERUP_SPAWNED :
				Obstacle.g_bPowerUpSpawned = true;
				// The data must be a string; it names the active power-up and suppresses camera
				// jump blends until EVENT_POWERUP_DESTROYED clears it.
				powerUpType = (string)data;
				break;
			case EventId.EVENT_POWERUP_DESTROYED :
				Obstacle.g_bPowerUpSpawned = false;
				powerUpType = string.Empty;
				break;
		}
	}
	
	void DelayTouchOnStarting() {
		// Ends the 0.3 s touch lockout scheduled by the start, replay and next-level events.
		m_bEnableTouch = true;
	}
}
