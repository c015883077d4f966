// The game scene's jobs, each through the player's own commands.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// Each test opens its own Session and drives the game through the same typed commands the player
/// reads (click, tap, hold, key, focus, frames) and the session's helpers, then checks statics,
/// PlayerPrefs, printed log lines and which objects are shown.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Goes from the menu into mile 2 by its tile and checks the hand-over: the menu's Controller
    /// stays up while the fade runs, then the game's UI root replaces it.
    /// </summary>
    [Fact]
    public void PlayLevel_TheTileFadesOutThenTheGameShowsTheMileTagInstructionAndObstacles()
    {
        // Tile tex_Level2 starts under an active lock sprite with its own collider, and a click on
        // an object covered by an active child collider is refused, so the session's
        // currentLevel=1 entry is what must leave that tile open.
        using (Session s = new Session("currentLevel=1"))
        {
            // Tile i is built with level number i − 1, so tex_Level2 stands for index 1; that is
            // why the current level is checked as 1 and the mile tag as "Mile 2".
            s.Do("click btn_Start", "click btn_Challenge", "click tex_Level2", "frames 30");
            Assert.True(Shown("Controller") && !Shown("LevelSelect"));
            // Thirty frames in, the fade must still be well under way (alpha above 0.4) while the
            // menu scene is up.
            Assert.True(CameraFade.Alpha > 0.4f);
            s.Do("frames 40");
            Assert.True(Shown("UI") && !Shown("Controller"));
            Assert.Equal(0, s.Printed("[exception]"));
            Assert.Equal(1, GameController.g_iCurrentLevel);
            Assert.Equal("Mile 2", Find("MileTag(Clone)").transform.Find("milelevel").GetComponent<UILabel>().text);
            Assert.True(Shown("InstructionsDoubleJump") && !Shown("InstructionsJump"));
            // The first spawned obstacle has to move left over the next 30 frames, which shows the
            // run has started.
            Transform first = ObstacleSpawner.m_pszISpawnedObstacleList[0];
            float x = first.position.x;
            s.Do("frames 30");
            Assert.True(first.position.x < x);
        }
    }

    /// <summary>
    /// Endless play keeps spawning obstacles but never the golf cart, and its tutorial runs once:
    /// the tutorial flag is on at the start, and by game over it is off and the shown flag is set.
    /// </summary>
    [Fact]
    public void Endless_KeepsSpawningWithoutTheGolfCartAndShowsTheTutorial()
    {
        using (Session s = new Session())
        {
            s.StartEndless();
            Assert.True(LevelManager.m_bEndless && LevelManager.g_bIsTutorial);
            Assert.False(Shown("InstructionsJump"));
            // Every obstacle transform seen on any frame is collected, so spawns that come and go
            // between checks still count; more than 12 distinct ones must appear before the
            // endless game over.
            HashSet<Transform> seen = new HashSet<Transform>();
            s.Autoplay(4000, () =>
            {
                foreach (Transform t in ObstacleSpawner.m_pszISpawnedObstacleList) seen.Add(t);
                return Shown("GameOverEndless");
            });
            Assert.True(seen.Count > 12);
            Assert.DoesNotContain(seen, t => t != null && t.name.StartsWith("golf"));
            Assert.True(Main.g_bEndlessTutorialShown);
            Assert.False(LevelManager.g_bIsTutorial);
        }
    }

    /// <summary>
    /// Heights are measured from the ground line read before the first tap: the top must be 250
    /// above it for one jump and 475 for a double jump, each to one decimal place.
    /// </summary>
    [Fact]
    public void Controls_TapJumpsASecondTapDoubleJumpsHoldingTheLeftHalfDucks()
    {
        using (Session s = new Session())
        {
            s.StartLevel(2);
            float ground = CurrentRigby.transform.position.y;
            // A tap is a touch down for one frame, then a release and one more frame, so after ten
            // further frames the rider must already be more than 100 above the ground.
            s.Do("tap 1000 300", "frames 10");
            Assert.True(CurrentRigby.transform.position.y > ground + 100);
            float top = ground;
            // The highest point over the next 40 frames is kept, and by then the rider must have
            // landed back in Ride.
            for (int i = 0; i < 40; i++) { s.Do("frames 1"); top = Mathf.Max(top, CurrentRigby.transform.position.y); }
            Assert.Equal(ground + 250, top, 1);
            Assert.Equal(Rigby.EAnimationState.Ride, CurrentRigby.m_eCurState);
            // The second tap comes three frames after the first one ends, while the rider is still
            // in the air, so it counts as the double jump.
            s.Do("tap 1000 300", "frames 3", "tap 1000 300");
            for (int i = 0; i < 60; i++) { s.Do("frames 1"); top = Mathf.Max(top, CurrentRigby.transform.position.y); }
            Assert.Equal(ground + 475, top, 1);
            // Holding at x 200, left of the taps at x 1000, must switch to Duck while the touch is
            // down and back to Ride two frames after the release.
            s.Do("frames 30", "hold 200 300", "frames 2");
            Assert.Equal(Rigby.EAnimationState.Duck, CurrentRigby.m_eCurState);
            s.Do("release", "frames 2");
            Assert.Equal(Rigby.EAnimationState.Ride, CurrentRigby.m_eCurState);
        }
    }

    /// <summary>
    /// The asserts expect energy 80 after the first hit and five zhit1 sounds by game over, which
    /// fits 20 taken per hit from 100 (100 − 5 × 20 = 0).
    /// </summary>
    [Fact]
    public void Obstacles_TheRiderSmashesThemAHitCostsEnergyAndTheFifthEndsTheGame()
    {
        using (Session s = new Session())
        {
            s.StartLevel(2);
            Assert.True(s.RunUntil(() => CurrentRigby.GetTotalHitCount() == 1));
            s.Do("frames 2");
            // Two frames after the first hit, the hit effect, one rock sound, tagged particles and
            // a tilted camera must all be present.
            Assert.True(Shown("HitFx"));
            Assert.Equal(1, s.Printed("[sound] zrock"));
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("ObstacleParticle"));
            Assert.NotEqual(0f, Camera.main.transform.eulerAngles.z);
            Assert.Equal(80, s.Energy());
            Assert.True(s.RunUntil(() => Shown("GameOver")));
            Assert.Equal(1, s.Printed("[sound] zfall"));
            Assert.Equal(5, s.Printed("[sound] zhit1"));
        }
    }

    /// <summary>
    /// Each green can in a streak scores 10 more than the one before: n pop-ups, sorted, read 10,
    /// 20, …, 10n, and the total is their sum 5n(n+1); for example 3 pop-ups give 10 + 20 + 30 = 60
    /// = 5 × 3 × 4.
    /// </summary>
    [Fact]
    public void Cans_GreenOnesScoreARisingStreakWithPopUps()
    {
        using (Session s = new Session())
        {
            s.StartLevel(1);
            s.Autoplay(600, () => CurrentRigby.GetTotalScore() > 0);
            s.Do("frames 20");
            List<int> popups = new List<int>();
            // The number of each pop-up is read from the TextMesh on the first child of its
            // ScoreFont.
            foreach (ScoreFont font in Object.FindObjectsOfType<ScoreFont>()) popups.Add(int.Parse(font.transform.GetChild(0).GetComponent<TextMesh>().text));
            popups.Sort();
            Assert.True(popups.Count >= 2);
            for (int i = 0; i < popups.Count; i++) Assert.Equal(10 * (i + 1), popups[i]);
            Assert.Equal(5 * popups.Count * (popups.Count + 1), CurrentRigby.GetTotalScore());
            Assert.Equal(CurrentRigby.GetTotalScore().ToString(), Text("lbl_Score"));
        }
    }

    /// <summary>
    /// From mile 5 on, each coloured can starts its own power-up, seen through the object named
    /// beside it, and plays zbonus2 once.
    /// </summary>
    [Theory]
    [InlineData("Red", "TextEnergyImage(Clone)")]
    [InlineData("White", "run lady(Clone)")]
    [InlineData("Black", "KeyboardPowerUp(Clone)")]
    [InlineData("Yellow", "Duck")]
    [InlineData("Brown", "GUARDIAN(Clone)")]
    [InlineData("Blue", "Unicorn(Clone)")]
    [InlineData("Purple", "TextPowerBounceImage(Clone)")]
    public void PowerUps_ACanFromMileFiveOnStartsItsPowerUp(string colour, string shows)
    {
        using (Session s = new Session())
        {
            s.StartLevel(5);
            s.TakeCans(1, colour);
            s.Do("frames 1");
            Assert.True(Shown(shows));
            Assert.Equal(1, s.Printed("[sound] zbonus2"));
            // Red is the one colour allowed to leave the power-up spawned flag unset; Yellow must
            // put the rider in Fly and Purple in BounceUp.
            Assert.True(Obstacle.g_bPowerUpSpawned || colour == "Red");
            if (colour == "Yellow") Assert.Equal(Rigby.EAnimationState.Fly, CurrentRigby.m_eCurState);
            if (colour == "Purple") Assert.Equal(Rigby.EAnimationState.BounceUp, CurrentRigby.m_eCurState);
        }
    }

    /// <summary>
    /// Waits until fewer than 7 obstacles are left in the spawned list, then takes a White can; the
    /// run lady must leave within the run and no exception may be printed.
    /// </summary>
    [Fact]
    public void PowerUps_MuscleWomanLandingAmongAMilesLastObstaclesSmashesThoseThereAndGoes()
    {
        using (Session s = new Session())
        {
            s.StartLevel(5);
            s.Autoplay(6000, () => ObstacleSpawner.m_pszISpawnedObstacleList.Count < 7);
            s.TakeCans(1, "White");
            Assert.True(s.RunUntil(() => !Shown("run lady(Clone)"), 300));
            Assert.Equal(0, s.Printed("[exception]"));
        }
    }

    /// <summary>
    /// At the top of the duck's rise the first step down must be under one unit: from above 399.9
    /// to between 399 and 399.9 in a single frame.
    /// </summary>
    [Fact]
    public void PowerUps_TheBabyDuckBobsDownAsSmoothlyAsUp()
    {
        using (Session s = new Session())
        {
            s.StartLevel(5);
            s.TakeCans(1, "Yellow");
            Assert.True(s.RunUntil(() => CurrentRigby.transform.position.y > 399.9f, 700));
            s.Do("frames 1");
            Assert.InRange(CurrentRigby.transform.position.y, 399f, 399.9f);
        }
    }

    /// <summary>
    /// After a Brown can the explosion box must land between x −400 and 0; the firing angle is then
    /// rebuilt from the box and the guardian.
    /// </summary>
    [Fact]
    public void PowerUps_TheGuardianFiresDownAt51DegreesAndLeavesTunnelsWhole()
    {
        using (Session s = new Session())
        {
            s.StartLevel(5);
            s.TakeCans(1, "Brown");
            s.Do("frames 1");
            // The explosion lands where a line 51 degrees down from the guardian meets the Muscle
            // Man's height (y -228), 70 further on; the trigger box is 100 behind it.
            Assert.True(s.RunUntil(() => Find("ExplosionBox").transform.position.x < 0 && Find("ExplosionBox").transform.position.x > -400, 60));
            Vector3 guardian = Find("GUARDIAN(Clone)").transform.position, box = Find("ExplosionBox").transform.position;
            // With the explosion 70 on from where the line meets y −228 and the box 100 behind it,
            // that point is at box.x − 100 + 70 = box.x + 30, and the drop to it is guardian.y +
            // 228; the angle, rounded to whole degrees, must be 51.
            Assert.Equal(51.0, System.Math.Atan2(guardian.y + 228, box.x + 30 - guardian.x) * 180 / System.Math.PI, 0);
            // A rock 40 above the box must be retagged DestroyedByPower with its sprite hidden
            // within two frames, while a short tunnel 140 further on keeps the obstacles tag and a
            // visible sprite.
            GameObject rock = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Obstacles/rock"), box + new Vector3(0, 40, 0), Quaternion.identity);
            GameObject tunnel = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Obstacles/shorttunnel"), box + new Vector3(140, 40, 0), Quaternion.identity);
            s.Do("frames 2");
            Assert.True(rock.tag == "DestroyedByPower" && !rock.transform.Find("Sprite").GetComponent<UISprite>().enabled);
            Assert.True(tunnel.tag == "obstacles" && tunnel.transform.Find("Sprite").GetComponent<UISprite>().enabled);
        }
    }

    /// <summary>
    /// Mile 4 must play through to its result without a power-up spawning, while mile 10 must spawn
    /// one.
    /// </summary>
    [Fact]
    public void PowerUps_CansAreOnlyPlacedFromMileFiveOn()
    {
        using (Session s = new Session())
        {
            s.StartLevel(4);
            s.Autoplay(2000, () => Obstacle.g_bPowerUpSpawned || Shown("GameResult"));
            Assert.True(Shown("GameResult"));
            Assert.False(Obstacle.g_bPowerUpSpawned);
        }
        using (Session s = new Session())
        {
            s.StartLevel(10);
            s.Autoplay(2000, () => Obstacle.g_bPowerUpSpawned);
            Assert.True(Obstacle.g_bPowerUpSpawned);
        }
    }

    /// <summary>
    /// Pause opens from its button and from the back key; while paused, the time scale is 0, there
    /// is no main camera and the first obstacle stays put for ten frames.
    /// </summary>
    [Fact]
    public void Pause_ByButtonBackKeyAndFocusThenResumeAndQuitToTheMenu()
    {
        using (Session s = new Session())
        {
            s.StartLevel(2);
            s.Do("click btn_Pause");
            Assert.True(Shown("Pause") && !Shown("GameUI"));
            Assert.True(Main.g_pauseGame && Time.timeScale == 0f && Camera.main == null);
            Assert.True(Shown("btn_SoundOff") && !Shown("btn_SoundOn"));
            float x = ObstacleSpawner.m_pszISpawnedObstacleList[0].position.x;
            s.Do("frames 10");
            Assert.Equal(x, ObstacleSpawner.m_pszISpawnedObstacleList[0].position.x);
            s.Do("click btn_Resume");
            Assert.True(!Shown("Pause") && Shown("GameUI") && !Main.g_pauseGame && Time.timeScale == 1f);
            // The first Escape after resuming pauses again; a second Escape and then a focus loss
            // must both leave the panel open.
            s.Do("key Escape");
            Assert.True(Shown("Pause"));
            s.Do("key Escape", "focus false");
            Assert.True(Shown("Pause"));
            // Quit goes back to the menu scene with a single Main object, one game_launch content
            // request, one zloop1 music start and the time scale back at 1.
            s.Do("click btn_Quit", "frames 2");
            Assert.True(Shown("Controller") && Shown("MainMenu"));
            Assert.Single(Object.FindObjectsOfType<Main>());
            Assert.Equal(1, s.Printed("[content] request game_launch"));
            Assert.Equal(1, s.Printed("[sound] zloop1"));
            Assert.Equal(1f, Time.timeScale);
        }
    }

    /// <summary>
    /// The SoundOn pref reads opposite to GetPanels.g_bSoundOn: 1 once sound is turned off and 0
    /// once it is back on; the music source is taken before pausing so its mute can be checked
    /// directly.
    /// </summary>
    [Fact]
    public void SoundOffAndOn_InThePausePanelSaveTheFlagAndMuteWhatPlaysAndWhatComes()
    {
        using (Session s = new Session())
        {
            s.StartLevel(2);
            AudioSource music = Find("Audio: Audio/zloop1").GetComponent<AudioSource>();
            s.Do("click btn_Pause", "click btn_SoundOff");
            Assert.True(music.mute && !GetPanels.g_bSoundOn);
            Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
            Assert.True(Shown("btn_SoundOn") && !Shown("btn_SoundOff"));
            s.Do("click btn_Resume", "tap 1000 300");
            // With sound off, a jump's sound is still logged, marked as muted.
            Assert.Equal(1, s.Printed("[sound] zjump muted"));
            s.Do("click btn_Pause", "click btn_SoundOn");
            Assert.True(!music.mute && GetPanels.g_bSoundOn);
            Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
        }
    }

    /// <summary>
    /// Mile 1 played to its end must save currentLevel 1 and StarCount0 (mile index 0) with 1 to 3
    /// stars, matching the result screen's own count.
    /// </summary>
    [Fact]
    public void LevelComplete_TheGolfCartEndsTheMileWithStarsOneByOneProgressSavedAndNext()
    {
        using (Session s = new Session())
        {
            s.StartLevel(1);
            s.Autoplay(1500, () => Shown("GameResult"));
            Assert.True(Shown("GameResult") && !Shown("GameUI"));
            Assert.Equal(1, PlayerPrefs.GetInt("currentLevel"));
            int stars = PlayerPrefs.GetInt("StarCount0");
            Assert.InRange(stars, 1, 3);
            Assert.Equal(stars, DisplayGameResult.m_StarsWon);
            List<int> revealed = new List<int>();
            // The revealed-star count is sampled every frame for 120 frames and only changes are
            // kept, so stars revealed one at a time from none give stars + 1 entries; for example
            // 2 stars give 0, 1, 2.
            for (int i = 0; i < 120; i++)
            {
                s.Do("frames 1");
                int n = StarsRevealed();
                if (revealed.Count == 0 || revealed[revealed.Count - 1] != n) revealed.Add(n);
            }
            Assert.Equal(stars + 1, revealed.Count);
            Assert.Equal(stars, revealed[revealed.Count - 1]);
            Assert.Equal(CurrentRigby.GetTotalScore().ToString(), Text("lbl_scoreCount"));
            // Next must start mile index 1 in both GameController and Main, show its double-jump
            // instruction, spawn obstacles and still allow a pause.
            s.Do("click btn_Next", "frames 2");
            Assert.True(!Shown("GameResult") && Shown("GameUI"));
            Assert.Equal(1, GameController.g_iCurrentLevel);
            Assert.Equal(1, Main.g_iCurrentLevel);
            Assert.True(Shown("InstructionsDoubleJump"));
            Assert.NotEmpty(ObstacleSpawner.m_pszISpawnedObstacleList);
            s.Do("click btn_Pause");
            Assert.True(Shown("Pause"));
        }
    }

    /// <summary>
    /// The Yellow can is taken once the golf cart has spawned, so the mile ends while the rider
    /// flies; after 120 frames the stars shown must still equal the saved StarCount4 for mile 5.
    /// </summary>
    [Fact]
    public void LevelComplete_AMileEndedDuringTheDuckFlightStillRevealsItsStars()
    {
        using (Session s = new Session())
        {
            s.StartLevel(5);
            s.Autoplay(3000, () => ObstacleSpawner.m_pszISpawnedObstacleList.Exists(t => t != null && t.name.StartsWith("golf")));
            s.TakeCans(1, "Yellow");
            Assert.Equal(Rigby.EAnimationState.Fly, CurrentRigby.m_eCurState);
            Assert.True(s.RunUntil(() => Shown("GameResult")));
            s.Do("frames 120");
            Assert.Equal(PlayerPrefs.GetInt("StarCount4"), StarsRevealed());
            Assert.Equal(CurrentRigby.GetTotalScore().ToString(), Text("lbl_scoreCount"));
        }
    }

    /// <summary>
    /// A lost mile 2 shows "2" as its mile plus the score; Play Again restarts the same mile index
    /// with energy back at 100, and Mile Select opens the level select, not the main menu.
    /// </summary>
    [Fact]
    public void GameOver_InAMileOffersPlayAgainHomeAndMileSelect()
    {
        using (Session s = new Session())
        {
            s.StartLevel(2);
            Assert.True(s.RunUntil(() => Shown("GameOver")));
            Assert.Equal("2", Text("lbl_Mile"));
            Assert.Equal(CurrentRigby.GetTotalScore().ToString(), Text("lbl_Score"));
            s.Do("click btn_PlayAgain", "frames 2");
            Assert.True(!Shown("GameOver") && Shown("GameUI"));
            Assert.Equal(1, GameController.g_iCurrentLevel);
            Assert.Equal(100, s.Energy());
            Assert.True(s.RunUntil(() => Shown("GameOver")));
            s.Do("click btn_MileSelect", "frames 2");
            Assert.True(Shown("LevelSelect") && !Shown("MainMenu"));
        }
    }

    /// <summary>
    /// The session is given EndlessScore=5, so a final score above 5 must become the new best,
    /// shown in both labels and saved.
    /// </summary>
    [Fact]
    public void GameOver_InEndlessShowsTheScoreAndSavesTheBest()
    {
        using (Session s = new Session("EndlessScore=5"))
        {
            s.StartEndless();
            s.Autoplay(400);
            Assert.True(s.RunUntil(() => Shown("GameOverEndless")));
            int score = CurrentRigby.GetTotalScore();
            Assert.True(score > 5);
            // Several panels hold a lbl_Score and a lbl_Best, so these labels are looked up under
            // GameOverEndless.
            Assert.Equal(score.ToString(), Find("GameOverEndless").transform.Find("lbl_Score").GetComponent<UILabel>().text);
            Assert.Equal(score.ToString(), Find("GameOverEndless").transform.Find("lbl_Best").GetComponent<UILabel>().text);
            Assert.Equal(score, PlayerPrefs.GetInt("EndlessScore"));
            s.Do("click btn_Replay", "frames 2");
            Assert.True(!Shown("GameOverEndless") && Shown("GameUI") && LevelManager.m_bEndless);
            // After quitting to the menu, btn_Start opens the start-up panel, whose best-score
            // label must show the saved score.
            s.Do("click btn_Pause", "click btn_Quit", "frames 2");
            s.Do("click btn_Start");
            Assert.Equal(score.ToString(), Text("lbl_bestScoreCount"));
        }
    }

    [Fact]
    public void CameraController_KeepsOneGameCameraFromItsPrefabFoundByTag()
    {
        using (Session s = new Session())
        {
            // The scene's Main Camera is destroyed and a frame is run before the controller makes
            // cameras from its prefab.
            Object.Destroy(Find("Main Camera"));
            s.Do("frames 1");
            GameObject first = CameraController.SharedInstance().CreateGameCamera(Vector3.zero, Vector3.zero);
            GameObject second = CameraController.SharedInstance().CreateGameCamera(new Vector3(10, 20, -50), new Vector3(0, 0, 15), 45f, CameraClearFlags.Depth);
            Assert.Equal("GameCamera(Clone)", second.name);
            Assert.Equal(new Vector3(10, 20, -50), second.transform.position);
            Assert.Equal(15f, second.transform.eulerAngles.z);
            Assert.True(second.camera.fieldOfView == 45f && second.camera.nearClipPlane == 0.3f && second.camera.farClipPlane == 1000f);
            Assert.Equal(CameraClearFlags.Depth, second.camera.clearFlags);
            // Making the second camera must remove the first: after one frame the first reads null
            // and the shared controller returns the second.
            s.Do("frames 1");
            Assert.True(first == null && second != null);
            Assert.Same(second, CameraController.SharedInstance().GetGameCamera());
        }
    }
}
