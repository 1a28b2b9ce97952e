/*
 * Builds both scenes in code. Loading, build index 0, is a canvas with an empty filled bar and a
 * Startup component. Game, build index 1, makes the event system, the audio, the game camera and
 * the menu. It then passes a Shared object, holding the holder, game root, in-game UI, camera and
 * score text, to the game's builder from Games. The returned Subgame gets the common intro, music,
 * end, reward and instruction parts, and ApplySettings runs last. The session reads the static
 * screens list and drags table, filled during the build, for show and drag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    // What a game's own builder gets from the scene that every game shares.
    class Shared
    {
        public GameObject holder;        // carries PlayerSettingsScript; the game adds its Subgame here
        public Transform gameRoot;       // Subgame.game: the game's own objects
        public Transform ingameUI;       // the game's UI, shown during a round
        public Camera camera;            // the game camera, at (0, 0, -10) looking along +z unless the game moves it
        /// <summary>
        /// Text in the in-game UI, starting at 0; it also becomes the Subgame's score output.
        /// </summary>
        public Text score;

        // Adds the game's Subgame with its colour and its clips; the first clip is its ambient sound.
        public T Subgame<T>(Color baseColor, params string[] clips) where T : global::Subgame
        {
            // Added to the holder, so the Subgame shares a GameObject with PlayerSettingsScript.
            var subgame = holder.Add<T>();
            subgame.baseColor = baseColor;
            subgame.gameAudioClips = Make.Sounds(clips);
            // clips[0] needs at least one name; each builder in Games passes its ambient clip
            // first.
            subgame.ambientSound = clips[0];
            return subgame;
        }
    }

    static class Scenes
    {
        /// <summary>
        /// Maps a game name to its builder and whether it runs in landscape; the keys are the names
        /// the program accepts, and knight and wrestler are the landscape ones.
        /// </summary>
        public static readonly Dictionary<string, (Func<Shared, Subgame> build, bool landscape)> Games =
            new Dictionary<string, (Func<Shared, Subgame>, bool)>
            {
                ["astronaut"] = (AstronautGame.Build, false),
                ["beaver"] = (BeaverGame.Build, false),
                ["grandma"] = (GrandmaGame.Build, false),
                ["knight"] = (KnightGame.Build, true),
                ["piggycorn"] = (PiggycornGame.Build, false),
                ["selfie"] = (SelfieGame.Build, false),
                ["wrestler"] = (WrestlerGame.Build, true),
                ["yolo"] = (YoloGame.Build, false),
            };

        /// <summary>
        /// The game's name after a fixed prefix; it serves as bundle identifier, settings
        /// identifier and the identifier of each other-games entry.
        /// </summary>
        public static string Identifier(string game) => "com.example.onetap." + game;

        // The screens that `show` names when they are active.
        public static readonly List<GameObject> screens = new List<GameObject>();

        // The scroll containers' drag events, which `drag` runs on each frame of the move.
        public static readonly Dictionary<GameObject, UnityEvent> drags = new Dictionary<GameObject, UnityEvent>();

        // Build index 0: the loading screen, whose Startup opens the game's scene.
        public static void Loading()
        {
            var canvas = Make.Ui("LoadingCanvas", null);
            canvas.Add<Canvas>();
            var bar = Make.Image("Loading", canvas.transform);
            bar.type = Image.Type.Filled;
            // The bar starts empty.
            bar.fillAmount = 0;
            canvas.Add<Startup>();
            // Only the loading canvas counts as a screen while this scene runs.
            screens.Clear();
            screens.Add(canvas);
        }

        // Build index 1: the menu, options, account and other-games screens, and the game.
        public static void Game(string game)
        {
            // Both tables are static and outlive a scene, so entries from the earlier load are
            // dropped before this one registers its own.
            screens.Clear();
            drags.Clear();
            var s = new Shared();
            Make.Obj("EventSystem").Add<EventSystem>();
            var music = Make.Obj("Music");
            music.tag = "Audio";
            music.Add<AudioSource>();
            // The menu sounds, among them menu-click, which every button made by Make.Button
            // plays.
            Make.Obj("AudioController").Add<AudioController>().audioClips.AddRange(Make.Sounds("logo-sound", "menu-click", "menu-close", "reward", "scored-reward"));
            Make.Obj("AppodealController").Add<AppodealController>();

            var cameraObject = Make.Obj("GameCamera", null, 0, 0, -10);
            s.camera = cameraObject.Add<Camera>();
            var cameraController = cameraObject.Add<CameraController>();
            cameraObject.Add<CameraShake>();
            cameraObject.Add<TakeScreenshot>();
            s.gameRoot = Make.Obj("GameRoot").transform;
            var menuSpecifics = Make.Obj("MenuSpecifics").transform;
            var puppet = Make.Obj("Puppet", menuSpecifics);

            // Made before the menu, whose panel buttons register with it.
            var backKey = Make.Obj("BackKey").Add<MobileDeviceInput>();
            var menu = Menu(backKey, menuSpecifics);

            s.holder = Make.Obj("Game");
            var settings = s.holder.Add<PlayerSettingsScript>();
            var canvas = Make.Ui("GameCanvas", s.holder.transform);
            canvas.Add<Canvas>();
            // The in-game UI and score text exist before the game's builder runs, since builders
            // put their bars and buttons in it and may add to the score text.
            var ingame = Screen("IngameUI", canvas.transform);
            s.ingameUI = ingame.transform;
            s.score = Make.Text("Score", s.ingameUI, "0");
            s.score.gameObject.Add<UIShake>();

            // Indexing throws for an unknown name; Program checks the name against Games before a
            // session starts.
            var def = Games[game];
            Subgame subgame = def.build(s);

            // Capitalises the first letter: beaver gives One Tap Beaver.
            settings.productName = "One Tap " + char.ToUpper(game[0]) + game.Substring(1);
            settings.identifier = Identifier(game);
            settings.orientation = def.landscape ? PlayerSettingsScript.Orientations.Landscape : PlayerSettingsScript.Orientations.Portrait;

            subgame.androidAppKey = "appkey-" + game;
            subgame.introScreens = new[] { Make.Sprite("studio-logo"), Make.Sprite("publisher-logo") };
            subgame.gameLogo = Make.Sprite(game + "-logo");
            subgame.game = s.gameRoot.gameObject;
            subgame.ingameUI = ingame;
            subgame.scoreOutput = s.score;
            subgame.cameraController = cameraController;
            subgame.menuSpecifics = menuSpecifics.gameObject;
            subgame.scrollPuppetMenu = puppet.transform;
            // Silent clips; the 30-second music holds 30 × 44100 = 1,323,000 samples.
            subgame.introMusicClip = Make.Sound(game + "-intro", 2f).clip;
            subgame.musicClip = Make.Sound(game + "-music", 30f).clip;

            // The end screen starts inactive, as does the failed-video screen below, while the
            // reward and instructions screens start active.
            var end = Screen("EndScreen", canvas.transform, false);
            var endscreen = end.Add<Endscreen>();
            endscreen.prompt = Make.Ui("Prompt", end.transform);
            endscreen.loading = Make.Ui("Loading", end.transform);
            subgame.endScreen = end;
            subgame.currentScoreOutput = Make.Text("CurrentScore", end.transform);
            subgame.bestScoreOutput = Make.Text("BestScore", end.transform);
            // Clicking plays the menu click, then calls the Subgame's ShowRewardedVideo.
            subgame.rewardButton = Make.Button("RewardButton", end.transform, subgame.ShowRewardedVideo);
            subgame.rewardButton.gameObject.Add<UIShake>();
            // Replay calls the same NewGame as the menu's Play button.
            Make.Button("Replay", end.transform, menu.NewGame);
            // The end screen's own Image is the only UI element in the Subgame's colourise list.
            subgame.colorizeUIElements = new[] { end.Add<Image>() };

            var failed = Screen("RewardFailed", canvas.transform, false);
            Make.Text("FailedText", failed.transform, "No video could be shown.");
            // OK only hides this screen.
            Make.Button("FailedOk", failed.transform, () => failed.SetActive(false));
            subgame.rewardedVideoFailedScreen = failed;

            // The reward effect plays its state, shakes the screen on its event and sets the score on exit.
            var rewardObject = Screen("Reward", canvas.transform);
            var animator = rewardObject.Add<Animator>();
            animator.AddState("Reward", 1f, new StateMachineBehaviour[] { new DeactivateObjectOnStateExit() }, "ScreenShake");
            var reward = rewardObject.Add<Reward>();
            reward.scoreOuput = Make.Text("RewardScore", rewardObject.transform);
            subgame.rewardEffect = reward;

            var instructions = Screen("Instructions", canvas.transform);
            Make.Text("InstructionsText", instructions.transform, "Tap to play");
            // A CanvasGroup, whose alpha of 0 the session's show treats as hidden.
            subgame.instructions = instructions.Add<CanvasGroup>();
            cameraController.screenFader = Make.Image("ScreenFader", canvas.transform, Color.black);

            // Applied last, after product name, identifier and orientation are set.
            settings.ApplySettings();
        }

        /// <summary>
        /// Each screen made here is registered for show; active says whether it starts shown.
        /// </summary>
        static GameObject Screen(string name, Transform parent, bool active = true)
        {
            var g = Make.Ui(name, parent, active);
            screens.Add(g);
            return g;
        }

        // A screen opened from the menu; the back key closes the one registered last.
        static GameObject Panel(string name, Transform parent, MobileDeviceInput backKey)
        {
            var panel = Screen(name, parent, false);
            // Closing hides the panel and registers no menu with the back key.
            Make.Button(name + "Close", panel.transform, () => panel.SetActive(false), () => backKey.RegisterMenu(null));
            return panel;
        }

        /// <summary>
        /// Shows the panel, then registers it as the back key's menu.
        /// </summary>
        static Button Opens(string name, Transform parent, GameObject panel, MobileDeviceInput backKey) =>
            Make.Button(name, parent, () => panel.SetActive(true), () => backKey.RegisterMenu(panel));

        static MenuScreen Menu(MobileDeviceInput backKey, Transform menuSpecifics)
        {
            // The menu is a root screen with its own Canvas and the Menu tag, outside the game
            // canvas.
            var menu = Screen("Menu", null);
            menu.tag = "Menu";
            menu.Add<Canvas>();
            var screen = menu.Add<MenuScreen>();
            var t = menu.transform;
            screen.logoBackground = Make.Image("LogoBackground", t, Color.black);
            // Intro and logo images sit inside the black logo background; the intro image starts
            // clear.
            screen.introContainer = Make.Image("Intro", screen.logoBackground.transform, Color.clear);
            screen.logoContainer = Make.Image("Logo", screen.logoBackground.transform);
            screen.highscoreOutput = Make.Text("Highscore", t);
            var play = Make.Button("Play", t, screen.NewGame);
            // Play's image joins the menu's colourised elements.
            screen.colorizeUIElements.Add(play.image);

            // One scroll container per orientation, each given a drag event through Scroll.
            var layout = Make.Ui("MenuLayout", t).Add<OrientationUIController>();
            layout.portraitUI = Make.Ui("PortraitScroll", layout.transform);
            layout.landscapeUI = Make.Ui("LandscapeScroll", layout.transform);
            screen.scrollContainer = Scroll(layout.portraitUI);
            screen.scrollContainerLandscape = Scroll(layout.landscapeUI);

            var options = Panel("Options", t, backKey);
            Options(options);
            Opens("OptionsButton", t, options, backKey);
            var account = Panel("Account", t, backKey);
            Account(account);
            // The account opener also gets LoginMenuButton with the log-in and logged-in icons.
            var loginIcon = Opens("AccountButton", t, account, backKey).gameObject.Add<LoginMenuButton>();
            loginIcon.logInIcon = Make.Sprite("log-in");
            loginIcon.loggedInIcon = Make.Sprite("logged-in");
            var games = Panel("Games", t, backKey);
            OtherGames(games, menuSpecifics);
            Opens("GamesButton", t, games, backKey);
            return screen;
        }

        // A scroll container whose drag event turns what its RotateObjectByInput points at.
        static RotateObjectByInput Scroll(GameObject container)
        {
            var scroll = container.Add<RotateObjectByInput>();
            // Keyed by container, so building the same container twice replaces its event; the
            // session runs it only while the container is active in the hierarchy.
            drags[container] = new UnityEvent();
            drags[container].AddListener(scroll.RotateObject);
            return scroll;
        }

        static void Options(GameObject panel)
        {
            var t = panel.transform;
            // A click plays the menu click and then ToggleAudiolistener; the UIToggleImage
            // switches between the button's own sprite and sound-off.
            var sound = Make.Button("Sound", t);
            var image = sound.gameObject.Add<UIToggleImage>();
            image.onImage = sound.image.sprite;
            image.offImage = Make.Sprite("sound-off");
            var toggleAudio = sound.gameObject.Add<ToggleAudio>();
            toggleAudio.toggleButton = image;
            sound.onClick.AddListener(toggleAudio.ToggleAudiolistener);

            var setting = Make.Ui("Vibration", t);
            // The session's click flips isOn, which fires onValueChanged and so calls UpdateImage.
            var toggle = setting.Add<Toggle>();
            Make.Image("Checkmark", setting.transform);
            var uiToggle = setting.Add<UIToggle>();
            uiToggle.onImage = Make.Sprite("vibration-on");
            uiToggle.offImage = Make.Sprite("vibration-off");
            uiToggle.toggleProperty = "Vibration";
            toggle.onValueChanged.AddListener(on => uiToggle.UpdateImage());

            var link = Make.Button("Privacy", t);
            var url = link.gameObject.Add<OpenURL>();
            // Passes a fixed privacy page to OpenURL.Open.
            link.onClick.AddListener(() => url.Open("https://example.com/onetap/privacy"));

            var pages = Make.Ui("Instructions", t).Add<ScrollScreens>();
            var container = Make.Ui("Pages", pages.transform).GetComponent<RectTransform>();
            // The pages container is 800 by 1200 and holds three text pages, each with a
            // LayoutElement; Next and Previous step by +1 and -1.
            container.sizeDelta = new Vector2(800, 1200);
            for (int i = 1; i <= 3; i++) Make.Text("Page" + i, container, "How to play, page " + i).gameObject.Add<LayoutElement>();
            pages.container = container;
            pages.nextButton = Make.Button("Next", pages.transform, () => pages.SwitchScreen(1));
            pages.prevButton = Make.Button("Previous", pages.transform, () => pages.SwitchScreen(-1));
        }

        static void Account(GameObject panel)
        {
            var t = panel.transform;
            // Of the three account screens, Login starts active and Logout and LoggingIn start
            // inactive; all three are registered for show.
            var screen = panel.Add<LoginScreen>();
            screen.loginScreen = Screen("Login", t);
            screen.logoutScreen = Screen("Logout", t, false);
            screen.loadingScreen = Screen("LoggingIn", t, false);
            Make.Text("LoggingInText", screen.loadingScreen.transform, "Logging in...");

            var login = screen.loginScreen.Add<LoginToAccount>();
            login.userNameInput = Field("Username", screen.loginScreen.transform);
            login.passwordInput = Field("Password", screen.loginScreen.transform);
            // The login button calls CheckLogin after the click sound.
            login.loginButton = Make.Button("LoginButton", screen.loginScreen.transform, login.CheckLogin);
            login.loginButton.gameObject.Add<UIApplyColor>();
            login.warning = Make.Text("Warning", screen.loginScreen.transform);
            login.failedColor = new Color(1, 0.3f, 0.3f);
            login.logoutScreen = screen.logoutScreen;
            login.loginScreen = screen.loginScreen;

            screen.loggedInUserOutput = Make.Text("LoggedInUser", screen.logoutScreen.transform);
            screen.loggedInUserOutput.gameObject.Add<GetUsername>();
            // The screen and the login component share one output text for the user name.
            login.loggedInUserOutput = screen.loggedInUserOutput;
            Make.Button("LogoutButton", screen.logoutScreen.transform, screen.Logout);
        }

        static InputField Field(string name, Transform parent)
        {
            var image = Make.Image(name, parent);
            var field = image.gameObject.Add<InputField>();
            field.image = image;
            image.gameObject.Add<UIInputHighlight>();
            var keep = image.gameObject.Add<KeepTextInInputField>();
            // Ending an edit, which the session's type command raises, runs KeepText.
            field.onEndEdit.AddListener(keep.KeepText);
            return field;
        }

        static void OtherGames(GameObject panel, Transform menuSpecifics)
        {
            var t = panel.transform;
            var collection = panel.Add<GameCollection>();
            // GameCollection and GetUserData sit on the panel itself.
            panel.Add<GetUserData>();

            var trophy = Make.Ui("Trophy", t).Add<Trophy>();
            trophy.trophy = trophy.gameObject;
            trophy.gameObject.Add<Animator>().AddState("Highlight", 0.5f, new StateMachineBehaviour[] { new DeactivateAnimatorOnExit() });
            trophy.trophyRect = trophy.GetComponent<RectTransform>();
            // Four stars and four trophy level objects, with the levels inactive.
            trophy.stars = new Image[4];
            trophy.trophyGFXLevels = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                trophy.stars[i] = Make.Image("Star" + (i + 1), t);
                trophy.trophyGFXLevels[i] = Make.Ui("TrophyLevel" + (i + 1), t, false);
            }

            var layout = Make.Ui("GamesLayout", t).Add<OrientationUIController>();
            // Two columns in portrait, four in landscape.
            layout.portraitUI = Grid("PortraitGames", layout.transform, 2);
            layout.landscapeUI = Grid("LandscapeGames", layout.transform, 4);
            var games = new List<GameCollection.Minigame>();
            // One Minigame per Games key, each with a button in both grids, all sharing the one
            // trophy.
            foreach (var game in Games.Keys)
                games.Add(new GameCollection.Minigame
                {
                    identifier = Identifier(game),
                    gameButtonPortrait = GameButton(game, layout.portraitUI.transform, trophy),
                    gameButtonLandscape = GameButton(game, layout.landscapeUI.transform, trophy),
                });
            collection.minigames = games.ToArray();

            // The menu's socket shows the trophy at its level.
            var crown = Make.Obj("Crown");
            // The crown has four parts, given as its trophy levels, and becomes the socket's
            // prefab.
            var parts = new GameObject[4];
            for (int i = 0; i < 4; i++) parts[i] = Make.Obj("CrownPart" + (i + 1), crown.transform);
            crown.Add<Crown>().trophyGFXLevels = parts;
            // The socket hangs under menuSpecifics, beside the puppet.
            var socket = Make.Obj("Socket", menuSpecifics).Add<Socket>();
            socket.trophyPrefab = Make.Prefab(crown);
        }

        static GameObject Grid(string name, Transform parent, int columns)
        {
            var grid = Make.Ui(name, parent);
            // Width grows by 220 per column: 2 columns give 440, 4 give 880; height is 900.
            grid.GetComponent<RectTransform>().sizeDelta = new Vector2(columns * 220, 900);
            var layout = grid.Add<GridLayoutGroup>();
            layout.constraintCount = columns;
            layout.spacing = new Vector2(20, 20);
            grid.Add<DynamicCellSize>();
            grid.Add<RandomLayoutSorting>();
            return grid;
        }

        static Button GameButton(string game, Transform parent, Trophy trophy)
        {
            var button = Make.Button(game, parent);
            var gameButton = button.gameObject.Add<GameButton>();
            // Each button is marked available in the store and shares the trophy.
            gameButton.availableInStore = true;
            gameButton.trophy = trophy;
            gameButton.loadingCircle = Make.Image(game + "Loading", button.transform);
            gameButton.star = Make.Image(game + "Star", button.transform);
            // Its warning text reads No connection.
            gameButton.warning = Make.Text(game + "Warning", button.transform, "No connection");
            // DoAction runs after the menu click sound.
            button.onClick.AddListener(gameButton.DoAction);
            return button;
        }
    }
}
