using UnityEngine;
using System;

/// <summary>
/// Drives a spawned debris object: Start launches or animates its children according to
/// m_eParticleType, and Update scrolls the whole group left, lifts it after ThrowFurther and spins
/// the children.
/// </summary>
public class ParticleBehaviour : MonoBehaviour
{
	/// <summary>
	/// Count follows the last real entry, so its value equals the number of types from Default on.
	/// </summary>
	public enum EParticleType
	{
		None = -1,
		Default = 0,
		Propane = 1,
		Crate = 2,
		Fridge = 3,
		Vending = 4,
		Rock = 5,
		Arcade = 6,
		Trash = 7,
		PaintCan = 8,
        Sofa = 9,
		Count
	}
	bool m_bThrowObject = false;
	/// <summary>
	/// Random range for child launch velocities; Start overwrites it for PaintCan, Trash and crate
	/// children before use.
	/// </summary>
	public Vector2 minVelocity = new Vector2(-400,200);
	public Vector2 maxVelocity = new Vector2(400,300);
	Vector2 minMuscleWomanVelocity = new Vector2(-100,1500);
	Vector2 maxMuscleWomanVelocity = new Vector2(100,2000);
	
	bool m_maxYReached;
	float maxYPos;
	
	float m_fObstacleMovingSpeed = 775f;
	int yFactor = 1;
	/// <summary>
	/// Counts down from 2 seconds in Update; while positive it scales the upward lift applied after
	/// ThrowFurther, so at 1 second left the lift is 500 units per second.
	/// </summary>
	float m_fTimer = 2f;
	float rotationSpeed = 200;
	
	public EParticleType m_eParticleType;
	
	float m_fSpeed = 10f;
	float m_fMoveSpeed = 775;
	float m_fMinSpeed;
	int m_iSpeedDx = 100;
	
	int counterSpeed = 1;
	int counter;

    private void Start()
    {
        // Requires a scene object tagged ParticleParent, otherwise this line throws.
        this.transform.parent = GameObject.FindGameObjectWithTag("ParticleParent").transform;
		int iLayerMask = LayerMask.NameToLayer("Particles");
		// Stops debris pieces on the Particles layer from colliding with one another.
		Physics.IgnoreLayerCollision(iLayerMask, iLayerMask);
		
		maxYPos = this.transform.position.y + 700f;
		
		// The object is removed 5 seconds after spawning, whatever its type.
		Destroy(this.gameObject,5.0f);
		
		// These four types use scripted effects instead of random physics velocities.
		if(m_eParticleType == EParticleType.Fridge || m_eParticleType == EParticleType.Vending || m_eParticleType == EParticleType.Propane|| m_eParticleType == EParticleType.Sofa)
		{
			if(m_eParticleType == EParticleType.Propane)
			{
				// Each blast method activates one child and destroys it a second later, so Propane
				// needs at least six children.
				Invoke("FirstBlast",0.01f);
				Invoke("SecondBlast",0.03f);
				
				
				Invoke("ThirdBlast",0.07f);
				Invoke("FourthBlast",0.05f);
				
				Invoke("FifthBlast",0.05f);
				Invoke("SixthBlast",0.03f);
				
				
			}
			else if(m_eParticleType == EParticleType.Fridge)
			{
				transform.GetChild(0).animation.Play("FridgeParticleRotation");
			}
			else if(m_eParticleType == EParticleType.Vending)
			{
				transform.GetChild(0).animation.Play("VendingParticleRotation");
			}
			else if(m_eParticleType == EParticleType.Sofa)
			{
				transform.GetChild(0).animation.Play("SofaParticleRotation");
			}
		}
		else
		{
			if(m_eParticleType == EParticleType.PaintCan)
			{
				minVelocity = new Vector2(-200,400);
				maxVelocity = new Vector2(200,500);
			}
			else if(m_eParticleType == EParticleType.Trash)
			{
				minVelocity = new Vector2(-200,400);
				maxVelocity = new Vector2(200,500);
			}
			
			// Physics.gravity is global, so this changes gravity for every rigidbody in the scene.
			Physics.gravity = new Vector3(0, -950.0f, 0);
			
			foreach(Transform child in transform)
			{
				
				// Integer Random.Range excludes its maximum, so x shifts by -20 to 19 and y by 0
				// to 9.
				if(child.tag != "log")
				child.position = new Vector3(child.position.x + UnityEngine.Random.Range(-20,20),child.position.y + UnityEngine.Random.Range(0,10),child.position.z);
				
				string childName = child.name.ToLower();
				// The loop overwrites the velocity fields, so children visited after a crate use
				// the last range set here.
				if(childName.Contains("crate"))
				{
					if(child.tag != "log")
					{
						minVelocity = new Vector2(-400,100);
						maxVelocity = new Vector2(400,200);
						
						Rigidbody rigidBody = child.GetComponent<Rigidbody>();
						rigidBody.velocity = new Vector3(UnityEngine.Random.Range(minVelocity.x,maxVelocity.x),UnityEngine.Random.Range(minVelocity.y,maxVelocity.y), 0);
					}
					else
					{
						// A log-tagged crate child is not launched itself; its own children get a
						// small sideways and downward velocity.
						foreach(Transform secondChild in child)
						{
							minVelocity = new Vector2(-100,0);
							maxVelocity = new Vector2(100,-100);
							
							Rigidbody rigidBody = secondChild.GetComponent<Rigidbody>();
							rigidBody.velocity = new Vector3(UnityEngine.Random.Range(minVelocity.x,maxVelocity.x),UnityEngine.Random.Range(minVelocity.y,maxVelocity.y), 0);
						}
					}
				}
				else
				{
					// Every other child must carry a Rigidbody.
					Rigidbody rigidBody = child.GetComponent<Rigidbody>();
					rigidBody.velocity = new Vector3(UnityEngine.Random.Range(minVelocity.x,maxVelocity.x),UnityEngine.Random.Range(minVelocity.y,maxVelocity.y), 0);
				}
			}
		}
    }
	
	public void ThrowFurther()
	{
		int iLayerMask = LayerMask.NameToLayer("Particles");
		Physics.IgnoreLayerCollision(iLayerMask, iLayerMask);
		
		// Scripted types never get the upward lift.
		if(m_eParticleType == EParticleType.Fridge || m_eParticleType == EParticleType.Vending || m_eParticleType == EParticleType.Propane|| m_eParticleType == EParticleType.Sofa)
		{
			return;
		}
		
		m_bThrowObject = true;
	}
	void FirstBlast()
	{
		transform.GetChild(0).gameObject.SetActive(true);
		Destroy(transform.GetChild(0).gameObject,1.0f);
	}
	
	void SecondBlast()
	{
		transform.GetChild(1).gameObject.SetActive(true);
		Destroy(transform.GetChild(1).gameObject,1.0f);
	}
	
	void ThirdBlast()
	{
		transform.GetChild(2).gameObject.SetActive(true);
		Destroy(transform.GetChild(2).gameObject,1.0f);
	}
	
	void FourthBlast()
	{
		transform.GetChild(3).gameObject.SetActive(true);
		Destroy(transform.GetChild(3).gameObject,1.0f);
	}
	
	void FifthBlast()
	{
		transform.GetChild(4).gameObject.SetActive(true);
		Destroy(transform.GetChild(4).gameObject,1.0f);
	}
	
	void SixthBlast()
	{
		transform.GetChild(5).gameObject.SetActive(true);
		Destroy(transform.GetChild(5).gameObject,1.0f);
	}
	void Update()
	{
		// The early return also freezes the lift timer while paused.
		if(Main.g_pauseGame)
		{
			return;
		}
		
        m_fTimer -= Time.deltaTime;
		if(!ObstacleSpawner.g_bMovementStopped)
		{
	       	// Scroll speed matches m_fObstacleMovingSpeed, 775 units per second.
	       	transform.Translate(Vector3.left * Time.deltaTime * m_fObstacleMovingSpeed);
		}
		
		if(m_bThrowObject)
		{
			if(m_fTimer > 0f)
			transform.Translate(Vector3.up * Time.deltaTime * 500 * m_fTimer );
		}
		
		// These types keep their children unspun: animated types rely on their own rotation clips.
		if(m_eParticleType == EParticleType.Fridge || m_eParticleType == EParticleType.Vending || m_eParticleType == EParticleType.Sofa || m_eParticleType == EParticleType.Crate)
		{
			return;
		}
		
		// Each child spins 50 degrees per second around z.
		foreach(Transform child in transform)
		child.Rotate(0, 0, 50 * Time.deltaTime);
	 	
	}
	
	/// <summary>
	/// Works only while obstacle movement is stopped, lowering m_fMoveSpeed toward m_fMinSpeed,
	/// clamping it there, and setting m_fSpeed to five times the result.
	/// </summary>
	void SetSpeed()
	{
		if(!ObstacleSpawner.g_bMovementStopped)
		{
			return;
		}
		
		if(m_fMoveSpeed > m_fMinSpeed)
		{
			counter += counterSpeed * (int)Time.deltaTime;
			m_fMoveSpeed -= m_iSpeedDx * counter * Time.deltaTime;
		}
		else
		{
			m_fMoveSpeed = m_fMinSpeed;
		}
		
		m_fSpeed = 5 * m_fMoveSpeed;
	}
}
