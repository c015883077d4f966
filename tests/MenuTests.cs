// The menu's jobs, each through the player's own commands, and the rules they rest on.
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// Tests that drive the menu scene only through the commands a player would give: clicks, keys,
/// taps and frame steps fed to a Session. Saved values are passed to Session as key=value pairs,
/// and the tests check results through the static helpers Shown, Find and Text and through counts
/// of log lines the session printed. Each test disposes its Session at the end of its using block,
/// so no test depends on state left by another. The two helpers Unlocked and Stars read a level
/// tile's child objects so that the level-select tests can compare whole tiles at once.
/// </summary>
public class MenuTests
{
    [Fact]
    public void Start_LoadsTheMenuWithOneDriverLaunchContentMusicBushesAndAnalytics()
    {
        using (Session s = new Session())
        {
            Assert.Single(Object.FindObjectsOfType<Main>());
            Assert.True(Shown("MainDriver"));
            Assert.Equal(1, s.Printed("[content] request game_launch"));
            AudioSource music = Find("Audio: Audio/zloop1").GetComponent<AudioSource>();
            Assert.True(music.isPlaying && music.loop && !music.mute);
            Assert.Equal(1, s.Printed("MainActivity.startActivity()"));
            Assert.Equal(1, s.Printed("ADMS_Measurement#setPersistentContextData(java.util.HashMap)"));
            // The bush material's texture offset is read before ten frames and compared after
            // them, so the test only requires that the bushes scroll, not at what speed.
            Material bush = Find("Bushes1").renderer.material;
            float offset = bush.mainTextureOffset.x;
            s.Do("frames 10");
            Assert.NotEqual(offset, bush.mainTextureOffset.x);
        }
    }

    [Fact]
    public void Start_MusicIsMutedWhenSoundWasSavedOff()
    {
        // The stored SoundOn flag is inverted: a saved 1 means sound is off, so g_bSoundOn must
        // come up false and the looping music must start muted.
        using (Session s = new Session("SoundOn=1"))
        {
            Assert.False(GetPanels.g_bSoundOn);
            Assert.True(Find("Audio: Audio/zloop1").GetComponent<AudioSource>().mute);
        }
    }

    [Fact]
    public void MenuPanels_OpenAndCloseWithAFade()
    {
        using (Session s = new Session())
        {
            s.Do("click btn_Menu");
            Assert.True(Shown("Menu") && !Shown("MainMenu"));
            // The fade starts fully opaque at the moment the panel changes and must have begun
            // clearing 30 frames later.
            Assert.Equal(1f, CameraFade.Alpha);
            s.Do("frames 30");
            Assert.True(CameraFade.Alpha < 1f);
            s.Do("click btn_Settings");
            Assert.True(Shown("Settings") && !Shown("Menu"));
            // While sound is on, the Settings panel offers only the off button. The sound test
            // checks the reverse after a click.
            Assert.True(Shown("btn_SoundOff") && !Shown("btn_SoundOn"));
            s.Do("click btn_Close");
            Assert.True(Shown("Menu") && !Shown("Settings"));
            // Each Close returns to the panel that opened the current one, so Instructions then
            // Close then Credits ends on Credits with Instructions hidden. Two more Closes pop
            // Credits and then Menu.
            s.Do("click btn_Instructions", "click btn_Close", "click btn_Credits");
            Assert.True(Shown("Credits") && !Shown("Instructions"));
            s.Do("click btn_Close", "click btn_Close");
            Assert.True(Shown("MainMenu") && !Shown("Menu"));
        }
    }

    [Fact]
    public void BackKey_StepsBackThroughThePanelsAndQuitsFromTheMainMenu()
    {
        using (Session s = new Session())
        {
            s.Do("click btn_Menu", "click btn_Credits", "key Escape");
            Assert.True(Shown("Menu") && !Shown("Credits"));
            s.Do("key Escape");
            Assert.True(Shown("MainMenu") && !Shown("Menu"));
            // Backing out of panels must not quit. Quit is only counted after Escape on the bare
            // main menu.
            Assert.Equal(0, s.Printed("[app] Quit"));
            s.Do("click btn_Start", "key Escape");
            Assert.True(Shown("MainMenu") && !Shown("StartUp"));
            // The start panel disables the Menu button's collider, and leaving it with Escape must
            // turn the collider back on.
            Assert.True(Find("btn_Menu").collider.enabled);
            s.Do("key Escape");
            Assert.Equal(1, s.Printed("[app] Quit"));
        }
    }

    [Fact]
    public void SoundOffAndOn_InTheSettingsSaveTheFlagAndMuteWhatPlays()
    {
        using (Session s = new Session())
        {
            AudioSource music = Find("Audio: Audio/zloop1").GetComponent<AudioSource>();
            s.Do("click btn_Menu", "click btn_Settings", "click btn_SoundOff");
            Assert.False(GetPanels.g_bSoundOn);
            // Turning sound off saves SoundOn as 1 and turning it back on saves 0, matching the
            // inverted meaning read at start.
            Assert.Equal(1, PlayerPrefs.GetInt("SoundOn"));
            Assert.True(music.mute);
            Assert.True(Shown("btn_SoundOn") && !Shown("btn_SoundOff"));
            s.Do("click btn_SoundOn");
            Assert.True(GetPanels.g_bSoundOn);
            Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
            Assert.False(music.mute);
        }
    }

    [Fact]
    public void StartPanel_RequestsContentAndShowsTotalStarsAndBestEndlessScore()
    {
        using (Session s = new Session("StarCount0=3;StarCount1=2;StarCount19=1;EndlessScore=420"))
        {
            s.Do("click btn_Start");
            Assert.Equal(1, s.Printed("[content] request game_play"));
            // The stars from the saved keys StarCount0, StarCount1 and StarCount19 add up to 3 + 2
            // + 1 = 6, shown against a fixed total of 60.
            Assert.Equal("6/60", Text("lbl_totalStarsCount"));
            Assert.Equal("420", Text("lbl_bestScoreCount"));
            // With the start panel up, the Menu button's collider is off, so clicking it leaves
            // the Menu panel hidden.
            Assert.False(Find("btn_Menu").collider.enabled);
            s.Do("click btn_Menu");
            Assert.False(Shown("Menu"));
        }
    }

    /// <summary>
    /// A tile counts as unlocked only when the tile itself is shown and its levelNumber child is
    /// active.
    /// </summary>
    static bool Unlocked(int tile) { return Shown("tex_Level" + tile) && Find("tex_Level" + tile).transform.Find("levelNumber").gameObject.activeSelf; }

    /// <summary>
    /// Returns "hidden" when the tile's stars container is inactive. Otherwise it returns the names
    /// of the active star children joined in child order, so an empty string means the stars are
    /// shown but none are lit.
    /// </summary>
    static string Stars(int tile)
    {
        Transform stars = Find("tex_Level" + tile).transform.Find("stars");
        if (!stars.gameObject.activeSelf) return "hidden";
        string shown = "";
        foreach (Transform child in stars) if (child.gameObject.activeSelf) shown += child.name;
        return shown;
    }

    [Fact]
    public void LevelSelect_UnlocksTheMilesAfterTheSavedOneWithTheirStars()
    {
        // A saved currentLevel of 2 opens tiles 1 to 3, and tile n reads its stars from
        // StarCount(n-1). So StarCount0 = 3 lights "three" on tile 1 and StarCount1 = 1 lights
        // "one" on tile 2.
        using (Session s = new Session("currentLevel=2;StarCount0=3;StarCount1=1"))
        {
            s.Do("click btn_Start", "click btn_Challenge");
            Assert.True(Shown("LevelSelect") && !Shown("StartUp") && !Shown("MainMenuScroll"));
            Assert.True(Unlocked(1) && Unlocked(2) && Unlocked(3));
            Assert.False(Unlocked(4));
            Assert.Equal("starsthree", Stars(1));
            Assert.Equal("starsone", Stars(2));
            // Tile 3 is open but has no saved stars, so its container shows with nothing lit.
            // Locked tile 4 hides the container.
            Assert.Equal("", Stars(3));
            Assert.Equal("hidden", Stars(4));
            s.Do("click btn_Back");
            Assert.True(Shown("MainMenu") && Shown("MainMenuScroll") && !Shown("LevelSelect"));
            // Going back from level select must restore both the main menu scroll and the Start
            // button's collider.
            Assert.True(Find("btn_Start").collider.enabled);
        }
    }

    [Fact]
    public void LevelSelect_WithoutSavedProgressOnlyTheFirstMileIsOpenAndProgressPastTheLastOpensAll()
    {
        using (Session s = new Session())
        {
            s.Do("click btn_Start", "click btn_Challenge");
            Assert.True(Unlocked(1));
            Assert.False(Unlocked(2));
        }
        // Saved progress past the last tile must not break the unlock. With currentLevel 30, the
        // final tile 20 is still expected to be open.
        using (Session s = new Session("currentLevel=30"))
        {
            s.Do("click btn_Start", "click btn_Challenge");
            Assert.True(Unlocked(20));
        }
    }

    [Fact]
    public void Links_OpenTheWebViewAndCloseItRateAndMoreGames()
    {
        using (Session s = new Session())
        {
            // While offline, a Terms click must log no webview show. Offline is reset in finally
            // so that later clicks in the same session see a connection.
            UniWebView.Offline = true;
            try { s.Do("click link_Terms"); }
            finally { UniWebView.Offline = false; }
            Assert.Equal(0, s.Printed("[webview] show"));
            s.Do("click link_Terms");
            Assert.Equal(1, s.Printed("[webview] show " + Const.m_stermsofUse));
            s.Do("click link_Privacy");
            // A second link clicked while the terms view is still open logs no load of the privacy
            // page. Privacy shows only after the close click and one frame, and terms is hidden
            // exactly once.
            Assert.Equal(0, s.Printed("[webview] load " + Const.m_sprivacyurl));
            s.Do("click WebView close", "frames 1", "click link_Privacy");
            Assert.Equal(1, s.Printed("[webview] hide " + Const.m_stermsofUse));
            Assert.Equal(1, s.Printed("[webview] show " + Const.m_sprivacyurl));
            s.Do("click btn_Menu", "click btn_Rate", "click btn_MoreGames");
            Assert.Equal(1, s.Printed("[url] " + Const.m_srateGameurl));
            Assert.Equal(1, s.Printed("[content] request game_morecn"));
        }
    }

    [Fact]
    public void Loader_DrawsTheProgressBarAndLoadsTheGame()
    {
        using (Session s = new Session())
        {
            s.Do("click AsynchrounousLoader 1", "frames 1");
            // One frame after the loader is clicked, the progress filler is drawn at (325, 600)
            // with zero width and height 25, together with the loading image.
            Assert.Contains(Engine.Gui, g => g.StartsWith("texture SeekBarFiller at (325, 600, 0 x 25)"));
            Assert.Contains(Engine.Gui, g => g.StartsWith("texture loadingImage"));
            // By the time the asserts run, the game UI has replaced the menu's Controller and the
            // scene controller reports the game scene.
            Assert.True(Shown("UI") && !Shown("Controller"));
            Assert.Equal(SceneID.SCENE_GAME, Main.m_ptrISceneController.GetCurrentSceneID());
        }
    }

    [Fact]
    public void Fps_IsDrawnEveryFrame()
    {
        using (Session s = new Session())
        {
            s.Do("frames 300");
            // After 300 frames the label reads 16.7 ms at 60 fps, since 1000 / 60 ≈ 16.7. It spans
            // the full 1280 width in a 28-high strip at the top left.
            Assert.Contains("label \"16.7 ms (60 fps)\" at (0, 0, 1280 x 28)", Engine.Gui);
        }
    }

    [Fact]
    public void IsKindle_ComparesTheManufacturerExactly()
    {
        using (Session s = new Session())
        {
            Assert.False(AnalyticsInit.isKindle());
            try
            {
                // The manufacturer match is case-sensitive: "Amazon" counts and "amazon" does not.
                // The field is reset to "Generic" in finally so that a failed assert cannot leak
                // the value.
                AndroidJavaObject.StaticFields["android.os.Build.MANUFACTURER"] = "Amazon";
                Assert.True(AnalyticsInit.isKindle());
                AndroidJavaObject.StaticFields["android.os.Build.MANUFACTURER"] = "amazon";
                Assert.False(AnalyticsInit.isKindle());
            }
            finally { AndroidJavaObject.StaticFields["android.os.Build.MANUFACTURER"] = "Generic"; }
        }
    }
}
