/*
 * Sorts an obstacle into a kind by its lowercased name, then hangs collectible energy cans above
 * it. A normal obstacle gets a row or arch of green cans. From level 4 up, some small obstacles
 * get a single coloured power-up can instead. Start sets the kind, reads Rigby's two jump heights
 * and calls EnergyCanPlacement. Each Update then bobs the can container, spins each can's first
 * child and, once a magnet trigger has been entered, pulls the cans towards Rigby. The static
 * fields are shared by every obstacle: g_bPowerUpSpawned stops new power-up rolls while it is
 * true, and g_strType keeps the kind of the cans placed last so the spawner can size the next gap.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
    string m_strPurpleEnergyCanPath = "Prefabs/EnergyCans/PurpleEnergyCan";
    string m_strYellowEnergyCanPath = "Prefabs/EnergyCans/YellowEnergyCan";
    string m_strGreenEnergyCanPath = "Prefabs/EnergyCans/GreenEnergyCan";
    string m_strBlackEnergyCanPath = "Prefabs/EnergyCans/BlackEnergyCan";
    string m_strBrownEnergyCanPath = "Prefabs/EnergyCans/BrownEnergyCan";
    string m_strWhiteEnergyCanPath = "Prefabs/EnergyCans/WhiteEnergyCan";
    string m_strBlueEnergyCanPath = "Prefabs/EnergyCans/BlueEnergyCan";
    string m_strRedEnergyCanPath = "Prefabs/EnergyCans/RedEnergyCan";

    /// <summary>
    /// Horizontal x gap between neighbouring cans in a row.
    /// </summary>
    int m_iDistBetweenCans = 100;
    /// <summary>
    /// Can count for non-tunnel rows; EnergyCanPlacement overwrites it with 7 or 3 for tunnels and
    /// with 1 for a power-up.
    /// </summary>
    int m_iNoOfCans = 3;
    /// <summary>
    /// Drop applied to cans at odd offsets from the centre; it is set to 0 for tunnels so their row
    /// stays flat.
    /// </summary>
    int m_iHeightDiffOfCan = 25;

    private EObstacleType m_eObstacleType;
    private Rigby m_ptrRigby;

    Vector3 m_v3RigbySmallJumpHeight;
    Vector3 m_v3RigbyDoubleJumpHeight;

    /// <summary>
    /// Empty container made in EnergyCanPlacement that parents the green cans; UpAndDownMovement
    /// moves it, and every child moves with it.
    /// </summary>
    GameObject m_ptrEnergy;

    /// <summary>
    /// Bobbing endpoints, captured on the first UpAndDownMovement call; m_v3ReqdPos is whichever
    /// endpoint the container is heading for.
    /// </summary>
    Vector3 m_v3UpperPosition;
    Vector3 m_v3LowerPosition;
    Vector3 m_v3ReqdPos;

    int m_iCounter;

    /// <summary>
    /// Spawned cans; an entry compares equal to null once Unity has destroyed that can, and the
    /// loops skip such entries.
    /// </summary>
    GameObject[] m_pszEnergyCan;
    bool m_bPowerUp;
    bool m_bStarted;

    /// <summary>
    /// Set when an obstacle rolls a power-up, and no obstacle rolls another while it is true;
    /// OnDestroy clears it if the power-up was not collected.
    /// </summary>
    static public bool g_bPowerUpSpawned;
    /// <summary>
    /// Kind of the cans placed last: "small", "tall" or "tunnel". Unity runs Start after
    /// Instantiate returns, so a spawner reading this just after instantiating an obstacle sees the
    /// value left by an earlier one.
    /// </summary>
    public static string g_strType = "small";
    /// <summary>
    /// Running total of green cans placed by all obstacles, added to once for each green row.
    /// </summary>
    public static int g_iTotalGreenCans;

    bool m_bEnableMove;

    // Use this for initialization
    void Start()
    {
        // Lowercased once, so the substring checks below ignore case.
        string strName = this.name.ToLower();

        // Golf carts skip the Rigby lookup and get no cans; Update also returns early for them, so
        // those fields stay unset.
        if (strName.Contains("golf"))
        {
            m_eObstacleType = EObstacleType.GolfCart;
            return;
        }

        if (strName.Contains("tunnel") || strName.Contains("pipe"))
        {
            m_eObstacleType = EObstacleType.Tunnel;
        }
        else if (strName.Contains("propane") || strName.Contains("crate"))
        {
            m_eObstacleType = EObstacleType.Tall;
        }
        else
        {
            m_eObstacleType = EObstacleType.Small;
        }

        // Needs an object tagged Rigby that carries a Rigby component; the two jump heights read
        // here set the can heights in EnergyCanPlacement.
        m_ptrRigby = GameObject.FindGameObjectWithTag("Rigby").GetComponent<Rigby>();
        m_v3RigbySmallJumpHeight = m_ptrRigby.JumpHeight(EObstacleType.Small);
        m_v3RigbyDoubleJumpHeight = m_ptrRigby.JumpHeight(EObstacleType.Tall);

        if (strName.Contains("rock"))
        {
            // Random.Range with int arguments excludes the upper bound, so random is 0, 1 or 2 and
            // each rock sprite is equally likely.
            int random = Random.Range(0, 3);
            string spriteName = "rock1";

            if (random == 0)
            {
                spriteName = "rock1";
            }
            else if (random == 1)
            {
                spriteName = "rock2";
            }
            else if (random == 2)
            {
                spriteName = "rock3";
            }

            // Only direct children are visited; each one whose name contains sprite gets the
            // chosen rock image.
            foreach (Transform child in transform)
            {
                if (child.name.ToLower().Contains("sprite"))
                {
                    UISprite sprite = child.GetComponent<UISprite>();
                    sprite.spriteName = spriteName;
                }
            }
        }

        EnergyCanPlacement();
    }

    void EnergyCanPlacement()
    {
        // The can loop runs from index to -index, so -1 gives offsets -1, 0, 1 (three cans) and -3
        // gives -3 to 3 (seven cans).
        int index = -1;
        float canHeight = 0;

        if (m_eObstacleType == EObstacleType.Small)
        {
            // Cans sit 50 above the top of a small jump.
            canHeight = m_v3RigbySmallJumpHeight.y + 50;
            int chance = Random.Range(0, 100);

            // chance is 0 to 99, so this roll passes 17 times in 100. The power-up also needs a
            // level above 3, no power-up already marked as spawned, and the level manager's
            // permission.
            if (chance < 17 && GameController.g_iCurrentLevel > 3 && !g_bPowerUpSpawned && LevelManager.g_bCanSpawnPowerUP)
            {
                m_bPowerUp = true;
                g_bPowerUpSpawned = true;
            }
                
            g_strType = "small";
        }
        else
        {
            // Tall and tunnel obstacles both start from the double-jump height; the tunnel branch
            // below then replaces it.
            g_strType = "tall";
            canHeight = m_v3RigbyDoubleJumpHeight.y + 50;
        }


        if (m_eObstacleType == EObstacleType.Tunnel)
        {
            // Tunnel cans run flat at the obstacle's own height, seven wide, or three for a short
            // tunnel.
            canHeight = transform.position.y;
            m_iNoOfCans = 7;
            m_iHeightDiffOfCan = 0;
            index = -3;

            // Unlike the earlier checks, this uses the name before lowercasing, so the match is
            // case-sensitive.
            if (transform.name.Contains("short"))
            {
                m_iNoOfCans = 3;
                index = -1;
            }

            g_strType = "tunnel";
        }

        // The container is placed at the canHeight known at this point; the later switch to the
        // tall height moves only the cans placed after it, not this object.
        m_ptrEnergy = new GameObject();
        m_ptrEnergy.transform.position = new Vector3(transform.position.x, canHeight, -9);
        m_ptrEnergy.transform.parent = transform;
        m_ptrEnergy.name = "Energy";

        if (!m_bPowerUp)
        {
            // From level 4 on, one small obstacle in four carries its cans at the tall height.
            if (GameController.g_iCurrentLevel + 1 > 3 && canHeight == m_v3RigbySmallJumpHeight.y + 50 && Random.Range(0, 4) == 1)
            {
                // The equality holds only for Small obstacles, whose canHeight came from the small
                // jump; g_strType is switched as well, so the next gap is spaced as after a tall
                // obstacle.
                canHeight = m_v3RigbyDoubleJumpHeight.y + 50;
                g_strType = "tall";
            }

            m_pszEnergyCan = new GameObject[m_iNoOfCans];
            int j = 0;

            // Worked example with three cans at canHeight 300: i = -1, 0, 1 gives x offsets -100,
            // 0, 100, and i*i%2 = 1, 0, 1 gives heights 275, 300, 275, an arch peaking over the
            // obstacle. Tunnels have no drop, so their cans line up flat.
            for (int i = index; i <= (index * -1); i++)
            {
                GameObject energyCan = (GameObject)Instantiate(Resources.Load(m_strGreenEnergyCanPath));
                energyCan.transform.parent = m_ptrEnergy.transform;
                energyCan.transform.position = new Vector3(transform.position.x + i * m_iDistBetweenCans, canHeight - (i * i % 2) * m_iHeightDiffOfCan, -9);

                // j counts every pass of the loop; the guard stops a mismatch between m_iNoOfCans
                // and the loop length from writing past the array.
                if (m_pszEnergyCan.Length > j)
                {
                    m_pszEnergyCan[j] = energyCan;
                }
            
                j++;
            }

            // Counts cans when they are placed, whether or not they are collected later.
            g_iTotalGreenCans += m_iNoOfCans;
        }
        else
        {
            // A power-up is one coloured can parented straight to the obstacle, not to the
            // container, so it spins but does not bob.
            m_iNoOfCans = 1;
            m_pszEnergyCan = new GameObject[m_iNoOfCans];

            GameObject energyCan;

            if (GameController.g_iCurrentLevel == 4)
            {
                // Random.Range(0, 70) gives 0 to 69: red on 50 of 70 rolls and white on the other
                // 20. Levels 5 and 6 use the same split with blue or brown in place of white.
                int color = Random.Range(0, 70);

                if (color < 50)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strRedEnergyCanPath));
                }
                else
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strWhiteEnergyCanPath));
                }

                energyCan.transform.parent = transform;
                energyCan.transform.position = new Vector3(transform.position.x, canHeight, -9);
            }
            else if (GameController.g_iCurrentLevel == 5)
            {
                int color = Random.Range(0, 70);

                if (color < 50)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strRedEnergyCanPath));
                }
                else
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strBlueEnergyCanPath));
                }

                energyCan.transform.parent = transform;
                energyCan.transform.position = new Vector3(transform.position.x, canHeight, -9);
            }
            else if (GameController.g_iCurrentLevel == 6)
            {
                int color = Random.Range(0, 70);

                if (color < 50)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strRedEnergyCanPath));
                }
                else
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strBrownEnergyCanPath));
                }

                energyCan.transform.parent = transform;
                energyCan.transform.position = new Vector3(transform.position.x, canHeight, -9);
            }
            else if (GameController.g_iCurrentLevel == 7)
            {
                int color = Random.Range(0, 70);

                // Level 7 splits the 70 rolls as black 30, red 20 and white 20.
                if (color < 30)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strBlackEnergyCanPath));
                }
                else if (color < 50)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strRedEnergyCanPath));
                }
                else
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strWhiteEnergyCanPath));
                }

                energyCan.transform.parent = transform;
                energyCan.transform.position = new Vector3(transform.position.x, canHeight, -9);
            }
            else if (GameController.g_iCurrentLevel == 8)
            {
                int color = Random.Range(0, 70);

                // Level 8 splits the 70 rolls as black, red and yellow 20 each, and brown 10.
                if (color < 20)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strBlackEnergyCanPath));
                }
                else if (color < 40)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strRedEnergyCanPath));
                }
                else if (color < 60)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strYellowEnergyCanPath));
                }
                else
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strBrownEnergyCanPath));
                } 

                energyCan.transform.parent = transform;
                energyCan.transform.position = new Vector3(transform.position.x, canHeight, -9);
            }
            else if (GameController.g_iCurrentLevel >= 9)
            {
                Debug.Log("Power set up");
                // From level 9 on the roll is out of 90: red 30, and black, white, purple, brown,
                // blue and yellow 10 each.
                int color = Random.Range(0, 90);

                if (color < 10)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strBlackEnergyCanPath));
                }
                else if (color < 40)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strRedEnergyCanPath));
                }
                else if (color < 50)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strWhiteEnergyCanPath));
                }
                else if (color < 60)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strPurpleEnergyCanPath));
                }
                else if (color < 70)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strBrownEnergyCanPath));
                }
                else if (color < 80)
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strBlueEnergyCanPath));
                }
                else
                {
                    energyCan = (GameObject)Instantiate(Resources.Load(m_strYellowEnergyCanPath));
                } 

                energyCan.transform.parent = transform;
                energyCan.transform.position = new Vector3(transform.position.x, canHeight, -9);
            }
            else
            {
                energyCan = (GameObject)Instantiate(Resources.Load(m_strRedEnergyCanPath));
                energyCan.transform.parent = transform;
                energyCan.transform.position = new Vector3(transform.position.x, canHeight, -9);
            }

            m_pszEnergyCan[0] = energyCan;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Golf carts never set m_ptrRigby or the can array, so nothing below may run for them.
        if (m_eObstacleType == EObstacleType.GolfCart)
        {
            return;
        }

        CanBehaviour();
        MoveCanTowardsRigby();
    }

    /// <summary>
    /// Only a collider tagged MagnetCollider turns the pull on, and nothing in this class turns it
    /// off again.
    /// </summary>
    void OnTriggerEnter(Collider hit)
    {
        if (hit.tag == "MagnetCollider")
        {
            m_bEnableMove = true;

        }
    }

    void MoveCanTowardsRigby()
    {
        if (m_bEnableMove)
        {
            for (int j = 0; j < m_pszEnergyCan.Length; j++)
            {
                // Reset for each can, as it is divided and scaled by that can's distance below.
                float changeMoveSpeed = 500000f;
                if (m_pszEnergyCan[j] != null)
                {
                    Vector3 dir = (m_ptrRigby.transform.position - m_pszEnergyCan[j].transform.position).normalized;
                    float dist = Vector3.Distance(m_ptrRigby.transform.position, m_pszEnergyCan[j].transform.position);
         
                    // Only cans whose world x is below 50 are pulled.
                    if (m_pszEnergyCan[j].transform.position.x < 50)
                    {
                        // The Lerp factor works out to 500000 * deltaTime² / dist. At 60 fps that
                        // is about 139 / dist, so a can 500 away closes about 28% of the gap each
                        // frame. A can within about 139 units lands on Rigby at once, because Lerp
                        // clamps the factor to 1.
                        changeMoveSpeed = changeMoveSpeed / dist * Time.deltaTime;
                        m_pszEnergyCan[j].transform.position = Vector3.Lerp(m_pszEnergyCan[j].transform.position, m_ptrRigby.transform.position, changeMoveSpeed * Time.deltaTime);
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
        // Only direct children are checked. That covers the power-up can, which is parented to the
        // obstacle, but not the green cans inside the Energy container. A power-up can still
        // attached here clears Rigby's collected flag.
        foreach (Transform child in transform)
        {
            if (child.name.ToLower().Contains("energycan"))
            {
                Rigby.g_bPowerCollected = false;
            }
        }

        // A power-up owned by this obstacle and not collected frees the shared flag, so a later
        // small obstacle can roll one.
        if (m_bPowerUp && !Rigby.g_bPowerCollected)
        {
            g_bPowerUpSpawned = false;
        }
    }

    void CanBehaviour()
    {
        // Golf carts never create the array.
        if (m_pszEnergyCan == null)
        {
            return;
        }

        UpAndDownMovement();

        for (int i = 0; i < m_pszEnergyCan.Length; i++)
        {
            if (m_pszEnergyCan[i] != null)
            {
                RotateCanBackgroundImage(m_pszEnergyCan[i]);
            }
        }
    }

    void RotateCanBackgroundImage(GameObject energyCan)
    {
        float rotationSpeed = -100;

        // Each can must have a child at index 0; that child spins at -100 degrees per second about
        // the z axis.
        GameObject energyCanBG = energyCan.transform.GetChild(0).gameObject;
        energyCanBG.transform.Rotate(Vector3.forward * rotationSpeed * Time.deltaTime);
    }

    void UpAndDownMovement()
    {
        //For Tunnel. It should not move up and down
        if (m_eObstacleType == EObstacleType.Tunnel)
        {
            return;
        }

        float speed = 40f;
        float diff = 0;

        // The endpoints are taken from the container's position on the first frame, so it bobs
        // between there and 30 units lower.
        if (!m_bStarted)
        {
            m_bStarted = true;
            float travelDistance = 30;
            m_v3UpperPosition = m_ptrEnergy.transform.position;
            m_v3LowerPosition = m_v3UpperPosition - new Vector3(0, travelDistance, 0);
            m_v3ReqdPos = m_v3UpperPosition;
        }

        // diff is the absolute vertical gap to the current target.
        if (m_ptrEnergy.transform.position.y > m_v3ReqdPos.y)
        {
            diff = m_ptrEnergy.transform.position.y - m_v3ReqdPos.y;
        }
        else if (m_ptrEnergy.transform.position.y < m_v3ReqdPos.y)
        {
            diff = m_v3ReqdPos.y - m_ptrEnergy.transform.position.y;
        }

        // Within 1 unit of the target, the target flips and diff is recomputed, which also keeps
        // the division below off a near-zero diff.
        if (diff < 1)
        {
            if (m_v3ReqdPos == m_v3UpperPosition)
            {
                m_v3ReqdPos = m_v3LowerPosition;
            }
            else
            {
                m_v3ReqdPos = m_v3UpperPosition;
            }

            if (m_ptrEnergy.transform.position.y > m_v3ReqdPos.y)
            {
                diff = m_ptrEnergy.transform.position.y - m_v3ReqdPos.y;
            }
            else if (m_ptrEnergy.transform.position.y < m_v3ReqdPos.y)
            {
                diff = m_v3ReqdPos.y - m_ptrEnergy.transform.position.y;
            }
        }

        // The factor deltaTime * 40 / diff applied to a gap of diff gives a step of 40 *
        // deltaTime, so the container moves at about 40 units per second. At 60 fps with diff 30
        // the factor is about 0.022 and the step about 0.67. Close to the target the factor would
        // pass 1, and Lerp clamps it.
        m_ptrEnergy.transform.position = new Vector3(m_ptrEnergy.transform.position.x, Mathf.Lerp(m_ptrEnergy.transform.position.y, m_v3ReqdPos.y, Time.deltaTime * (speed / diff)), m_ptrEnergy.transform.position.z);
    }

    /// <summary>
    /// The value is set by Start, so it is only meaningful after Start has run.
    /// </summary>
    public EObstacleType GetObstacleType()
    {
        return m_eObstacleType;
    }
}
