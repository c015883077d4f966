// Part of the stand-in for the engine's player: the two scenes, in build order (0 the menu, 1 the
// game), holding the objects the scripts look up with their inspector wiring. Panels that start
// hidden are built inactive; UI sits far above the game world so that its colliders touch nothing.
using System.Collections.Generic;
using UnityEngine;
using static StandIn.Build;

namespace StandIn
{
    static class Scenes
    {
        const float UiHeight = 10000f;
        static readonly List<UIControllerMenu> s_MenuButtons = new List<UIControllerMenu>();

        // ------------------------------------------------------------------ scene 0: the menu

        public static void Menu()
        {
            s_MenuButtons.Clear();
            Add<MainInit>(Obj("MainInit"));
            GameObject controller = Obj("Controller");
            Add<PlayHaven.PlayHavenContentRequester>(controller);
            UIController ui = Add<UIController>(controller);

            GameObject loading = Obj("LoadingScene", z: 10);
            LoadingSceneObject bushes = Add<LoadingSceneObject>(loading);
            bushes.m_ptrBushes1 = Bush("Bushes1", loading);
            bushes.m_ptrBushes2 = Bush("Bushes2", loading);
            bushes.m_ptrBushes3 = Bush("Bushes3", loading);
            Add<Camera>(Obj("BushesCamera", z: -10));
            Add<HomeScreenAlphaPositioning>(Obj("Title", y: 200));
            Add<AnalyticsInit>(Obj("AnalyticsInit"));
            Add<OmnitureInit>(Obj("OmnitureInit"));
            Add<FPS>(Obj("FPS"));
            GameObject loader = Obj("AsynchrounousLoader");
            Add<AsynchrounousLoader>(loader);
            Add<UIButton>(loader).functionName = "LoadLevel";
            Obj("WebView", tag: "WebView");
            Add<Camera>(Obj("Main Camera", z: -100, tag: "MainCamera"));

            GameObject root = Obj("UI Root", y: UiHeight);
            ui.panelMainMenu = Panel("MainMenu", root, true);
            ui.m_ptrMainMenuScroll = Obj("MainMenuScroll", root);
            ui.panelMenu = Panel("Menu", root, false);
            ui.panelSettings = Panel("Settings", root, false);
            ui.panelInstructions = Panel("Instructions", root, false);
            ui.panelCredits = Panel("Credits", root, false);
            ui.panelStartUp = Panel("StartUp", root, false);
            ui.panelMileSelect = Panel("LevelSelect", root, false);
            ui.panelStartUpInstructions = Panel("StartUpInstructions", root, false);
            ui.panelLevelsUnlock = Obj("LevelsUnlock", ui.panelMileSelect.gameObject);

            GameObject main = ui.panelMainMenu.gameObject;
            UIControllerMenu btnMenu = MenuButton("btn_Menu", main, UIControllerMenu.ButtonType.btnMenu);
            UIControllerMenu btnStart = MenuButton("btn_Start", main, UIControllerMenu.ButtonType.btnStart);
            UIControllerMenu btnMore = MenuButton("btn_MoreGames", main, UIControllerMenu.ButtonType.btnMoreTallaVex);
            UIControllerMenu btnPrivacy = MenuButton("link_Privacy", main, UIControllerMenu.ButtonType.linkprivacypolicy);
            UIControllerMenu btnTerms = MenuButton("link_Terms", main, UIControllerMenu.ButtonType.linkTermsofUse);

            GameObject menu = ui.panelMenu.gameObject;
            MenuButton("btn_Settings", menu, UIControllerMenu.ButtonType.btnSettings);
            MenuButton("btn_Instructions", menu, UIControllerMenu.ButtonType.btnInstructions);
            MenuButton("btn_Credits", menu, UIControllerMenu.ButtonType.btnCredits);
            MenuButton("btn_Rate", menu, UIControllerMenu.ButtonType.bntRatethisGame);
            MenuButton("btn_MoreGames", menu, UIControllerMenu.ButtonType.btnMoreTallaVex);
            MenuButton("btn_Close", menu, UIControllerMenu.ButtonType.btnMenuClose);

            GameObject sound = Obj("Anchor - Center", ui.panelSettings.gameObject);
            Add<SoundOnOff>(sound);
            MenuButton("btn_SoundOff", sound, UIControllerMenu.ButtonType.btnSoundOff);
            MenuButton("btn_SoundOn", sound, UIControllerMenu.ButtonType.btnSoundOn);
            // The sub-panels' close buttons go to the Controller's UIController, set to close.
            ui.btnType = UIController.ButtonType.btnClose;
            foreach (UIPanel panel in new[] { ui.panelSettings, ui.panelInstructions, ui.panelCredits })
                Button("btn_Close", panel.gameObject, controller, "OnButtonClick");

            GameObject startUp = ui.panelStartUp.gameObject;
            Label("lbl_totalStarsCount", startUp, "0/60");
            Label("lbl_bestScoreCount", startUp, "0");
            MenuButton("btn_Challenge", startUp, UIControllerMenu.ButtonType.btnChallengeGo);
            MenuButton("btn_Endless", startUp, UIControllerMenu.ButtonType.btnEndlessGo);

            for (int i = 1; i <= 20; i++)
            {
                UIControllerMenu tile = MenuButton("tex_Level" + i, ui.panelLevelsUnlock, UIControllerMenu.ButtonType.btnLevelSelect);
                tile.m_iLevelNumber = i - 1;
                GameObject stars = Obj("stars", tile.gameObject, active: false);
                foreach (string count in new[] { "one", "two", "three" })
                    Sprite("Star", Obj("stars" + count, stars), "stars" + count);
                // The first mile is open on a new install. The lock sprite covers the tile and takes
                // its touches until the tile is opened.
                Box(Sprite("tex_Background", tile.gameObject, "locked", active: i > 1).gameObject, 200, 80);
                Label("levelNumber", tile.gameObject, i.ToString(), active: i == 1);
                Sprite("tex_unLock", tile.gameObject, "unlocked", active: i == 1);
            }
            MenuButton("btn_Back", ui.panelMileSelect.gameObject, UIControllerMenu.ButtonType.btnLevelselectback);
            MenuButton("btn_Play", ui.panelStartUpInstructions.gameObject, UIControllerMenu.ButtonType.btnStartupInstructionsPlay);

            foreach (UIControllerMenu button in s_MenuButtons)
            {
                button.panelCredits = ui.panelCredits;
                button.panelInstructions = ui.panelInstructions;
                button.panelSettings = ui.panelSettings;
                button.panelMenu = ui.panelMenu;
                button.panelMainMenu = ui.panelMainMenu;
                button.panelStartUp = ui.panelStartUp;
                button.panelLevelselect = ui.panelMileSelect;
                button.panelStartupInstructions = ui.panelStartUpInstructions;
                button.panelLevelsUnlock = ui.panelLevelsUnlock;
                button.m_ptrMainMenuScroll = ui.m_ptrMainMenuScroll;
                button.btnMenu = btnMenu.GetComponent<UIButton>();
                button.btnStart = btnStart.GetComponent<UIButton>();
                button.btnMoreCN = btnMore.GetComponent<UIButton>();
                button.btnPrivacyLink = btnPrivacy.GetComponent<UIButton>();
                button.btnTermsLink = btnTerms.GetComponent<UIButton>();
            }
        }

        static GameObject Bush(string name, GameObject parent)
        {
            GameObject bush = Obj(name, parent);
            Renderer(bush);
            return bush;
        }

        static UIControllerMenu MenuButton(string name, GameObject parent, UIControllerMenu.ButtonType type)
        {
            UIControllerMenu button = Add<UIControllerMenu>(Button(name, parent, null, "OnButtonClick"));
            button.btnType = type;
            s_MenuButtons.Add(button);
            return button;
        }

        // ------------------------------------------------------------------ scene 1: the game

        public static void Game()
        {
            GameObject cam = Obj("Main Camera", z: -100, tag: "MainCamera");
            Camera camera = Add<Camera>(cam);
            Clips(cam, new AnimationClip("Jump", 0.3f), new AnimationClip("DoubleJump", 0.4f),
                new AnimationClip("BabyDuckJumpMoveUp", 1f), new AnimationClip("BabyDuckJumpReturn", 1f),
                new AnimationClip("BouncerJump", 1f), new AnimationClip("MuscleWomenJump", 1f),
                new AnimationClip("MuscleWomenJumpReturn", 1f), new AnimationClip("GuardianJump", 1f),
                new AnimationClip("GuardianJumpReturn", 1f), new AnimationClip("CameraShake", 0.4f, "PlayScoreAnimation"));
            Add<CameraGameResultLink>(cam);

            GameObject environment = Obj("Environment");
            Obj("Obstacles", environment, tag: "ObstacleParent");
            Obj("Platform", y: Assets.Ground);
            Obj("ParticleParent", tag: "ParticleParent");
            Add<OTSpriteSheet>(Obj("RunLadyContainer", tag: "RunLadyContainer"));
            GameObject rider = Obj("ObstacleDestroyer", x: -450, y: Assets.Ground);
            Box(rider, 60, 400);
            Add<ObstacleDestroyer>(rider);
            GameObject leftEdge = Obj("ObjectDestroyer", x: -900);
            Box(leftEdge, 200, 2000);
            Add<ObjectDestroyer>(leftEdge);
            GameObject tree = Obj("Tree", x: 300, y: -100, z: 20);
            Add<FreeFall>(tree);
            Renderer(tree);
            Add<SetRenderQueue>(Sprite("Sky", null, "sky").gameObject);
            Add<PlayHitFx>(Sprite("HitFx", null, "HitEffect1").gameObject);

            GameObject root = Obj("UI", y: UiHeight);
            GetPanels panels = Add<GetPanels>(root);
            panels.mainCamera = camera;

            GameObject game = Obj("GameUI", root);
            panels.m_ptrGameUIPanel = Add<UIPanel>(game);
            panels.enabledPanel = panels.m_ptrGameUIPanel;
            Button("btn_Pause", Obj("Panel", Obj("Anchor - TopRight", game)), root, "OnClickPause");
            Label("lbl_Score", game, "0", "ScoreCount");
            Sprite("EnergyFill", Obj("EnergyBar", game), "EnergyFill", "EnergyFill");

            panels.m_UIpanelpause = Panel("Pause", root, false);
            GameObject center = Obj("Anchor - Center", panels.m_UIpanelpause.gameObject);
            GameObject sound = Obj("btn_Sound", center);
            Button("btn_SoundOff", sound, root, "OnClickSoundOff");
            Button("btn_SoundOn", sound, root, "OnClickSoundOn");
            Button("btn_Resume", center, root, "OnClickResume");
            Button("btn_Quit", center, root, "OnClickQuit");

            panels.GameResult = panels.m_UIpanelGameresult = Panel("GameResult", root, false);
            GameObject result = panels.GameResult.gameObject;
            Add<DisplayGameResult>(result);
            for (int i = 1; i <= 3; i++)
            {
                GameObject star = Sprite("starsenable", Obj("stars_" + i, result), "starsenable").gameObject;
                Clips(star, new AnimationClip("StarReveal", 0.3f, "PlayCameraShakeAnimation"));
                Add<StarGameResultLink>(star);
            }
            Clips(Label("lbl_scoreCount", result, "0").gameObject, new AnimationClip("ScoreReveal", 0.3f));
            ResultButton("btn_Next", result, UIControllerMenu.ButtonType.btnNextLevel);
            ResultButton("btn_Replay", result, UIControllerMenu.ButtonType.btnReplayLevel);
            ResultButton("btn_Home", result, UIControllerMenu.ButtonType.btnHome);

            panels.m_UIpaneGameOver = Panel("GameOver", root, false);
            GameObject over = panels.m_UIpaneGameOver.gameObject;
            panels.g_ptrIGameOverMile = Label("lbl_Mile", over, "").gameObject;
            panels.g_ptrIGameOverScore = Label("lbl_Score", over, "").gameObject;
            panels.g_ptrIGameOverBest = Label("lbl_Best", over, "").gameObject;
            Button("btn_PlayAgain", over, root, "OnClickPlayAgain");
            Button("btn_Home", over, root, "OnClickHome");
            Button("btn_MileSelect", over, root, "OnClickMileSelect");

            panels.m_UIpanelGameOverEndless = Panel("GameOverEndless", root, false);
            GameObject endless = panels.m_UIpanelGameOverEndless.gameObject;
            panels.g_ptrIEndlessGameOverScore = Label("lbl_Score", endless, "").gameObject;
            panels.g_ptrIEndlessGameOverBest = Label("lbl_Best", endless, "").gameObject;
            Add<ButtonInput>(Button("btn_Home", endless)).button = ButtonInput.EButton.Home;
            Add<ButtonInput>(Button("btn_Replay", endless)).button = ButtonInput.EButton.Replay;

            panels.m_UIpanelInstructionsJump = InstructionPanel("InstructionsJump", root);
            panels.m_UIpanelInstructionsDoubleJump = InstructionPanel("InstructionsDoubleJump", root);
            panels.m_UIpanelInstructionsSlide = InstructionPanel("InstructionsSlide", root);
        }

        static void ResultButton(string name, GameObject parent, UIControllerMenu.ButtonType type)
        {
            Add<UIControllerMenu>(Button(name, parent, null, "OnButtonClick")).btnType = type;
        }

        static GameObject InstructionPanel(string name, GameObject parent)
        {
            GameObject panel = Obj(name, parent, active: false);
            Add<EnableDisable>(panel);
            Sprite("HideBG", panel, "HideBG").alpha = 0.5f;
            Sprite("DottedLine", panel, "DottedLine").alpha = 0.5f;
            GameObject text = Obj("Instruction", panel);
            Add<Instruction>(text);
            Add<GUITexture>(text).texture = Texture(name);
            return panel;
        }
    }
}
