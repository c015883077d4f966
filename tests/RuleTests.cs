// The rules the jobs rest on: events, scenes, levels, Rigby, the spawner, results and sounds.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// Tests for the rules that the menu and game jobs depend on: event dispatch, scene switching,
/// level obstacle lists, star and score results, Rigby's energy and controls, obstacle spacing,
/// tutorial hiding and one-shot sounds. Most game tests start a mile with Session.StartLevel, act
/// through TakeCans, taps or RunUntil, and then inspect static state such as
/// ObstacleSpawner.m_pszISpawnedObstacleList, DisplayGameResult fields,
/// GameController.g_iCurrentLevel and saved PlayerPrefs. EndMile is the shared way to finish a mile
/// with a chosen can count and hit, and the star, replay and progress tests all go through it.
/// Spawned turns the live obstacle list into prefab names so whole sequences can be compared.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// A listener that counts its callbacks and can run an action during dispatch, which lets a
    /// test change the listener list while an event is being delivered.
    /// </summary>
    sealed class Recorder : EventListener
    {
        public int Calls;
        public Action OnEvent;
        public void EventHandlerCallBack(EventId type, object data) { Calls++; if (OnEvent != null) OnEvent(); }
    }

    [Fact]
    public void EventHandler_AddsAListenerOnceAndOneRemovedDuringDispatchStillGetsThatEvent()
    {
        using (new Session())
        {
            EventHandler events = EventHandler.SharedInstance();
            Recorder first = new Recorder(), second = new Recorder();
            events.AddListener(EventId.EVENT_FIRST, first);
            // Adding the same listener twice must register it once, since first is called only
            // once per trigger below.
            events.AddListener(EventId.EVENT_FIRST, first);
            events.AddListener(EventId.EVENT_FIRST, second);
            // Removing second from inside first's callback still lets second receive the event
            // being dispatched, but not the next one.
            first.OnEvent = () => events.RemoveListener(EventId.EVENT_FIRST, second);
            events.TriggerEvent(EventId.EVENT_FIRST);
            Assert.Equal(1, first.Calls);
            Assert.Equal(1, second.Calls);
            events.TriggerEvent(EventId.EVENT_FIRST);
            Assert.Equal(2, first.Calls);
            Assert.Equal(1, second.Calls);
            // Removing a listener from an event it was never added to must not throw, because the
            // test fails on any exception.
            events.RemoveListener(EventId.EVENT_START_GAME, second);
        }
    }

    [Fact]
    public void SceneController_DoesNotReloadTheCurrentSceneAndRecordsALoadedOne()
    {
        using (Session s = new Session())
        {
            GameObject controller = Find("Controller");
            Main.m_ptrISceneController.SwitchScene(SceneID.SCENE_MENU);
            s.Do("frames 1");
            // Switching to the scene already current keeps the same Controller object, so nothing
            // was reloaded.
            Assert.Same(controller, Find("Controller"));
            Main.m_ptrISceneController.SwitchScene(SceneID.SCENE_GAME);
            // The scene ID changes only after a frame has passed, not at the SwitchScene call.
            // After that frame the old Controller has been destroyed, so Unity's null check on it
            // succeeds.
            Assert.Equal(SceneID.SCENE_MENU, Main.m_ptrISceneController.GetCurrentSceneID());
            s.Do("frames 1");
            Assert.True(Shown("UI") && controller == null);
            Assert.Equal(SceneID.SCENE_GAME, Main.m_ptrISceneController.GetCurrentSceneID());
        }
    }

    static List<string> Spawned()
    {
        List<string> names = new List<string>();
        // Names are taken in list order with "(Clone)" stripped so they compare against prefab
        // names.
        foreach (Transform t in ObstacleSpawner.m_pszISpawnedObstacleList) names.Add(t.name.Replace("(Clone)", ""));
        return names;
    }

    [Fact]
    public void LevelManager_EachMileEndsWithTheGolfCartAndBringsInObstacleKindsAsItGrows()
    {
        using (Session s = new Session())
        {
            s.StartLevel(1);
            // Mile 1 spawns three kinds twice and ends with the golf cart, for seven obstacles.
            Assert.Equal(new[] { "rock", "trashcans", "paintcans", "rock", "trashcans", "paintcans", "golfCart" }, Spawned());
        }
        using (Session s = new Session())
        {
            s.StartLevel(2);
            // By the time mile 2 has eight obstacles in the list, crate has joined but tunnel has
            // not. Tunnel first appears on mile 3.
            Assert.Equal(8, Spawned().Count);
            Assert.Contains("crate", Spawned());
            Assert.DoesNotContain("golfCart", Spawned());
            Assert.DoesNotContain("tunnel", Spawned());
        }
        using (Session s = new Session())
        {
            s.StartLevel(3);
            Assert.Contains("tunnel", Spawned());
        }
    }

    /// <summary>Rigby takes the given green cans and a hit, then the mile ends.</summary>
    static void EndMile(Session s, int collected, int placed, bool hit)
    {
        s.TakeCans(collected);
        // A hit is waited for rather than forced, so the run must reach an obstacle within
        // RunUntil's limit.
        if (hit) Assert.True(s.RunUntil(() => CurrentRigby.GetTotalHitCount() == 1));
        // The placed-can total is overwritten after collection, so the ratio is exactly collected
        // over placed.
        Obstacle.g_iTotalGreenCans = placed;
        // Passing false with the stop-movement event is what the result screen reacts to here, and
        // the following frame lets it run.
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ENVIRONMENT_STOPMOVEMENT, false);
        s.Do("frames 1");
    }

    /// <summary>
    /// With 9 cans placed: 2 collected with no hit gives 1 star, 3 or 6 with a hit gives 2, and 6
    /// with no hit gives 3.
    /// </summary>
    [Theory]
    [InlineData(2, 9, false, 1)]
    [InlineData(3, 9, true, 2)]
    [InlineData(6, 9, true, 2)]
    [InlineData(6, 9, false, 3)]
    public void LevelManager_StarsCountCansCollectedAgainstPlacedAndHits(int collected, int placed, bool hit, int stars)
    {
        using (Session s = new Session("StarCount1=2"))
        {
            s.StartLevel(2);
            EndMile(s, collected, placed, hit);
            Assert.Equal(stars, DisplayGameResult.m_StarsWon);
            // Saved stars are only raised. A saved 2 stays 2 after a 1-star run.
            Assert.Equal(Math.Max(stars, 2), PlayerPrefs.GetInt("StarCount1"));
            int score = CurrentRigby.GetTotalScore();
            Assert.Equal(score, DisplayGameResult.m_iScore[stars - 1]);
            // The final score sits in the slot for the stars won, and slot 0 holds that score
            // divided by the stars. For example, 3 stars put score / 3 in slot 0, while 1 star
            // puts the score itself there.
            Assert.Equal(score / stars, DisplayGameResult.m_iScore[0]);
        }
    }

    [Fact]
    public void LevelManager_ReplayKeepsTheMileHomeGoesToTheMenuAndNextOnTheLastMileToMileSelect()
    {
        using (Session s = new Session())
        {
            s.StartLevel(5);
            EndMile(s, 0, 9, false);
            s.Do("click btn_Replay", "frames 9");
            // StartLevel(5) and g_iCurrentLevel count differently: after a replay of that mile the
            // index reads 4, and the mile's eight obstacles spawn again, arcade included.
            Assert.Equal(4, GameController.g_iCurrentLevel);
            Assert.Equal(new[] { "rock", "trashcans", "paintcans", "crate", "propane", "tunnel", "shorttunnel", "arcade" }, Spawned());
            Assert.True(Shown("GameUI") && !Shown("GameResult"));
        }
        using (Session s = new Session())
        {
            s.StartLevel(3);
            EndMile(s, 0, 9, false);
            s.Do("click btn_Home", "frames 2");
            Assert.True(Shown("MainMenu") && Shown("Controller"));
        }
        using (Session s = new Session())
        {
            s.StartLevel(20);
            EndMile(s, 0, 9, false);
            // Next on mile 20, the last tile, returns to level select instead of starting another
            // mile.
            s.Do("click btn_Next", "frames 2");
            Assert.True(Shown("LevelSelect") && Shown("Controller"));
        }
    }

    [Fact]
    public void LevelManager_EndlessKeepsAHigherSavedBest()
    {
        using (Session s = new Session("EndlessScore=100000"))
        {
            s.StartEndless();
            // The endless run goes on until it ends by itself. It is expected to score under
            // 100000, so the higher saved best is shown and kept.
            Assert.True(s.RunUntil(() => Shown("GameOverEndless")));
            Assert.Equal("100000", Find("GameOverEndless").transform.Find("lbl_Best").GetComponent<UILabel>().text);
            Assert.Equal(100000, PlayerPrefs.GetInt("EndlessScore"));
        }
    }

    [Fact]
    public void Rigby_LosesTwentyEnergyAHitAndFallsOnTheFifth()
    {
        using (Session s = new Session())
        {
            s.StartLevel(2);
            for (int hits = 1; hits <= 4; hits++)
            {
                Assert.True(s.RunUntil(() => CurrentRigby.GetTotalHitCount() == hits));
                // Energy starts at 100 and each hit takes 20, so four hits leave 20. The fifth hit
                // swaps Rigby for a RigbyFall clone and hides his renderer.
                Assert.Equal(100 - 20 * hits, s.Energy());
            }
            Assert.True(s.RunUntil(() => Shown("RigbyFall(Clone)")));
            Assert.False(CurrentRigby.renderer.enabled);
        }
    }

    [Fact]
    public void Rigby_EnergyBoostStopsAtAHundredAndAHitEndsTheCanStreak()
    {
        using (Session s = new Session())
        {
            s.StartLevel(2);
            s.TakeCans(2);
            // Two green cans in a row score 30 together. After the hit, the red and green cans add
            // only 10, so the hit restarted the streak.
            Assert.Equal(30, CurrentRigby.GetTotalScore());
            Assert.True(s.RunUntil(() => CurrentRigby.GetTotalHitCount() == 1));
            s.TakeCans(1, "Red");
            s.TakeCans(1);
            Assert.Equal(40, CurrentRigby.GetTotalScore());
            Assert.True(s.RunUntil(() => CurrentRigby.GetTotalHitCount() == 2));
            // After the first hit, energy is 80. The red can raises it to no more than 100, and
            // the second hit brings it back to 80.
            Assert.Equal(80, s.Energy());
        }
    }

    [Fact]
    public void Rigby_TouchesJumpOnTheRightHalfDuckOnTheLeftAndTheTopStripIsIgnored()
    {
        using (Session s = new Session())
        {
            s.StartLevel(2);
            float ground = CurrentRigby.transform.position.y;
            // A tap at y 700 falls in the ignored top strip, so Rigby stays on the ground.
            s.Do("tap 1000 700", "frames 5");
            Assert.Equal(ground, CurrentRigby.transform.position.y);
            s.Do("hold 640 300", "frames 5");
            Assert.Equal(Rigby.EAnimationState.Duck, CurrentRigby.m_eCurState);
            Assert.Equal(ground, CurrentRigby.transform.position.y);
            // x 640 still counts as the left half and ducks, while 641 counts as the right half
            // and jumps. Release and two frames end the duck first.
            s.Do("release", "frames 2", "tap 641 300", "frames 5");
            Assert.True(CurrentRigby.transform.position.y > ground);
        }
    }

    [Fact]
    public void ObstacleSpawner_TheFirstComesAt1200PushedBackAtTheStartAndTheRestFollowWithGaps()
    {
        using (Session s = new Session("currentLevel=1"))
        {
            s.Do("click btn_Start", "click btn_Challenge", "click tex_Level2");
            Assert.True(s.RunUntil(() => Shown("UI") && ObstacleSpawner.m_pszISpawnedObstacleList.Count == 1));
            // The first obstacle spawns at 1200 and is pushed 2500 further at the start, giving
            // 3700.
            Assert.Equal(1200 + 2500, ObstacleSpawner.m_pszISpawnedObstacleList[0].position.x);
            Assert.True(s.RunUntil(() => ObstacleSpawner.m_pszISpawnedObstacleList.Count == 8));
            float[] gaps = { 1100.5f, 1100.5f, 1100.5f, 1400.5f, 1400.5f, 1100.5f, 1100.5f };
            for (int i = 0; i < gaps.Length; i++)
                Assert.Equal(gaps[i], ObstacleSpawner.m_pszISpawnedObstacleList[i + 1].position.x - ObstacleSpawner.m_pszISpawnedObstacleList[i].position.x, 1);
            Transform first = ObstacleSpawner.m_pszISpawnedObstacleList[0], second = ObstacleSpawner.m_pszISpawnedObstacleList[1], third = ObstacleSpawner.m_pszISpawnedObstacleList[2];
            Assert.True(s.RunUntil(() => first == null));
            s.Do("frames 2");
            // Once the first obstacle is destroyed and two frames pass, the next pair keeps its
            // 1100.5 spacing, compared to whole units.
            Assert.Equal(gaps[1], third.position.x - second.position.x, 0);
        }
    }

    [Theory]
    [InlineData(null, 1)]
    [InlineData("currentLevel=5", 5)]
    public void DisplayGameResult_MovesProgressUpByOneAtMost(string saved, int progress)
    {
        using (Session s = new Session(saved))
        {
            s.StartLevel(1);
            EndMile(s, 0, 9, false);
            // Finishing mile 1 raises empty progress to 1, but a saved 5 is not lowered.
            Assert.Equal(progress, PlayerPrefs.GetInt("currentLevel"));
        }
    }

    [Fact]
    public void EnableDisable_AReplayHidesTheBlinkingTutorialPanel()
    {
        using (Session s = new Session())
        {
            s.StartLevel(1);
            Assert.True(Shown("InstructionsJump"));
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REPLAY_LEVEL, null);
            // The replay event hides the tutorial panel as soon as it is triggered, without a
            // frame in between.
            Assert.False(Shown("InstructionsJump"));
        }
    }

    [Fact]
    public void SoundManager_RemovesAOneShotOnceItsClipEnds()
    {
        using (Session s = new Session())
        {
            AudioSource source = SoundManager.SharedInstance.PlayClip("Audio/zjump");
            Assert.True(Shown("Audio: Audio/zjump") && source.isPlaying);
            // The one-shot object is named after the clip path and must be gone 31 frames later,
            // once the clip has finished.
            s.Do("frames 31");
            Assert.False(Shown("Audio: Audio/zjump"));
        }
    }
}
