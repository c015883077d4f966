using UnityEngine;

/// <summary>
/// Runs a level or the endless mode: owns the obstacle spawner and the characters, spawns the
/// obstacles, and answers the end of a level, game over, next level, replay and challenge complete.
/// </summary>
public class LevelManager : EventListener
{
	/// <summary>
	/// True in the endless ("Challenge") mode.
	/// </summary>
	public static bool m_bEndless;
	/// <summary>
	/// Holds in endless mode until Main.g_bEndlessTutorialShown.
	/// </summary>
	public static bool g_bIsTutorial;
	public static bool g_bCanSpawnPowerUP = true;

	/// <summary>
	/// How many obstacles are kept present; power-ups read up to index 6 of the spawned list.
	/// </summary>
	private const int MAX_OBSTACLES_PRESENT = 8;
	private const int FIRST_LEVEL_OBSTACLES = 6;
	private const int GOLF_CART_INDEX = 11;
	/// <summary>
	/// Obstacle indices (ObstacleSpawner.Init order) in the order the levels bring them in: low ones
	/// (jump), tall ones (double jump), tunnels (slide), then the other low ones.
	/// </summary>
	private static readonly int[] g_pszObstacleOrder = { 0, 2, 3, 1, 4, 5, 10, 6, 7, 8, 9 };

	private ObstacleSpawner m_ptrIObstacleSpawner;
	private CharacterManager m_ptrICharacterManager;
	private GameController.EGameMode m_eGameMode;
	private int m_iLevel;
	private int[] m_pszILevelSequence;
	private int m_iNextObstacle;
	private bool m_bMovementStopped;
	private bool m_bRestartLevel;
	private bool m_bShowResult;
	private int m_iGreenCansAtStart;

	public LevelManager()
	{
		m_ptrIObstacleSpawner = new ObstacleSpawner();
		m_ptrICharacterManager = new CharacterManager();
		RegisterEvents();
	}

	public void RegisterEvents()
	{
		EventHandler.SharedInstance().AddListener(EventId.EVENT_NEXT_LEVEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_RIGBY_DIED, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_GAMEOVER, this);
		EventHandler.SharedInstance().AddListener(EventId.EVENT_CHALLENGE_COMPLETE, this);
	}

	public void UnRegisterEvents()
	{
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_NEXT_LEVEL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_RIGBY_DIED, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_GAMEOVER, this);
		EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CHALLENGE_COMPLETE, this);
	}

	/// <summary>
	/// Starts a level (0 to 19), or the endless mode when the mode is Challenge.
	/// </summary>
	public void Levelgenerator(GameController.EGameMode mode, int level)
	{
		m_eGameMode = mode;
		m_iLevel = level;
		m_bEndless = (mode == GameController.EGameMode.Challenge);
		g_bIsTutorial = m_bEndless && !Main.g_bEndlessTutorialShown;
		g_bCanSpawnPowerUP = !g_bIsTutorial;
		m_pszILevelSequence = m_bEndless ? null : LevelSequence(level);
		m_iNextObstacle = 0;
		m_bMovementStopped = false;
		ObstacleSpawner.g_iObstaclePresent = 0;
		Obstacle.g_iTotalGreenCans = 0;
		m_iGreenCansAtStart = GetRigby().AbsorbedGreenCans();
		EventHandler.SharedInstance().TriggerEvent(EventId.Event_GENERATE_MILETAG, level);
	}

	/// <summary>
	/// Level L holds 6 + 2L obstacles of the kinds it has reached, then the golf cart.
	/// </summary>
	static int[] LevelSequence(int level)
	{
		int iKinds = level == 0 ? 3 : level == 1 ? 5 : level == 2 ? 7 : g_pszObstacleOrder.Length;
		int[] sequence = new int[FIRST_LEVEL_OBSTACLES + 2 * level + 1];
		for (int i = 0; i < sequence.Length - 1; i++)
		{
			sequence[i] = g_pszObstacleOrder[i % iKinds];
		}
		sequence[sequence.Length - 1] = GOLF_CART_INDEX;
		return sequence;
	}

	public void Update()
	{
		// The result is shown here, once the stop has reached every listener and the frame's
		// destroys are done, so that nothing they play stops the reveal.
		if (m_bShowResult)
		{
			m_bShowResult = false;
			ShowGameResult();
		}
		// Next level and replay start here, after the other listeners have cleared the old level.
		if (m_bRestartLevel)
		{
			m_bRestartLevel = false;
			Levelgenerator(m_eGameMode, m_iLevel);
			GetPanels panels = GameObject.Find("UI").GetComponent<GetPanels>();
			panels.ShowPanel(panels.GameResult, false);
			panels.ShowPanel(panels.m_UIpaneGameOver, false);
			panels.ShowPanel(panels.m_UIpanelGameOverEndless, false);
			panels.ShowPanel(panels.m_ptrGameUIPanel, true);
		}

		m_ptrIObstacleSpawner.Update();
		m_ptrICharacterManager.Update();
		SpawnObstacle();
	}

	/// <summary>
	/// Spawns one obstacle a frame while fewer than a handful are present.
	/// </summary>
	void SpawnObstacle()
	{
		if (m_bMovementStopped || ObstacleSpawner.g_iObstaclePresent >= MAX_OBSTACLES_PRESENT)
			return;

		int index;
		if (m_bEndless)
		{
			index = Random.Range(0, GOLF_CART_INDEX);
		}
		else
		{
			if (m_iNextObstacle >= m_pszILevelSequence.Length)
				return;
			index = m_pszILevelSequence[m_iNextObstacle++];
		}
		m_ptrIObstacleSpawner.SpawnObstacle(index);
	}

	public void EventHandlerCallBack(EventId type, object data)
	{
		switch (type)
		{
			case EventId.EVENT_NEXT_LEVEL:
				m_iLevel++;
				GameController.g_iCurrentLevel = m_iLevel;
				Main.g_iCurrentLevel = m_iLevel;
				m_bRestartLevel = true;
				break;

			case EventId.EVENT_REPLAY_LEVEL:
				m_bRestartLevel = true;
				break;

			case EventId.EVENT_ENVIRONMENT_IMMEDIATESTOP:
			case EventId.EVENT_RIGBY_DIED:
				m_bMovementStopped = true;
				break;

			case EventId.EVENT_ENVIRONMENT_STOPMOVEMENT:
				m_bMovementStopped = true;
				m_bShowResult = !m_bEndless;
				break;

			case EventId.EVENT_APPLICATION_GAMEOVER:
				ShowGameOver();
				break;

			case EventId.EVENT_CHALLENGE_COMPLETE:
				EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MILE_SELECT, null);
				break;
		}
	}

	/// <summary>
	/// One star for finishing, one for a third of the green cans placed, one more for two thirds
	/// with no hit; the best is saved as "StarCount" + level.
	/// </summary>
	void ShowGameResult()
	{
		Rigby rigby = GetRigby();
		int iCollected = rigby.AbsorbedGreenCans() - m_iGreenCansAtStart;
		int iPlaced = Obstacle.g_iTotalGreenCans;
		int iStars = 1;
		if (iPlaced > 0 && iCollected * 3 >= iPlaced)
			iStars++;
		if (iPlaced > 0 && iCollected * 3 >= iPlaced * 2 && rigby.GetTotalHitCount() == 0)
			iStars++;

		if (iStars > PlayerPrefs.GetInt("StarCount" + m_iLevel))
		{
			PlayerPrefs.SetInt("StarCount" + m_iLevel, iStars);
			PlayerPrefs.Save();
		}

		// The reveal shows m_StarsWon stars; each star shows its share of the score.
		DisplayGameResult.m_StarsWon = iStars;
		int iScore = rigby.GetTotalScore();
		for (int i = 0; i < DisplayGameResult.m_iScore.Length; i++)
		{
			DisplayGameResult.m_iScore[i] = iScore * Mathf.Min(i + 1, iStars) / iStars;
		}

		GetPanels panels = GameObject.Find("UI").GetComponent<GetPanels>();
		panels.ShowPanel(panels.m_ptrGameUIPanel, false);
		panels.ShowPanel(panels.GameResult, true);
	}

	void ShowGameOver()
	{
		GetPanels panels = GameObject.Find("UI").GetComponent<GetPanels>();
		int iScore = GetRigby().GetTotalScore();
		panels.ShowPanel(panels.m_ptrGameUIPanel, false);
		if (!m_bEndless)
		{
			SetLabel(panels.g_ptrIGameOverMile, (m_iLevel + 1).ToString());
			SetLabel(panels.g_ptrIGameOverScore, iScore.ToString());
			SetLabel(panels.g_ptrIGameOverBest, PlayerPrefs.GetInt("StarCount" + m_iLevel).ToString());
			panels.ShowPanel(panels.m_UIpaneGameOver, true);
		}
		else
		{
			int iBest = PlayerPrefs.GetInt("EndlessScore");
			if (iScore > iBest)
			{
				iBest = iScore;
				PlayerPrefs.SetInt("EndlessScore", iBest);
				PlayerPrefs.Save();
			}
			SetLabel(panels.g_ptrIEndlessGameOverScore, iScore.ToString());
			SetLabel(panels.g_ptrIEndlessGameOverBest, iBest.ToString());
			panels.ShowPanel(panels.m_UIpanelGameOverEndless, true);
		}
	}

	void SetLabel(GameObject label, string text)
	{
		label.GetComponent<UILabel>().text = text;
	}

	Rigby GetRigby()
	{
		return UnityEngine.Object.FindObjectOfType(typeof(Rigby)) as Rigby;
	}

	public void Destroy()
	{
		m_ptrIObstacleSpawner.Destroy();
		m_ptrICharacterManager.Destroy();
		UnRegisterEvents();
	}
}
