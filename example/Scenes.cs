/*
 * Builds the engine's scenes in code and turns one text line into one action inside them. Boot
 * resets the engine, registers Build as the scene builder and loads scene 0. Build then picks
 * StartUp, Menu or Race by build index whenever a scene loads. The builders create every object
 * through Make and its helpers and wire the scripts' public fields to them. The object names they
 * give are the ones Click, Type, Touch and the speed command later look up with GameObject.Find.
 * The mixer is set once per Boot and shared by the sound sources of the menu and race scenes.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using Player;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the engine's scenes hold, built in code: build index 0 start-up, 1 menu, 2 game. Blank
    /// sprites stand for the art. Tests build their scenes through these same builders.
    /// </summary>
    public static class Scenes
    {
        // The reward the ad service pays for the rewarded ad unit, as set in its console.
        public const string RewardedAdUnit = "YOUR_REWARDED_AD_UNIT_ID";
        /// <summary>
        /// Boot registers this as the Amount of a "coins" reward keyed by RewardedAdUnit, so a
        /// reward for that unit reports 50.
        /// </summary>
        public const int RewardedCoins = 50;

        // The audio mixer asset that the sources of every scene play through; its snapshot holds across scenes.
        static AudioMixer mixer;

        // Coin tints of the game's coin sprites.
        static readonly (string name, Color32 color)[] coinColors =
        {
            ("bronze", new Color32(177, 112, 58, 255)), ("silver", new Color32(192, 192, 192, 255)),
            ("gold", new Color32(255, 215, 0, 255)), ("red", new Color32(238, 44, 44, 255)),
            ("blue", new Color32(30, 144, 255, 255)),
        };

        /// <summary>A fresh start of the program at scene 0.</summary>
        public static void Boot()
        {
            Engine.Reset();
            // The builder is assigned before LoadScene(0) requests the first scene, so this first
            // load, and every later one, is built by Build below.
            Engine.BuildScene = Build;
            // The mixer is made here rather than inside a builder, so sources built later by Menu
            // and Race in the same run all route to this one instance.
            mixer = new AudioMixer("On", "Off");
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
            // The reward table is keyed by ad unit id; only an entry for RewardedAdUnit is added
            // here.
            RewardBasedVideoAd.Rewards[RewardedAdUnit] = new Reward { Type = "coins", Amount = RewardedCoins };
            SceneManager.LoadScene(0);
        }

        /// <summary>Steps frames until the scene is loaded and started.</summary>
        public static void StepUntilScene(int index)
        {
            // The 500-frame cap keeps a scene that never becomes active from looping forever;
            // after the cap the method returns anyway. When the wanted index is already active,
            // the loop runs zero times.
            for (int i = 0; i < 500 && SceneManager.GetActiveScene().buildIndex != index; i++)
            {
                Engine.Step();
            }
            // One more frame after the scene is active, so the new scene's scripts get a frame to
            // start before the caller reads texts or clicks.
            Engine.Step();
        }

        /// <summary>One line of input, delivered within a frame: a click, a typed value, the car's speed as the
        /// physics reports it, or an event of a car part.</summary>
        public static void Input(string line)
        {
            // Empty entries are dropped, so "  Head  hit  Ground " gives three words. Word count
            // is checked before '=', so any line of three or more words is a touch even if it
            // contains '='.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length >= 3)
            {
                // For example, "BackWheel trigger Coin gold" becomes Touch("BackWheel", "trigger",
                // "Coin", "gold"), while "Head hit Ground" passes a null colour.
                Touch(words[0], words[1], words[2], words.Length > 3 ? words[3] : null);
            }
            else if (words.Length == 2 && words[0] == "speed")
            {
                // The car body is found by its object name "Car", the name Race gives it.
                Rigidbody2D body = GameObject.Find("Car").GetComponent<Rigidbody2D>();
                // Only x is replaced and y is kept, so "speed 5" on a velocity of (2, -3) gives
                // (5, -3).
                body.velocity = new Vector2(float.Parse(words[1]), body.velocity.y);
            }
            else if (line.Contains('='))
            {
                // The line is split at its first '=', so "a=b=c" types "b=c" into object "a".
                Type(line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1));
            }
            else if (line != "")
            {
                // Any other non-empty line is taken as an object name to click; a lone "speed"
                // also lands here, and an empty line does nothing.
                Click(line);
            }
        }

        /// <summary>Clicks the button on the named object, when it is active and interactable.</summary>
        public static bool Click(string name)
        {
            // GameObject.Find only sees active objects, so a button under a hidden panel yields
            // null here, as does a missing object or one without a Button.
            Button button = GameObject.Find(name)?.GetComponent<Button>();
            if (button == null || !button.IsActive() || !button.IsInteractable())
            {
                // A failed click is printed and returns false instead of throwing, so the output
                // shows the miss and the loop goes on.
                Console.WriteLine("No button to click: " + name);
                return false;
            }
            // Invoke runs the button's listeners directly, without any pointer event.
            button.onClick.Invoke();
            return true;
        }

        /// <summary>
        /// A slider takes precedence over an input field. A missing object, or one with neither
        /// component, throws a NullReferenceException that reaches the caller. The value is parsed
        /// as a float only for a slider; for a field it is set as typed.
        /// </summary>
        static void Type(string name, string value)
        {
            GameObject go = GameObject.Find(name);
            if (go.GetComponent<Slider>() != null)
            {
                go.GetComponent<Slider>().value = float.Parse(value);
            }
            else
            {
                go.GetComponent<InputField>().text = value;
            }
        }

        /// <summary>The engine's trigger (trigger), collision (hit) or collision end (leave) of a car
        /// part with an object of a tag, tinted with a coin colour.</summary>
        public static void Touch(string part, string kind, string tag, string color = null)
        {
            // The other object is named and tagged with the given tag, so tag checks in the part
            // scripts, such as GroundedChecker's "Ground" and "Draw", see it.
            GameObject other = new GameObject(tag);
            other.tag = tag;
            // FirstOrDefault on this tuple array yields the default tuple when no name matches, so
            // a null or unknown colour gives Color32 (0, 0, 0, 0).
            other.AddComponent<SpriteRenderer>().color = coinColors.FirstOrDefault(c => c.name == color).color;
            GameObject target = GameObject.Find(part);
            if (kind == "trigger")
            {
                // A trigger passes a new Collider2D added to the other object.
                target.SendMessage("OnTriggerEnter2D", other.AddComponent<Collider2D>());
            }
            else
            {
                // Every kind other than "trigger" or "hit" is treated as a collision end, so "Head
                // bump Ground" delivers OnCollisionExit2D. SendMessage reaches every script on the
                // part, so a wheel's ColliderManager and GroundedChecker both receive it.
                target.SendMessage(kind == "hit" ? "OnCollisionEnter2D" : "OnCollisionExit2D", new Collision2D { gameObject = other });
            }
        }

        /// <summary>
        /// Any index other than 0 or 1 builds the race, so index 2 and anything higher give the
        /// game scene.
        /// </summary>
        static void Build(int index)
        {
            if (index == 0)
            {
                StartUp();
            }
            else if (index == 1)
            {
                Menu();
            }
            else
            {
                Race();
            }
        }

        /// <summary>
        /// A null parent leaves the object at the root. Passing false makes a panel start hidden,
        /// which also keeps GameObject.Find from finding it or its children until it is shown.
        /// </summary>
        static GameObject Make(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            go.SetActive(active);
            return go;
        }

        static Text Label(string name, Transform parent)
        {
            return Make(name, parent).AddComponent<Text>();
        }

        /// <summary>
        /// The label child is named name + "Label" and holds the given text, empty by default.
        /// Print skips empty texts, so only buttons given a label show up in the output.
        /// </summary>
        static Button Btn(string name, Transform parent, string label = "")
        {
            GameObject go = Make(name, parent);
            go.AddComponent<Image>();
            Label(name + "Label", go.transform).text = label;
            return go.AddComponent<Button>();
        }

        static Image Picture(string name, Transform parent)
        {
            return Make(name, parent).AddComponent<Image>();
        }

        static Sprite Art(string name)
        {
            return new Sprite { name = name };
        }

        /// <summary>
        /// Names are numbered from 0, so ("carSprite", 4) gives carSprite0 to carSprite3, in the
        /// index order the arrays use.
        /// </summary>
        static Sprite[] Art(string name, int count)
        {
            return Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();
        }

        /// <summary>
        /// Each source gets its own new group whose audioMixer is the shared mixer passed in.
        /// </summary>
        static AudioSource Sound(string name, Transform parent, AudioMixer mixer)
        {
            AudioSource source = Make(name, parent).AddComponent<AudioSource>();
            source.outputAudioMixerGroup = new AudioMixerGroup { audioMixer = mixer };
            return source;
        }

        /// <summary>
        /// The three texts are children of the PreLoad object, and the two ad managers are separate
        /// root objects.
        /// </summary>
        static void StartUp()
        {
            PreLoad preLoad = Make("PreLoad", null).AddComponent<PreLoad>();
            preLoad.loadingText = Label("loadingText", preLoad.transform);
            preLoad.languageText = Label("languageText", preLoad.transform);
            preLoad.versionText = Label("versionText", preLoad.transform);
            Make("FireAdManager", null).AddComponent<FireAdManager>();
            Make("AdManager", null).AddComponent<AdManager>();
        }

        /// <summary>
        /// The canvas starts inactive, so ButtonsLadder's OnEnable, which requests the leaderboard,
        /// runs only when the canvas is shown. Menu and Race each build one.
        /// </summary>
        static ButtonsLadder Ladder(Transform parent)
        {
            ButtonsLadder ladder = Make("canvasLadder", parent, false).AddComponent<ButtonsLadder>();
            ladder.ladderText = Label("ladderText", ladder.transform);
            ladder.rankText = Label("rankText", ladder.transform);
            ladder.backBt = Btn("ladderBackBt", ladder.transform);
            return ladder;
        }

        /// <summary>
        /// Everything hangs under the ButtonsLevel root. The canvases and panels start inactive,
        /// and their buttons become clickable by name only once a script shows them.
        /// </summary>
        static void Menu()
        {
            GameObject root = Make("ButtonsLevel", null);
            Transform t = root.transform;
            ButtonsLevel menu = root.AddComponent<ButtonsLevel>();
            menu.musicSource = Sound("musicSource", t, mixer);
            menu.effectsSource = Sound("effectsSource", t, mixer);
            menu.quickStartBt = Btn("quickStartBt", t);
            menu.settingsBt = Btn("settingsBt", t);
            menu.previousBt = Btn("previousBt", t);
            menu.rewardBt = Btn("rewardBt", t);
            menu.shopBt = Btn("shopBt", t);
            GameObject startBlink = Make("startBlink", t);
            startBlink.AddComponent<Animator>();
            // The start button sits under the animated startBlink object rather than directly
            // under the root.
            menu.startBt = Btn("startBt", startBlink.transform);
            menu.coinsText = Label("coinsText", t);
            menu.coinText = Label("coinText", t);
            menu.rewardText = Label("rewardText", t);
            menu.carGBt = Btn("carGBt", t);
            // The car, stage and slot images are the buttons' own images, not separate objects.
            menu.carGImage = menu.carGBt.image;
            menu.carGText = Label("carGText", t);
            menu.stageGBt = Btn("stageGBt", t);
            menu.stageGImage = menu.stageGBt.image;
            menu.stageGText = Label("stageGText", t);
            menu.boost1Text = Label("boost1Text", t);
            menu.slot1Bt = Btn("slot1Bt", t);
            menu.slot1Image = menu.slot1Bt.image;
            menu.slot2Bt = Btn("slot2Bt", t);
            menu.slot2Image = menu.slot2Bt.image;
            menu.noneSlot = Art("noneSlot");
            menu.previousSprite = Art("previousSprite");
            menu.infoSprite = Art("infoSprite");
            menu.lockedSprite = Art("lockedSprite");
            menu.boostSprite = Art("boostSprite", 3);
            menu.levelSprite = Art("levelSprite", 3);
            menu.carSprite = Art("carSprite", 4);

            CanvasReview review = Make("canvasReview", t, false).AddComponent<CanvasReview>();
            review.reviewText = Label("reviewText", review.transform);
            review.getCoinsText = Label("getCoinsText", review.transform);
            review.backBt = Btn("reviewBackBt", review.transform);
            review.yesBt = Btn("reviewYesBt", review.transform);
            review.noBt = Btn("reviewNoBt", review.transform);
            menu.canvasReview = review.gameObject;

            menu.canvasService = Make("canvasService", t, false);
            // The name entry is an InputField, typed with "nameText=value"; Print lists InputField
            // texts as well as Text labels.
            menu.nameText = Make("nameText", menu.canvasService.transform).AddComponent<InputField>();
            menu.okNameBt = Btn("okNameBt", menu.canvasService.transform, "OK");
            menu.canvasLadder = Ladder(t).gameObject;
            menu.canvasBuyGold = Make("canvasBuyGold", t, false);

            menu.buyPanel = Make("buyPanel", t, false);
            Transform buy = menu.buyPanel.transform;
            menu.yesBt = Btn("buyYesBt", buy);
            menu.noBt = Btn("buyNoBt", buy);
            menu.buyText = Label("buyText", buy);
            menu.slider = Make("slider", buy);
            // The buy slider's range is 1 to 10 in whole numbers.
            Slider slider = menu.slider.AddComponent<Slider>();
            slider.minValue = 1;
            slider.maxValue = 10;
            slider.wholeNumbers = true;
            menu.sliderText = Label("sliderText", buy);

            menu.canvasLevel = Make("canvasLevel", t, false);
            // Three stages, four cars and three boosts, matching the sizes of Player's price and
            // unlock arrays and the Vehicle enum's four values.
            menu.levelBt = new Button[3];
            menu.levelText = new Text[3];
            menu.levelNameText = new Text[3];
            menu.levelImage = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                menu.levelBt[i] = Btn("levelBt" + i, menu.canvasLevel.transform);
                menu.levelImage[i] = menu.levelBt[i].image;
                menu.levelText[i] = Label("levelText" + i, menu.levelBt[i].transform);
                menu.levelNameText[i] = Label("levelNameText" + i, menu.levelBt[i].transform);
            }

            menu.canvasVehicle = Make("canvasVehicle", t, false);
            menu.carBt = new Button[4];
            menu.carText = new Text[4];
            menu.carNameText = new Text[4];
            // Each car's panelText is an Image object that carries that car's carText label as its
            // child.
            menu.panelText = new GameObject[4];
            menu.carImage = new Image[4];
            menu.lockedImage = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                menu.carBt[i] = Btn("carBt" + i, menu.canvasVehicle.transform);
                menu.carImage[i] = menu.carBt[i].image;
                menu.carNameText[i] = Label("carNameText" + i, menu.carBt[i].transform);
                menu.lockedImage[i] = Picture("lockedImage" + i, menu.carBt[i].transform);
                menu.panelText[i] = Picture("panelText" + i, menu.carBt[i].transform).gameObject;
                menu.carText[i] = Label("carText" + i, menu.panelText[i].transform);
            }

            menu.canvasBoost = Make("canvasBoost", t, false);
            menu.boostBt = new Button[3];
            menu.boostNameText = new Text[3];
            menu.boostText = new Text[3];
            menu.boostImage = new Image[3];
            for (int i = 0; i < 3; i++)
            {
                menu.boostBt[i] = Btn("boostBt" + i, menu.canvasBoost.transform);
                menu.boostImage[i] = menu.boostBt[i].image;
                menu.boostNameText[i] = Label("boostNameText" + i, menu.boostBt[i].transform);
                menu.boostText[i] = Label("boostText" + i, menu.boostBt[i].transform);
            }

            // canvasAds is built under the menu root, but only the settings script gets a
            // reference to it.
            GameObject canvasAds = Make("canvasAds", t, false);
            menu.canvasSettings = Settings(t, menu, canvasAds);
        }

        // The settings canvas, under the ButtonsLevel object, as the language buttons need.
        static GameObject Settings(Transform parent, ButtonsLevel menu, GameObject canvasAds)
        {
            GameObject canvas = Make("canvasSettings", parent, false);
            Transform t = canvas.transform;
            ButtonsSettings settings = canvas.AddComponent<ButtonsSettings>();
            settings.canvasSettings = canvas;
            settings.canvasAds = canvasAds;
            settings.musicSource = menu.musicSource;
            settings.effectsSource = menu.effectsSource;
            settings.scrollView = Make("scrollView", t);
            settings.scrollView.AddComponent<ScrollRect>();
            Make("scrollbar", settings.scrollView.transform).AddComponent<Scrollbar>();
            // Each page is hidden, has a RectTransform and gets a label named after the page plus
            // "Text".
            GameObject Page(string name)
            {
                GameObject page = Make(name, settings.scrollView.transform, false);
                page.AddComponent<RectTransform>();
                Label(name + "Text", page.transform);
                return page;
            }
            settings.scrollSettings = Page("scrollSettings");
            settings.scrollLanguage = Page("scrollLanguage");
            settings.scrollAchievements = Page("scrollAchievements");
            settings.scrollStatistics = Page("scrollStatistics");
            settings.scrollHelp = Page("scrollHelp");
            settings.scrollAbout = Page("scrollAbout");
            // These buttons sit on the hidden settings page, so they can be clicked only after
            // that page is shown.
            Transform page = settings.scrollSettings.transform;
            settings.musicBt = Btn("musicBt", page);
            settings.effectsBt = Btn("effectsBt", page);
            settings.languageBt = Btn("languageBt", page);
            settings.achievementBt = Btn("achievementBt", page);
            settings.statisticsBt = Btn("statisticsBt", page);
            settings.helpBt = Btn("helpBt", page);
            settings.aboutBt = Btn("aboutBt", page);
            settings.rateSettingsBt = Btn("rateSettingsBt", page);
            settings.exitGameBt = Btn("exitGameBt", page);
            settings.adsBt = Btn("adsBt", page, "ADS");
            settings.shareBt = Btn("shareBt", page, "SHARE");
            settings.leaderBt = Btn("leaderBt", page, "LEADERBOARD");
            // Both "X" buttons have distinct object names, so each one can be clicked on its own.
            settings.exitSettingsBt = Btn("exitSettingsBt", t, "X");
            settings.backBt = Btn("settingsBackBt", t, "X");
            settings.backSettingsBt = Btn("backSettingsBt", t, "<");
            // Each language button is labelled in its own language.
            Transform languages = settings.scrollLanguage.transform;
            settings.englishBt = Btn("englishBt", languages, "English");
            settings.portugueseBt = Btn("portugueseBt", languages, "Português");
            settings.spanishBt = Btn("spanishBt", languages, "Español");
            settings.russianBt = Btn("russianBt", languages, "Русский");
            settings.arabicBt = Btn("arabicBt", languages, "العربية");
            settings.frenchBt = Btn("frenchBt", languages, "Français");
            settings.indonesianBt = Btn("indonesianBt", languages, "Bahasa Indonesia");
            settings.germanBt = Btn("germanBt", languages, "Deutsch");
            settings.japaneseBt = Btn("japaneseBt", languages, "日本語");
            settings.italianBt = Btn("italianBt", languages, "Italiano");
            settings.chineseSimBt = Btn("chineseSimBt", languages, "简体中文");
            settings.chineseTradBt = Btn("chineseTradBt", languages, "繁體中文");
            settings.koreanBt = Btn("koreanBt", languages, "한국어");
            settings.bulgarianBt = Btn("bulgarianBt", languages, "Български");
            settings.turkishBt = Btn("turkishBt", languages, "Türkçe");
            settings.czechBt = Btn("czechBt", languages, "Čeština");
            settings.greekBt = Btn("greekBt", languages, "Ελληνικά");
            settings.polishBt = Btn("polishBt", languages, "Polski");
            return canvas;
        }

        static void Race()
        {
            GameObject ui = Make("UIManager", null);
            UIManager uiManager = ui.AddComponent<UIManager>();
            uiManager.pauseBt = Btn("pauseBt", ui.transform, "II");
            uiManager.scoreText = Label("scoreText", ui.transform);
            uiManager.canvasLadder = Ladder(ui.transform).gameObject;

            ButtonsPause pause = Make("pausePanel", ui.transform, false).AddComponent<ButtonsPause>();
            uiManager.pausePanel = pause.gameObject;
            // Both fields point at the single UIManager object.
            pause.uiManager = pause.gameManager = ui;
            pause.pauseText = Label("pauseText", pause.transform);
            pause.exitBt = Btn("pauseExitBt", pause.transform);
            pause.unpauseBt = Btn("unpauseBt", pause.transform);
            pause.restartBt = Btn("restartBt", pause.transform);
            pause.musicBt = Btn("pauseMusicBt", pause.transform, "MUSIC");
            pause.effectsBt = Btn("pauseEffectsBt", pause.transform, "EFFECTS");
            // The pressed sprite stands for sound on and the disabled sprite for sound off on both
            // toggle buttons.
            pause.musicBt.spriteState = pause.effectsBt.spriteState = new SpriteState { pressedSprite = Art("soundOn"), disabledSprite = Art("soundOff") };
            pause.musicSource = Sound("gameMusic", ui.transform, mixer);
            pause.effectsSource = Sound("gameEffects", ui.transform, mixer);
            uiManager.rebornPanel = Make("rebornPanel", ui.transform, false);
            uiManager.rebornText = Label("rebornText", uiManager.rebornPanel.transform);
            uiManager.watchBt = Btn("watchBt", uiManager.rebornPanel.transform);

            AchievementsManager achievements = Make("AchievementsManager", null).AddComponent<AchievementsManager>();
            achievements.achievementText = Label("achievementText", achievements.transform);

            // The text that rises over a coin or a new sub-level: a prefab, kept out of the scene.
            GameObject prefabs = Make("Prefabs", null, false);
            GameObject textAnimation = Make("TextAnimation", prefabs.transform);
            textAnimation.AddComponent<Canvas>();
            textAnimation.AddComponent<CanvasScaler>();
            textAnimation.AddComponent<AudioSource>();
            GameObject rising = Make("risingText", textAnimation.transform);
            rising.AddComponent<Animator>();
            rising.AddComponent<Text>();

            // The object name "Car" is what Input's speed command looks up.
            GameObject car = Make("Car", null);
            car.AddComponent<Rigidbody2D>();
            car.AddComponent<AudioSource>();
            NewCarController controller = car.AddComponent<NewCarController>();
            controller.backWheelJoint = car.AddComponent<WheelJoint2D>();
            controller.frontWheelJoint = car.AddComponent<WheelJoint2D>();
            // The body carries its own ground check, beside the two wheel checks added below.
            controller.RotationGroundCheck = car.AddComponent<GroundedChecker>();
            // Every part shares the one TextAnimation prefab, and each gets its own rewardSound
            // clip.
            ColliderManager Part(GameObject go, ColliderManager.Piece piece)
            {
                ColliderManager part = go.AddComponent<ColliderManager>();
                part.piece = piece;
                part.prefabTextAnimation = textAnimation;
                part.rewardSound = new AudioClip { name = "rewardSound" };
                return part;
            }
            // The body's ColliderManager is the one the UIManager holds as its car.
            uiManager.car = Part(car, ColliderManager.Piece.Body);
            Part(Make("Head", car.transform), ColliderManager.Piece.Head);
            GameObject backWheel = Make("BackWheel", car.transform);
            GameObject frontWheel = Make("FrontWheel", car.transform);
            controller.backWheelRB = backWheel.AddComponent<Rigidbody2D>();
            controller.frontWheelRB = frontWheel.AddComponent<Rigidbody2D>();
            // Each wheel's GroundedChecker counts contacts with "Ground" and "Draw" objects. For
            // example, "BackWheel hit Ground" raises the back wheel's count to 1 and "BackWheel
            // leave Ground" returns it to 0.
            controller.BackGroundCheck = backWheel.AddComponent<GroundedChecker>();
            controller.FrontGroundCheck = frontWheel.AddComponent<GroundedChecker>();
            Part(backWheel, ColliderManager.Piece.Wheel);
            Part(frontWheel, ColliderManager.Piece.Wheel);
        }
    }
}
