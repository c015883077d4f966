/*
 * Creates obstacle prefabs by list index in a row along x and slides every spawned obstacle left
 * each frame. PositionNextObstacle places each new one after the previous one. It leaves a wider
 * gap after names containing tunnel, crate, propane, vending or sofa, or after tall cans, and
 * records each obstacle in the static spawned list. Update, IncreaseObstacleDistance and
 * SendObstaclesBack all walk that list. Events from the shared EventHandler reset the speed, push
 * the row further away, start a slow-down to a stop, or destroy every obstacle; RegisterEvents
 * runs from Init, which the constructor calls, and UnRegisterEvents from Destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ObstacleSpawner: EventListener
{
	private bool m_bSpawnTunnel = true;

    /// <summary>
    /// x distance that obstacles are pushed away by after a start, stop, death or level change, and
    /// when instructions show.
    /// </summary>
    const int DEFAULT_DIST = 2500;

    /// <summary>
    /// Base gap between one obstacle and the next, added on top of their half-widths; editable in
    /// the Inspector.
    /// </summary>
    [SerializeField]
    private float m_fDistanceBetweenObstacles = 1000.0f;
    private float m_fdepth = -10.6f;

    /// <summary>
    /// Prefabs in the order Init loads them; SpawnObstacle's index picks from this list.
    /// </summary>
    List<GameObject> m_pszIObstacleList;
	/// <summary>
	/// Every spawned obstacle, kept static; the per-frame loops drop destroyed entries as they
	/// reach them.
	/// </summary>
	public static List<Transform> m_pszISpawnedObstacleList;

	GameObject m_ptrIObstacleParent = null;
	/// <summary>
	/// The obstacle placed last; the next one is positioned from it. Unity's bool conversion treats
	/// a destroyed one as absent.
	/// </summary>
	GameObject m_ptrPrevObstacle = null;

	/// <summary>
	/// Current leftward speed shared by all obstacles; SetSpeed overwrites it while stopping.
	/// </summary>
	private float m_fObstacleMovingSpeed = 775f;
	private float m_fObstacleSpeedMultiplier = 1f;

    int m_iMaxTunnelAllowed = 3;

    public static bool g_bMovementStopped;
	/// <summary>
	/// Incremented once per spawn.
	/// </summary>
	public static int g_iObstaclePresent = 0;

	/// <summary>
	/// Half of this Inspector value is added to every gap; it is not read from the previous
	/// obstacle.
	/// </summary>
	[SerializeField]
	float m_fPrevObstacleWidth = 0f;

    /// <summary>
    /// Speed that SetSpeed reduces during a stop, copied into m_fObstacleMovingSpeed each frame.
    /// </summary>
    float m_fMoveSpeed = 800f;

    int m_iTotalGreenCans = 0;

    /// <summary>
    /// One-shot request: the next spawn pushes all obstacles away by DEFAULT_DIST and then clears
    /// it.
    /// </summary>
    bool m_bIncreaseObstacleDistance;

    /// <summary>
    /// Deceleration scale used by SetSpeed.
    /// </summary>
    int m_iSpeedDx = 100;

    int m_iMinSpeed;

    bool m_bMovementStopped;

    /// <summary>
    /// Each member from Rock to TunnelShort equals the zero-based list index of its prefab plus
    /// one; the golfCart prefab at index 11 has no member.
    /// </summary>
    public enum ObstacleType {
        None = 0,
        Rock = 1,
        EmpytBoxes = 2,
        TrashCans = 3,
        PaintCans = 4,
        Propane = 5,
        Tunnel = 6,
        Arcade = 7,
	    Fridge = 8,
	    Sofa = 9,
	    VendingMachine = 10,
        TunnelShort = 11,
        Count = 12
    };
		
	public ObstacleSpawner()
	{
        Init();
	}

	public void Init()
	{
		m_pszIObstacleList = new List<GameObject> ();

		m_pszISpawnedObstacleList = new List<Transform>();

		// Parent for spawned obstacles, found here by name; DestroyObjects instead finds its
		// parent by the ObstacleParent tag.
		m_ptrIObstacleParent = GameObject.Find("Obstacles");

		m_pszIObstacleList.Add (Resources.Load("Prefabs/Obstacles/rock") as GameObject);
		m_pszIObstacleList.Add (Resources.Load("Prefabs/Obstacles/crate") as GameObject); 
		m_pszIObstacleList.Add (Resources.Load("Prefabs/Obstacles/trashcans") as GameObject);
		m_pszIObstacleList.Add (Resources.Load("Prefabs/Obstacles/paintcans") as GameObject);
		m_pszIObstacleList.Add (Resources.Load ("Prefabs/Obstacles/propane") as GameObject);
		m_pszIObstacleList.Add (Resources.Load ("Prefabs/Obstacles/tunnel") as GameObject);
		m_pszIObstacleList.Add (Resources.Load ("Prefabs/Obstacles/arcade") as GameObject);
		m_pszIObstacleList.Add (Resources.Load ("Prefabs/Obstacles/fridge") as GameObject);
		m_pszIObstacleList.Add (Resources.Load ("Prefabs/Obstacles/sofa") as GameObject);
		m_pszIObstacleList.Add (Resources.Load ("Prefabs/Obstacles/vending") as GameObject);
		m_pszIObstacleList.Add (Resources.Load ("Prefabs/Obstacles/shorttunnel") as GameObject);
        m_pszIObstacleList.Add(Resources.Load("Prefabs/Obstacles/golfCart") as GameObject);

        // Listening starts as soon as the lists exist.
        RegisterEvents();
    }


    /// <summary>
    /// obstacleIndex is a list position from 0 to 11, not an ObstacleType value.
    /// </summary>
    public void SpawnObstacle(int obstacleIndex)
    {
        PositionNextObstacle(obstacleIndex);
    }

    /// <summary>
    /// The multiplier stays 1 in this class, so this returns the current moving speed.
    /// </summary>
    public float obstacleSpeed()
    {
        return m_fObstacleSpeedMultiplier * m_fObstacleMovingSpeed;
    }


	private void PositionNextObstacle( int obstacleIndex )
	{
        
        Transform objectToSpawn = m_pszIObstacleList[obstacleIndex].transform;
        // The clone starts at the prefab's own position and rotation; only x is changed below.
        Transform spawnObj = UnityEngine.Object.Instantiate(objectToSpawn, objectToSpawn.position, objectToSpawn.rotation) as Transform;
        spawnObj.transform.parent = m_ptrIObstacleParent.transform;

        m_pszISpawnedObstacleList.Add(spawnObj);
      
        float targetPosition = 0;
        // The clone's world x scale is used as its width.
        float obstacleScaleValue = spawnObj.lossyScale.x;

        if (m_ptrPrevObstacle)
        {
            // Clone names carry a (Clone) suffix, but Contains still matches, and tunnel also
            // matches shorttunnel.
            if (m_ptrPrevObstacle.name.Contains("tunnel") || m_ptrPrevObstacle.name.Contains("crate") || m_ptrPrevObstacle.name.Contains("propane") || m_ptrPrevObstacle.name.Contains("vending") || m_ptrPrevObstacle.name.Contains("sofa"))
            {
                // Worked example: previous obstacle at x 1500, new scale 200, gap 1000,
                // m_fPrevObstacleWidth 0 gives 1500 + 100 + 1000 + 0 + 400 = 3000 after a tunnel,
                // or 2700 with the +100 of the last branch.
                targetPosition = m_ptrPrevObstacle.transform.position.x + obstacleScaleValue / 2 + m_fDistanceBetweenObstacles + (m_fPrevObstacleWidth / 2) + 400;
            }
            else if (m_ptrPrevObstacle && Obstacle.g_strType == "tall")
            {
                // g_strType is left by whichever obstacle last ran Start, so a small obstacle
                // whose cans were raised to the tall height also triggers the extra 400.
                targetPosition = m_ptrPrevObstacle.transform.position.x + obstacleScaleValue / 2 + m_fDistanceBetweenObstacles + (m_fPrevObstacleWidth / 2) + 400;
            }
            else
            {
                targetPosition = m_ptrPrevObstacle.transform.position.x + obstacleScaleValue / 2 + m_fDistanceBetweenObstacles + (m_fPrevObstacleWidth / 2) + 100;
            }
        }
        else
        {
            // Used for the first obstacle, after a level change clears the previous one, or when
            // the previous one has been destroyed.
            targetPosition = 1200;
        }

        if (LevelManager.g_bIsTutorial)
        {
            // Tutorial levels get an extra 250.
            targetPosition += 250;
        }

        spawnObj.position = new Vector3(targetPosition, spawnObj.position.y, spawnObj.position.z);

        m_ptrPrevObstacle = spawnObj.gameObject;
        g_iObstaclePresent++;

        // Runs after placement, so the new obstacle is shifted with the rest and keeps its
        // spacing.
        if (m_bIncreaseObstacleDistance)
        {
            m_bIncreaseObstacleDistance = false;
            IncreaseObstacleDistance(DEFAULT_DIST);
        }
    }

    public static bool g_bIsInstructionShowing = false;

    /// <summary>
    /// Each event added here is removed in UnRegisterEvents; the two lists must stay in step.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME, this);
        EventHandler.SharedInstance ().AddListener (EventId.EVENT_POWERUP_SPAWNED, this);
        EventHandler.SharedInstance ().AddListener (EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_GAMEOVER, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_NEXT_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_DIED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_INCREASE_OBSTACLE_DISTANCE, this);
    }


    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME, this);
        EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_POWERUP_SPAWNED, this);
        EventHandler.SharedInstance ().RemoveListener (EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_GAMEOVER, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEXT_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_DIED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_INCREASE_OBSTACLE_DISTANCE, this);
    }


    public void EventHandlerCallBack(EventId type, object data)
    {
        switch (type)
        {
            case EventId.EVENT_START_GAME:
                m_bIncreaseObstacleDistance = true;
                g_bIsInstructionShowing = false;
                m_iTotalGreenCans = 0;
                g_bMovementStopped = false;
                m_bMovementStopped = false;
                // Restores full speed after a stop or death.
                m_fObstacleMovingSpeed = Main.g_fMaxMoveSpeed;

                if (GameController.g_iCurrentLevel < 3)
                {
                    m_bIncreaseObstacleDistance = true;
                }

                counter = 0;
                break;

            case EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP:
                // Starts a quick slow-down: counter restarts and grows by 1 each frame.
                m_bIncreaseObstacleDistance = true;
                g_bIsInstructionShowing = false;
                g_bMovementStopped = true;
                m_bMovementStopped = true;
                counter = 0;
                counterSpeed = 1;
                // Deceleration starts from full speed, whatever the speed was before.
                m_fMoveSpeed = Main.g_fMaxMoveSpeed;
                break;

            case EventId.EVENT_APPLICATION_GAMEOVER:
                g_bIsInstructionShowing = false;
                // Destroys the obstacles but keeps m_ptrPrevObstacle; once it is destroyed it
                // reads as false, so the next spawn starts at 1200.
                DestroyObjects();
                break;

            case EventId.EVENT_NEXT_LEVEL:
            case EventId.EVENT_REPLAY_LEVEL:
                m_bIncreaseObstacleDistance = true;
                g_bIsInstructionShowing = false;
                m_iTotalGreenCans = 0;
                DestroyObjects();
                // Clearing it makes the next spawn start at x 1200.
                m_ptrPrevObstacle = null;
                m_fObstacleMovingSpeed = Main.g_fMaxMoveSpeed;
                g_bMovementStopped = false;
                m_bMovementStopped = false;
                break;

            case EventId.EVENT_RIGBY_DIED:
                m_bIncreaseObstacleDistance = true;
                g_bIsInstructionShowing = false;
                g_bMovementStopped = true;
                m_bMovementStopped = true;
                counter = 0;
                // A tenth of the stop rate, so a death slows the obstacles more gradually; see
                // SetSpeed.
                counterSpeed = 0.1f;
                m_fMoveSpeed = Main.g_fMaxMoveSpeed;
                break;

            case EventId.EVENT_POWERUP_SPAWNED:
                break;

            case EventId.EVENT_INCREASE_OBSTACLE_DISTANCE:
                IncreaseObstacleDistance();
                break;
        }
    }

    /// <summary>
    /// Frame-counted deceleration state for SetSpeed, reset by the stop and death events.
    /// </summary>
    float counter = 0;
    float counterSpeed = 1;

    public void Update()
    {
        // Movement uses the speed set by the previous frame's SetSpeed call.
        MoveObstacles();
        SetSpeed();

        if (g_bIsInstructionShowing)
        {
            // Pushes the row away once; SendObstaclesBack clears the flag.
            SendObstaclesBack(DEFAULT_DIST);
        }
    }

    void SetSpeed()
    {
        if (m_bMovementStopped)
        {
            // counter grows by counterSpeed each frame, so the cut per frame grows linearly. With
            // counterSpeed 1 at 60 fps the total after n frames is 100 * n(n+1) / 120, so shedding
            // 800 takes about 31 frames; counterSpeed 0.1 needs about 98 frames.
            if (m_fMoveSpeed > m_iMinSpeed)
            {
                counter += counterSpeed;
                m_fMoveSpeed -= m_iSpeedDx * counter * Time.deltaTime;
            }
            else
            {
                // Once the speed is at or below m_iMinSpeed it snaps to 0 and stays there until an
                // event resets it.
                m_fMoveSpeed = 0;
            }

            // Copied only while stopping; otherwise the speed set by the last event stands.
            m_fObstacleMovingSpeed = m_fMoveSpeed;
        }
    }

    

    void DestroyObjects()
    {        
        // Needs an object tagged ObstacleParent.
        GameObject obstacleParent = GameObject.FindWithTag("ObstacleParent");
        int totalChild = obstacleParent.transform.childCount;
  
        if (totalChild > 0)
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount and GetChild(i)
            // stay valid through the loop.
            for (int i = 0; i < totalChild; i++)
            {    
                GameObject.Destroy(obstacleParent.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Only unregisters from events; spawned obstacles are left in place.
    /// </summary>
    public void Destroy()
    {
        UnRegisterEvents();
    }

    /// <summary>
    /// Shifts every live spawned obstacle right by increaseDistance, 2500 by default, against the
    /// direction they move.
    /// </summary>
    public void IncreaseObstacleDistance(int increaseDistance = DEFAULT_DIST)
    {
        foreach (Transform t in m_pszISpawnedObstacleList)
        {
            if (t != null)
            {
                t.transform.position += new Vector3(increaseDistance, 0, 0);
            }
        }
    }

    void ReplaceTunnel()
    {
        for (int i = 0; i < m_pszISpawnedObstacleList.Count; i++)
        {
            Transform t = m_pszISpawnedObstacleList[i];

            if (t != null)
            {
                if (t.transform.position.x > 1000 && t.name.Contains("tunnel"))
                {                    
                    Debug.Log("ReplaceTunnel");
                    Vector3 v3Pos = t.position;

                    GameObject tunnel = m_pszIObstacleList[0];
                    v3Pos.y = tunnel.transform.position.y;
                    v3Pos.z = tunnel.transform.position.z;

                    GameObject newTunnel = UnityEngine.Object.Instantiate(tunnel, v3Pos, tunnel.transform.rotation) as GameObject;
                    newTunnel.transform.parent = m_ptrIObstacleParent.transform;


                    m_pszISpawnedObstacleList.Insert(m_pszISpawnedObstacleList.IndexOf(t), newTunnel.transform);
                    m_pszISpawnedObstacleList.Remove(t);
                    UnityEngine.Object.Destroy(t.gameObject); 
                }
            }
        }
    }

    void SendObstaclesBack(float val)
    {
        // Starts at index 2, so the first two entries keep their places while the rest move right
        // by val.
        for (int i = 2; i < m_pszISpawnedObstacleList.Count; i++)
        {
            Transform t = m_pszISpawnedObstacleList[i];

            if (t != null)
            {
                t.position = new Vector3(t.position.x + val, t.position.y, t.position.z);
            }
            else
            {
                // The entry after a removed one moves up to i, so i is read again.
                m_pszISpawnedObstacleList.Remove(t);
                i--;
            }
        }

        // Cleared so that Update does not repeat the push.
        g_bIsInstructionShowing = false;
    }

    void MoveObstacles()
    {
        for (int i = 0; i < m_pszISpawnedObstacleList.Count; i++)
        {
            Transform t = m_pszISpawnedObstacleList[i]; 

            if (t != null)
            {
                // Translate defaults to the object's local axes, so left follows each obstacle's
                // own rotation.
                t.Translate(Vector3.left * Time.deltaTime * m_fObstacleMovingSpeed);
            }
            else
            {
                // Destroyed obstacles compare equal to null and are dropped; i-- re-reads the
                // index that the next entry shifted into.
                m_pszISpawnedObstacleList.Remove(t);
                i--;
            }
        }
    }
}
