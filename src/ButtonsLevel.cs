/*
 * Runs the main menu scene through one singleton MonoBehaviour that reads the shared player record
 * from Game.current, wires the menu buttons in SetButtons, and switches among three tabs (vehicle,
 * stage, boost). Each tab's labels, images and button states are rebuilt from the player's prices,
 * unlock flags, stock, scores and coins. Purchases share one buy panel: a tab button records the
 * item in levelBuy and writes the question text, and the yes button charges player.Pay and applies
 * the unlock or stock change. Equipping a boost moves one unit from stock into one of two slots,
 * and clearing a slot puts it back. Most changes are persisted at once with SaveLoad.Save, and the
 * start button loads the scene at build index 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

namespace Player
{
    /// <summary>
    /// Every UI reference below is assigned in the inspector; nothing here looks them up, so each
    /// one must be set before Start runs.
    /// </summary>
    public class ButtonsLevel : MonoBehaviour
    {

        /// <summary>
        /// Taken from Game.current.player in Awake; a few handlers write Game.current.player
        /// directly, which reaches the same object as long as Game.current is not replaced
        /// meanwhile.
        /// </summary>
        public Player player;
        /// <summary>
        /// Set only by the first instance to reach Awake; later instances leave it pointing at that
        /// first one.
        /// </summary>
        public static ButtonsLevel Instance;
        /// <summary>
        /// Digits that NewUserName appends after the fixed "Player" prefix.
        /// </summary>
        const string nameGlyphs = "0123456789";
        /// <summary>
        /// The 34-character alphabet NewUserId draws from.
        /// </summary>
        const string idGlyphs = "abcdefghijklmnopqrstuvxz0123456789";
        /// <summary>
        /// Holds the last name made by NewUserName, so ShowCanvasName can prefill the input field;
        /// it stays unset until NewUserName has run.
        /// </summary>
        string newName;

        #region InspectorFields

        [Header("General")]
        public Button quickStartBt;
        public Button settingsBt;
        public Button previousBt;
        public Button rewardBt;
        public Button shopBt;
        public Button startBt;
        public Button okNameBt;
        /// <summary>
        /// Shows the localized coins label set in TranslateText, while coinText further down shows
        /// the coin number that UpdateCoins refreshes.
        /// </summary>
        public Text coinsText;
        public Text carGText;
        public Text stageGText;
        public Text rewardText;
        /// <summary>
        /// Tab label for the boost tab; the tab methods turn the active tab's label red and the
        /// other two white.
        /// </summary>
        public Text boost1Text;
        public InputField nameText;
        public Image carGImage;
        public Image stageGImage;
        public Image slot1Image;
        public Image slot2Image;
        public Button carGBt;
        public Button stageGBt;
        public Button slot1Bt;
        public Button slot2Bt;
        public AudioSource musicSource;
        public AudioSource effectsSource;

        /// <summary>
        /// Shown by UpdateSlot for a slot whose BoostState number is 0.
        /// </summary>
        public Sprite noneSlot;
        /// <summary>
        /// previousBt shows infoSprite on the vehicle tab, where it opens help, and previousSprite
        /// on the other tabs, where it steps back.
        /// </summary>
        public Sprite previousSprite;
        public Sprite infoSprite;
        public GameObject canvasReview;
        public GameObject canvasService;
        public GameObject canvasLadder;


        [Header("BuyCanvas")]
        public Button yesBt;
        public Button noBt;
        public Text coinText;
        public Text buyText;
        /// <summary>
        /// Filled by TextSlider with the chosen quantity and its total price.
        /// </summary>
        public Text sliderText;
        /// <summary>
        /// Replaces a stage's picture while that stage is still locked.
        /// </summary>
        public Sprite lockedSprite;
        public GameObject buyPanel;
        public GameObject canvasLevel;
        public GameObject canvasVehicle;
        public GameObject canvasBoost;
        /// <summary>
        /// Quantity chooser shown only for boost purchases; vehicle and stage purchases hide it
        /// because they buy a single unlock.
        /// </summary>
        public GameObject slider;
        public GameObject canvasBuyGold;

        /// <summary>
        /// Total cost set by TextSlider from the slider quantity times the unit price; the yes
        /// handler charges this amount for boosts.
        /// </summary>
        int priceBoosts;
        /// <summary>
        /// Units of the boost being bought, set by TextSlider and added to stock once payment
        /// succeeds.
        /// </summary>
        int amount;

        [Header("Settings")]
        public GameObject canvasSettings;

        [Header("Boost")]
        public Button[] boostBt;
        public Text[] boostNameText;
        public Text[] boostText;
        public Image[] boostImage;
        public Sprite[] boostSprite;

        [Header("Level")]
        public Button[] levelBt;
        public Text[] levelText;
        public Text[] levelNameText;
        public Image[] levelImage;
        public Sprite[] levelSprite;

        [Header("Car")]
        public Button[] carBt;
        public Text[] carText;
        public Text[] carNameText;
        public GameObject[] panelText;
        public Image[] carImage;
        public Image[] lockedImage;
        public Sprite[] carSprite;

        /// <summary>
        /// The open tab; previousBt reads it to step back from Boost to Stage to Vehicle.
        /// </summary>
        public Menu menu;
        /// <summary>
        /// Names what the open buy panel is selling; the tab buttons set it before showing the
        /// panel, and the yes button and the slider listener read it.
        /// </summary>
        public LevelBuy levelBuy;
        #endregion

        public enum Menu
        {
            Vehicle = 0,
            Stage = 1,
            Boost = 2,
        }
        
        /// <summary>
        /// TextSlider uses the number of the three boost values as an index into player.priceBoost,
        /// so boost0 to boost2 must stay 0 to 2; for example boost2 reads priceBoost[2]. The stage
        /// and vehicle values are only compared, never used as indices.
        /// </summary>
        public enum LevelBuy
        {
            boost0 = 0,
            boost1 = 1,
            boost2 = 2,
            level0 = 3,
            level1 = 4,
            level2 = 5,
            car0 = 6,
            car1 = 7,
            car2 = 8,
            car3 = 9,
        }

        /// <summary>
        /// Runs before Start, so the player reference and the music state are ready before the UI
        /// is built.
        /// </summary>
        private void Awake()
        {
           
            if(Instance == null)
            {
                Instance = this;
            }

            // Game.current must already exist when this scene loads, because every later step
            // reads this player.
            player = Game.current.player;

            // Applies the saved music setting to the audio source and mixer before the menu
            // appears.
            CheckMusic();

        }

        /// <summary>
        /// Builds the menu in order: ads, game state and time scale, coin and text labels, button
        /// listeners, tab contents, then account setup, the opening tab, a rating prompt check and
        /// a save.
        /// </summary>
        private void Start()
        {
            Tdschool.Instance.ShowAd();
            AdManager.Instance.RequestAll();
            player.gameState = GameState.Menu;
            // Puts time back to normal speed for the menu whatever scale the previous scene left.
            Time.timeScale = 1f;
            menu = Menu.Vehicle;
            UpdateCoins();
            TranslateText();
            // Must run once per scene load, since AddListener adds to a button's existing
            // listeners rather than replacing them.
            SetButtons();
            CheckVehicle();
            CheckLevel();

            #region name
            // Shows the saved boost slots in the header.
            UpdateSlot();

            // An empty user name marks a first run: a random name is generated, kept on the player
            // and offered in the name dialog for editing.
            if (Game.current.player.userName == string.Empty)
            {
                Game.current.player.userName = NewUserName();
                ShowCanvasName();
            }

            if (Game.current.player.userId == string.Empty)
            {
                // The id is the key of a new child location under "Leader" in the database
                // reference; only the key is stored here.
                Game.current.player.userId = FireAdManager.Instance.db.RootReference.Child("Leader").Push().Key;
            }

            // The first launch logs an open event with the user id and starts on the vehicle tab.
            // Later launches start on the boost tab, with AutoFill restoring the header images of
            // the saved vehicle and stage.
            if (player.firstLoginDay)
            {
                FireAdManager.Instance.LogEventParam("OpenAppUser", "UserId", Game.current.player.userId);
                VehicleCanvas();
                // The cleared flag is persisted by the save at the end of Start.
                player.firstLoginDay = false;
            }
            else
            {
                BoostCanvas();
                AutoFill();
            }
            #endregion
            CheckRate();

            // Persists any name, id or flag set above in this call.
            SaveLoad.Save();
        }

        public void ShowCanvasName()
        {
            canvasService.SetActive(true);

            // Prefills the field with the name from the last NewUserName call.
            nameText.text = newName;
        }

        public void HideCanvasName()
        {
            canvasService.SetActive(false);

        }

        /// <summary>
        /// Builds "Player" followed by 7 to 9 random digits, because Random.Range with int bounds
        /// leaves out the upper bound. For example, length 8 gives a name like "Player40718263".
        /// The result is also kept in newName for ShowCanvasName.
        /// </summary>
        public string NewUserName()
        {
            string rndName = "Player";
            int length = UnityEngine.Random.Range(7, 10);
            for(int i=0; i< length; i++)
            {
                // The index runs from 0 to nameGlyphs.Length - 1, so every digit can be picked.
                rndName += nameGlyphs[UnityEngine.Random.Range(0, nameGlyphs.Length)];
            }

            newName = rndName;
            return rndName;
        }

        /// <summary>
        /// Returns 5 to 14 characters drawn from idGlyphs; unlike NewUserName it stores nothing.
        /// </summary>
        public string NewUserId()
        {
            string rndId = string.Empty;
            int length = UnityEngine.Random.Range(5, 15);
            for (int i = 0; i < length; i++)
            {
                rndId += idGlyphs[UnityEngine.Random.Range(0, idGlyphs.Length)];
            }

            return rndId;
        }


        public void ShowLadder()
        {
            // Hides every menu canvas first so the ladder shows alone.
            CloseAllCanvas();

            canvasLadder.SetActive(true);
        }

        /// <summary>
        /// Always returns to the vehicle canvas, whichever tab was open before, and leaves the menu
        /// field unchanged.
        /// </summary>
        public void HideLadder()
        {
            canvasLadder.SetActive(false);
            canvasVehicle.SetActive(true);
        }

        /// <summary>
        /// Shows the rating prompt at most once per call, climbing one step of a ladder of
        /// play-time thresholds (over 3, 10, 20 and 40 minutes) tracked by tryRate. For example,
        /// with 25 minutes and tryRate 0 only the first branch matches, so tryRate becomes 1; the
        /// next call with 25 minutes then matches the second branch and sets 2. Once tryRate
        /// reaches 4, or arePlayerRate is true, no prompt appears.
        /// </summary>
        public void CheckRate()
        {
            if (!player.arePlayerRate)
            {
                if ((player.totalMinutesPlaying > 3) & player.tryRate == 0)
                {
                    ShowCanvasRate();
                    player.tryRate = 1;
                }

                else if ((player.totalMinutesPlaying > 10) & player.tryRate == 1)
                {
                    ShowCanvasRate();
                    player.tryRate = 2;
                }

                else if ((player.totalMinutesPlaying > 20) & player.tryRate == 2)
                {
                    ShowCanvasRate();
                    player.tryRate = 3;
                }

                else if ((player.totalMinutesPlaying > 40) & player.tryRate == 3)
                {
                    ShowCanvasRate();
                    player.tryRate = 4;
                }

            }

        }


        public void ShowCanvasRate()
        {
            canvasReview.SetActive(true);
        }

        /// <summary>
        /// Hides the tab canvases, the ladder, settings, the buy panel and the review and name
        /// dialogs; the gold shop canvas is not touched here.
        /// </summary>
        public void CloseAllCanvas()
        {
            canvasBoost.SetActive(false);
            canvasLevel.SetActive(false);
            canvasLadder.SetActive(false);
            canvasSettings.SetActive(false);
            canvasVehicle.SetActive(false);
            buyPanel.SetActive(false);

            canvasReview.SetActive(false);
            canvasService.SetActive(false);
        }

        /// <summary>
        /// Called every FixedUpdate as well as after purchases, so the label follows coin changes
        /// made anywhere.
        /// </summary>
        public void UpdateCoins()
        {
            coinText.text = player.coins.ToString();
        }

        public void AutoFill()
        {
            
            //carro//
            // GetHashCode on the enum gives its underlying value, which must match the carSprite
            // order; a value outside 0..3 leaves the previous sprite in place.
            switch (player.vehicle.GetHashCode())
            {
                case 0:
                    carGImage.sprite = carSprite[0];
                    break;
                case 1:
                    carGImage.sprite = carSprite[1];
                    break;
                case 2:
                    carGImage.sprite = carSprite[2];
                    break;
                case 3:
                    carGImage.sprite = carSprite[3];
                    break;
            }

            //level//
            // The stage number indexes levelSprite in the same way; only values 0..2 have sprites
            // here.
            switch (player.currentLevel)
            {
                case 0:
                    stageGImage.sprite = levelSprite[0];
                    break;
                case 1:
                    stageGImage.sprite = levelSprite[1];
                    break;
                case 2:
                    stageGImage.sprite = levelSprite[2];
                    break;
            }
        }

        /// <summary>
        /// Fills the fixed labels from the player's localized strings, uppercased with the
        /// invariant culture so the result does not depend on the device culture, then rebuilds the
        /// three tabs.
        /// </summary>
        public void TranslateText()
        {
            boost1Text.text = player._Boost_.ToUpperInvariant();
            coinsText.text = player.Get_Coins.ToUpperInvariant();
            carGText.text = player._Car_.ToUpperInvariant();
            stageGText.text = player._Stage_.ToUpperInvariant();
            // For example, a rewardCoins of 50 shows "+50".
            rewardText.text = "+" + player.rewardCoins;
            CheckBoost();
            CheckLevel();
            CheckVehicle();
        }

        /// <summary>
        /// Each physics step refreshes the coin label and starts a RewardRoutine to update the
        /// reward button.
        /// </summary>
        private void FixedUpdate()
        {
            UpdateCoins();
            StartCoroutine(RewardRoutine());
        }

        /// <summary>
        /// Enables the reward button only while the rewarded ad reports that it is loaded.
        /// </summary>
        IEnumerator RewardRoutine()
        {
            if (AdManager.Instance.rewardAd.IsLoaded())
            {
                rewardBt.interactable = true;
            }
            else
            {
                rewardBt.interactable = false;
            }

            yield return new WaitForSeconds(3);
        }

        /// <summary>
        /// Rebuilds each of the three boost cards. For example, priceBoost[0] = 100 and
        /// boostStock[0] = 2 give the localized "each" label, ": 100", the coins label, a line
        /// break, then the stock label and ": 2".
        /// </summary>
        public void CheckBoost()
        {
            for (int i = 0; i < 3; i++)
            {
                boostNameText[i].text = player.boostNameTranslate[i].ToUpperInvariant();
                boostText[i].text = player._Each_.ToUpperInvariant() + ": " + player.priceBoost[i] + " " + player._Coins_.ToUpperInvariant() + System.Environment.NewLine + player._Stock_.ToUpperInvariant() + ": " + player.boostStock[i];
                boostImage[i].sprite = boostSprite[i];
            }
        }

        /// <summary>
        /// Rebuilds the four vehicle cards. An unlocked vehicle hides its price, panel and lock and
        /// keeps its button enabled. A locked one shows its unlock price, and its button is enabled
        /// only when coins cover the price: with 300 coins and a price of 500 the button is
        /// disabled and the panel turns red.
        /// </summary>
        public void CheckVehicle()
        {
            for (int i = 0; i < 4; i++)
            {
                carNameText[i].text = player.carNameTranslate[i].ToUpperInvariant();
                if (player.vehicleEnabled[i])
                {
                    carImage[i].sprite = carSprite[i];
                    carText[i].gameObject.SetActive(false);
                    panelText[i].gameObject.SetActive(false);
                    lockedImage[i].gameObject.SetActive(false);
                    carBt[i].interactable = true;
                }
                else
                {
                    carImage[i].sprite = carSprite[i];
                    lockedImage[i].gameObject.SetActive(true);
                    carText[i].gameObject.SetActive(true);
                    panelText[i].gameObject.SetActive(true);
                    carText[i].text = player._Unlock_.ToUpperInvariant() + ": " + player.priceVehicle[i] + " " + player._Coins_.ToUpperInvariant();
                    if (player.coins < player.priceVehicle[i])
                    {
                        carBt[i].interactable = false;
                        panelText[i].GetComponent<Image>().color = Color.red;
                    }
                    else
                    {
                        carBt[i].interactable = true;
                        panelText[i].GetComponent<Image>().color = Color.white;
                    }
                }

            }
        }

        /// <summary>
        /// Always passes the player's current vehicle, which decides how TextLevel fills the stage
        /// cards.
        /// </summary>
        public void CheckLevel()
        {
            TextLevel(player.vehicle);
        }

        /// <summary>
        /// Each of the four vehicle branches applies the same rules to the three stage cards; any
        /// other vehicle value leaves only the stage names updated.
        /// </summary>
        public void TextLevel(Vehicle vehicle)
        {
            // Stage names are refreshed whatever the vehicle is.
            for(int i = 0; i < 3; i++)
            {
                levelNameText[i].text = player.levelNameTranslate[i].ToUpperInvariant();
            }
            
            if (player.vehicle == Vehicle.Truck)
            {
                for (int i = 0; i < 3; i++)
                {
                    // An unlocked stage shows its picture and best score. A locked one shows the
                    // lock sprite and its price, and its button is enabled only when coins cover
                    // the price: 250 coins against a price of 300 disable it.
                    if (player.levelEnabled[i])
                    {
                        levelImage[i].sprite = levelSprite[i];
                        levelText[i].text = player.Best_Score.ToUpperInvariant() + ": " + player.highScoreLevel[i];
                    }
                    else
                    {
                        levelImage[i].sprite = lockedSprite;
                        levelText[i].text = player._Unlock_.ToUpperInvariant() + ": " + player.priceLevel[i] + " " + player._Coins_.ToUpperInvariant();
                        if (player.coins < player.priceLevel[i])
                        {
                            levelBt[i].interactable = false;
                        }
                        else
                        {
                            levelBt[i].interactable = true;
                        }
                    }
                }
            }
            else if (player.vehicle == Vehicle.Girl)
            {
                for(int i = 0; i < 3; i++)
                {
                    if (player.levelEnabled[i])
                    {
                        levelImage[i].sprite = levelSprite[i];
                        levelText[i].text = player.Best_Score.ToUpperInvariant() + ": " + player.highScoreLevel[i];
                    }
                    else
                    {
                        levelImage[i].sprite = lockedSprite;
                        levelText[i].text = player._Unlock_.ToUpperInvariant() + ": " + player.priceLevel[i] + " " + player._Coins_.ToUpperInvariant();
                        if (player.coins < player.priceLevel[i])
                        {
                            levelBt[i].interactable = false;
                        }
                        else
                        {
                            levelBt[i].interactable = true;
                        }
                    }
                }
            }
            else if (player.vehicle == Vehicle.Orc)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (player.levelEnabled[i])
                    {
                        levelImage[i].sprite = levelSprite[i];
                        levelText[i].text = player.Best_Score.ToUpperInvariant() + ": " + player.highScoreLevel[i];
                    }
                    else
                    {
                        levelImage[i].sprite = lockedSprite;
                        levelText[i].text = player._Unlock_.ToUpperInvariant() + ": " + player.priceLevel[i] + " " + player._Coins_.ToUpperInvariant();
                        if (player.coins < player.priceLevel[i])
                        {
                            levelBt[i].interactable = false;
                        }
                        else
                        {
                            levelBt[i].interactable = true;
                        }
                    }
                }
            }
            else if (player.vehicle == Vehicle.Fusca)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (player.levelEnabled[i])
                    {
                        levelImage[i].sprite = levelSprite[i];
                        levelText[i].text = player.Best_Score.ToUpperInvariant() + ": " + player.highScoreLevel[i];
                    }
                    else
                    {
                        levelImage[i].sprite = lockedSprite;
                        levelText[i].text = player._Unlock_.ToUpperInvariant() + ": " + player.priceLevel[i] + " " + player._Coins_.ToUpperInvariant();
                        if (player.coins < player.priceLevel[i])
                        {
                            levelBt[i].interactable = false;
                        }
                        else
                        {
                            levelBt[i].interactable = true;
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Opens the stage tab: the back button shows previousSprite, the start button is disabled
        /// and its animator flag cleared, and the stage label is highlighted red.
        /// </summary>
        public void LevelCanvas()
        {
            menu = Menu.Stage;

            CheckLevel();

            canvasLevel.SetActive(true);
            canvasVehicle.SetActive(false);
            canvasBoost.SetActive(false);

            previousBt.GetComponent<Image>().sprite = previousSprite;

            // GetComponentInParent also finds an Animator on the start button itself, not only on
            // its ancestors.
            startBt.GetComponentInParent<Animator>().SetBool("PiscaOn", false);
            startBt.interactable = false;

            stageGText.color = Color.red;
            carGText.color = Color.white;
            boost1Text.color = Color.white;
        }

        /// <summary>
        /// Opens the boost tab; of the three tab methods, only this one enables the start button
        /// and sets its animator flag.
        /// </summary>
        public void BoostCanvas()
        {
            menu = Menu.Boost;

            CheckBoost();

            canvasLevel.SetActive(false);
            canvasVehicle.SetActive(false);
            canvasBoost.SetActive(true);

            previousBt.GetComponent<Image>().sprite = previousSprite;

            startBt.interactable = true;
            startBt.GetComponentInParent<Animator>().SetBool("PiscaOn", true);

            stageGText.color = Color.white;
            carGText.color = Color.white;
            boost1Text.color = Color.red;
        }

        /// <summary>
        /// Opens the vehicle tab, where the back button opens help, so it shows infoSprite instead
        /// of previousSprite.
        /// </summary>
        public void VehicleCanvas()
        {
            menu = Menu.Vehicle;
            CheckVehicle();

            canvasLevel.SetActive(false);
            canvasVehicle.SetActive(true);
            canvasBoost.SetActive(false);

            previousBt.GetComponent<Image>().sprite = infoSprite;
 
            startBt.GetComponentInParent<Animator>().SetBool("PiscaOn", false);
            startBt.interactable = false;

            stageGText.color = Color.white;
            carGText.color = Color.red;
            boost1Text.color = Color.white;
        }

        /// <summary>
        /// Reads the slider quantity and multiplies it by the unit price of the boost whose number
        /// is given, storing the total and the quantity for the yes button. For example, a value of
        /// 3 with priceBoost[1] = 40 shows 3 and 120, and stores 120 and 3. The argument must be a
        /// boost value, because its number indexes priceBoost.
        /// </summary>
        public void TextSlider(LevelBuy level)
        {
            sliderText.text = player._Amount_.ToUpperInvariant() + ": " + slider.GetComponent<Slider>().value + System.Environment.NewLine + player._Price_.ToUpperInvariant() + ": " + (slider.GetComponent<Slider>().value * player.priceBoost[level.GetHashCode()]);
            priceBoosts = (int)slider.GetComponent<Slider>().value * player.priceBoost[level.GetHashCode()];
            amount = (int)slider.GetComponent<Slider>().value;
        }

        /// <summary>
        /// A slot's BoostState number 0 shows noneSlot; any other number n shows boostSprite[n -
        /// 1], so 2 shows boostSprite[1].
        /// </summary>
        public void UpdateSlot()
        {
            if(player.slot1.GetHashCode() == 0)
            {
                slot1Image.sprite = noneSlot;
            }
            else
            {
                slot1Image.sprite = boostSprite[player.slot1.GetHashCode() - 1];
            }

            if (player.slot2.GetHashCode() == 0)
            {
                slot2Image.sprite = noneSlot;
            }
            else
            {
                slot2Image.sprite = boostSprite[player.slot2.GetHashCode() - 1];
            }
        }

        /// <summary>
        /// Maps boost type 0, 1 or 2 to its BoostState and any other type to Null, then stores it
        /// in slot 1 or 2; any other slot number changes nothing. Stock, sprites and saving are
        /// left to the callers.
        /// </summary>
        public void AddBoost(int boostType, int slot)
        {
            
            BoostState boostState = BoostState.Null;
            switch (boostType)
            {
                case 0:
                    boostState = BoostState.Helmet;
                    break;
                case 1:
                    boostState = BoostState.SecondLife;
                    break;
                case 2:
                    boostState = BoostState.SuperFriction;
                    break;
            }
           
            if (slot == 1)
            {
                player.slot1 = boostState;
            }
            else if(slot == 2)
            {
                player.slot2 = boostState;
            }
        }

        /// <summary>
        /// Returns one unit of stock for each equipped boost, then empties both slots; each return
        /// goes through AddBoostStock, which also saves.
        /// </summary>
        public void RemoveBoost()
        {
            switch (player.slot1)
            {
                case BoostState.Helmet:
                    AddBoostStock(0, 1);
                    break;
                case BoostState.SecondLife:
                    AddBoostStock(1, 1);
                    break;
                case BoostState.SuperFriction:
                    AddBoostStock(2, 1);
                    break;
            }
            switch (player.slot2)
            {
                case BoostState.Helmet:
                    AddBoostStock(0, 1);
                    break;
                case BoostState.SecondLife:
                    AddBoostStock(1, 1);
                    break;
                case BoostState.SuperFriction:
                    AddBoostStock(2, 1);
                    break;
            }
            player.slot1 = BoostState.Null;
            player.slot2 = BoostState.Null;
        }

        /// <summary>
        /// Like the parameterless overload but for one slot; slot numbers other than 1 and 2 change
        /// nothing.
        /// </summary>
        public void RemoveBoost(int slot)
        {
            if(slot == 1)
            {
                switch (player.slot1)
                {
                    case BoostState.Helmet:
                        AddBoostStock(0, 1);
                        break;
                    case BoostState.SecondLife:
                        AddBoostStock(1, 1);
                        break;
                    case BoostState.SuperFriction:
                        AddBoostStock(2, 1);
                        break;
                }
                player.slot1 = BoostState.Null;
            }
            else if(slot == 2)
            {
                switch (player.slot2)
                {
                    case BoostState.Helmet:
                        AddBoostStock(0, 1);
                        break;
                    case BoostState.SecondLife:
                        AddBoostStock(1, 1);
                        break;
                    case BoostState.SuperFriction:
                        AddBoostStock(2, 1);
                        break;
                }
                player.slot2 = BoostState.Null;
            }
        }

        /// <summary>
        /// Equips into slot 1 when it is empty, otherwise into slot 2. When both are full it first
        /// empties both, returning their stock, and the repeated call then lands in slot 1. For
        /// example, with Helmet and SecondLife equipped, tapping SuperFriction gives one Helmet and
        /// one SecondLife back to stock and puts SuperFriction in slot 1. Stock is decremented
        /// without a check, so callers call this only when the boost has stock.
        /// </summary>
        public void AddBoost(int boostType)
        {
            if(player.slot1 == BoostState.Null)
            {
                AddBoost(boostType, 1);
                player.boostStock[boostType]--;
            }
            else if((player.slot1 != BoostState.Null) && (player.slot2 == BoostState.Null))
            {
                AddBoost(boostType, 2);
                player.boostStock[boostType]--;
            }
            else
            {
                RemoveBoost();
                AddBoost(boostType);
            }
            
            UpdateSlot();
            CheckBoost();
            SaveLoad.Save();
        }

        /// <summary>
        /// Adds the given units to one boost's stock, then refreshes the boost cards and saves.
        /// </summary>
        public void AddBoostStock(int boostType, int amount)
        {
            player.boostStock[boostType] += amount;

            CheckBoost();
            SaveLoad.Save();
        }

        public void NoMoney()
        {
            canvasBuyGold.SetActive(true);
        }

        /// <summary>
        /// Opens the settings canvas and switches it straight to its Help section.
        /// </summary>
        public void Help()
        {
            canvasSettings.SetActive(true);
            canvasSettings.GetComponent<ButtonsSettings>().ChangeScroll(ButtonsSettings.CurrentScroll.Help);
        }

        /// <summary>
        /// With music off the source is muted and stopped, and the mixer moves to its "Off"
        /// snapshot over 0.2 seconds. With music on it is unmuted and moves to "On", but the source
        /// is not started again here.
        /// </summary>
        public void CheckMusic()
        {
            if (player.music == false)
            {
                musicSource.mute = true;
                musicSource.Stop();
                // Needs the source to be routed to a mixer group whose mixer has snapshots with
                // these exact names.
                musicSource.outputAudioMixerGroup.audioMixer.FindSnapshot("Off").TransitionTo(0.2f);
            }
            else
            {
                musicSource.mute = false;
                musicSource.outputAudioMixerGroup.audioMixer.FindSnapshot("On").TransitionTo(0.2f);
            }
        }

        /// <summary>
        /// Each listener reads fields such as menu, levelBuy, priceBoosts and amount when the click
        /// happens, not when it is registered.
        /// </summary>
        public void SetButtons()
        {
            quickStartBt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    FireAdManager.Instance.TryShowLeader();
                });

            settingsBt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    canvasSettings.SetActive(true);

                });

            // On the vehicle tab this button opens help; on the other tabs it steps back one tab.
            previousBt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    if (menu == Menu.Vehicle)
                    {
                        Help();
                    }
                    else if (menu == Menu.Stage)
                    {
                        menu = Menu.Vehicle;
                        VehicleCanvas();
                    }
                    else if (menu == Menu.Boost)
                    {
                        menu = Menu.Stage;
                        LevelCanvas();
                    }

                });

            rewardBt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    // The coin label is refreshed at once, and any coins granted later still
                    // appear through the refresh in FixedUpdate.
                    FireAdManager.Instance.TryRewardedCoins();
                    UpdateCoins();

                });

            shopBt.onClick.AddListener(
                () =>
                {
                    canvasBuyGold.SetActive(true);
                    effectsSource.Play();

                });

            startBt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    // Loads the scene at build index 2 with the vehicle, stage and slots already
                    // stored on the player.
                    SceneManager.LoadScene(2);
                });

            carGBt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    VehicleCanvas();
                });

            stageGBt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    LevelCanvas();
                });

            // Tapping a filled slot empties it and returns its boost to stock, then shows the
            // boost tab and the updated slot images.
            slot1Bt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    RemoveBoost(1);
                    BoostCanvas();
                    UpdateSlot();
                });

            slot2Bt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    RemoveBoost(2);
                    BoostCanvas();
                    UpdateSlot();
                });

            // Recomputes the price whenever the quantity changes. Unity raises this event only
            // when the value actually changes, which is why the boost buttons also call TextSlider
            // directly after setting the value to 1.
            slider.GetComponent<Slider>().onValueChanged.AddListener(
                (float a) =>
                {
                    TextSlider(levelBuy);
                });

            //Botoes Boost

            boostBt[0].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    // With no stock, the tap opens the buy panel for this boost with the quantity
                    // preset to 1; with stock, it equips one unit straight away.
                    if (player.boostStock[0] == 0)
                    {
                        levelBuy = LevelBuy.boost0;
                        buyPanel.SetActive(true);
                        slider.SetActive(true);
                        // The quantity is reset to 1 each time the panel opens for a boost.
                        slider.GetComponent<Slider>().value = 1;

                        // The header text describes the boost: HelmetText here, LifeText and
                        // FrictionText for the other two.
                        buyText.text = player.HelmetText.ToUpperInvariant() + System.Environment.NewLine + player.YouWantBuy + " " + player.boostNameTranslate[0] + " " + player._For_.ToUpperInvariant() + " " + player.priceBoost[0] + " " + player._Coins_ + " " + player._Each_.ToUpperInvariant() + " ?";
                        TextSlider(levelBuy);
                    }
                    else
                    {
                        AddBoost(0);
                    }

                    // Saves in both cases; AddBoost has already saved on the equip path.
                    SaveLoad.Save();
                });

            boostBt[1].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    // Same flow as the first boost button, for boost 1 with its own description
                    // text.
                    if (player.boostStock[1] == 0)
                    {
                        levelBuy = LevelBuy.boost1;
                        buyPanel.SetActive(true);
                        slider.SetActive(true);
                        slider.GetComponent<Slider>().value = 1;
                        buyText.text = player.LifeText.ToUpperInvariant() + System.Environment.NewLine + player.YouWantBuy + " " + player.boostNameTranslate[1] + " " + player._For_.ToUpperInvariant() + " " + player.priceBoost[1] + " " + player._Coins_ + " " + player._Each_.ToUpperInvariant() + " ?";
                        TextSlider(levelBuy);
                    }
                    else
                    {
                        AddBoost(1);
                    }

                    SaveLoad.Save();
                });

            boostBt[2].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    // Same flow again, for boost 2.
                    if (player.boostStock[2] == 0)
                    {
                        levelBuy = LevelBuy.boost2;
                        buyPanel.SetActive(true);
                        slider.SetActive(true);
                        slider.GetComponent<Slider>().value = 1;
                        buyText.text = player.FrictionText.ToUpperInvariant() + System.Environment.NewLine + player.YouWantBuy + " " + player.boostNameTranslate[2] + " " + player._For_.ToUpperInvariant() + " " + player.priceBoost[2] + " " + player._Coins_ + " " + player._Each_.ToUpperInvariant() + " ?";
                        TextSlider(levelBuy);
                    }
                    else
                    {
                        AddBoost(2);
                    }

                    SaveLoad.Save();
                });

            //Botoes Carro

            carBt[0].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    // An unlocked vehicle becomes the current one, stored as Orc with index 0, and
                    // the stage tab opens next. A locked one opens the buy panel without the
                    // slider, priced from priceVehicle[0]. The other vehicle buttons pair Girl
                    // with 1, Truck with 2 and Fusca with 3.
                    if (player.vehicleEnabled[0])
                    {
                        player.vehicle = Vehicle.Orc;
                        player.currentVehicle = 0;
                        carGImage.sprite = carSprite[0];
                        LevelCanvas();
                    }
                    else
                    {
                        levelBuy = LevelBuy.car0;
                        buyPanel.SetActive(true);
                        slider.SetActive(false);
                        buyText.text = player.Youwant + " " + player.carNameTranslate[0] + " " + player._For_.ToUpperInvariant() + " " + player.priceVehicle[0] + " " + player._Coins_.ToUpperInvariant() + " ?";
                    }
                });

            carBt[1].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    if (player.vehicleEnabled[1])
                    {
                        player.vehicle = Vehicle.Girl;
                        player.currentVehicle = 1;
                        carGImage.sprite = carSprite[1];
                        LevelCanvas();
                    }
                    else
                    {
                        effectsSource.Play();
                        levelBuy = LevelBuy.car1;
                        buyPanel.SetActive(true);
                        slider.SetActive(false);
                        buyText.text = player.Youwant + " " + player.carNameTranslate[1] + " " + player._For_.ToUpperInvariant() + " " + player.priceVehicle[1] + " " + player._Coins_.ToUpperInvariant() + " ?";
                    }
                });

            carBt[2].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    if (player.vehicleEnabled[2])
                    {
                        player.vehicle = Vehicle.Truck;
                        player.currentVehicle = 2;
                        carGImage.sprite = carSprite[2];
                        LevelCanvas();
                    }
                    else
                    {
                        levelBuy = LevelBuy.car2;
                        buyPanel.SetActive(true);
                        slider.SetActive(false);
                        buyText.text = player.Youwant + " " + player.carNameTranslate[2] + " " + player._For_.ToUpperInvariant() + " " + player.priceVehicle[2] + " " + player._Coins_.ToUpperInvariant() + " ?";
                    }
                });

            carBt[3].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    if (player.vehicleEnabled[3])
                    {
                        player.vehicle = Vehicle.Fusca;
                        player.currentVehicle = 3;
                        carGImage.sprite = carSprite[3];
                        LevelCanvas();
                    }
                    else
                    {
                        levelBuy = LevelBuy.car3;
                        buyPanel.SetActive(true);
                        slider.SetActive(false);
                        buyText.text = player.Youwant + " " + player.carNameTranslate[3] + " " + player._For_.ToUpperInvariant() + " " + player.priceVehicle[3] + " " + player._Coins_.ToUpperInvariant() + " ?";
                    }
                });

            //Botoes Level
            
            levelBt[0].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    // An unlocked stage becomes current. On the very first play the stage tap logs
                    // "first_Login" and "first_login" to the two analytics services, clears the
                    // flag and loads the game scene directly, skipping the boost tab; after that
                    // it opens the boost tab.
                    if (player.levelEnabled[0])
                    {
                        player.currentLevel = 0;
                        stageGImage.sprite = levelSprite[0];

                        if (player.firstTimePlay)
                        {
                            FireAdManager.Instance.LogEvent("first_Login");
                            UnityEngine.Analytics.Analytics.CustomEvent("first_login");
                            player.firstTimePlay = false;
                            SceneManager.LoadScene(2);
                        }
                        else
                        {
                            BoostCanvas();
                        }

                    }
                    else
                    {
                        // A locked stage opens the buy panel without the slider, priced from
                        // priceLevel[0].
                        levelBuy = LevelBuy.level0;
                        buyPanel.SetActive(true);
                        slider.SetActive(false);
                        buyText.text = player.Youwant + " " + player.levelNameTranslate[0] + " " + player._For_.ToUpperInvariant() + " " + player.priceLevel[0] + " " + player._Coins_.ToUpperInvariant() + " ?";
                    }
                });

            levelBt[1].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    if (player.levelEnabled[1])
                    {
                        player.currentLevel = 1;
                        stageGImage.sprite = levelSprite[1];

                        if (player.firstTimePlay)
                        {
                            FireAdManager.Instance.LogEvent("first_Login");
                            UnityEngine.Analytics.Analytics.CustomEvent("first_login");
                            player.firstTimePlay = false;
                            SceneManager.LoadScene(2);
                        }
                        else
                        {
                            BoostCanvas();
                        }
                    }
                    else
                    {
                        levelBuy = LevelBuy.level1;
                        buyPanel.SetActive(true);
                        slider.SetActive(false);
                        buyText.text = player.Youwant + " " + player.levelNameTranslate[1] + " " + player._For_.ToUpperInvariant() + " " + player.priceLevel[1] + " " + player._Coins_.ToUpperInvariant() + " ?";
                    }
                });

            levelBt[2].onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    if (player.levelEnabled[2])
                    {
                        player.currentLevel = 2;
                        stageGImage.sprite = levelSprite[2];

                        if (player.firstTimePlay)
                        {
                            FireAdManager.Instance.LogEvent("first_Login");
                            UnityEngine.Analytics.Analytics.CustomEvent("first_login");
                            player.firstTimePlay = false;
                            SceneManager.LoadScene(2);
                        }
                        else
                        {
                            BoostCanvas();
                        }
                    }
                    else
                    {
                        levelBuy = LevelBuy.level2;
                        buyPanel.SetActive(true);
                        slider.SetActive(false);
                        buyText.text = player.Youwant + " " + player.levelNameTranslate[2] + " " + player._For_.ToUpperInvariant() + " " + player.priceLevel[2] + " " + player._Coins_.ToUpperInvariant() + " ?";
                    }
                });

            //Buy Panel

            yesBt.onClick.AddListener(
                () =>
                {
                    // Dispatches on levelBuy and treats a true result from player.Pay as a
                    // completed charge. When a boost payment fails the gold shop opens; when a
                    // vehicle or stage payment fails nothing happens and the panel stays open.
                    effectsSource.Play();
                    if (levelBuy == LevelBuy.boost0)
                    {
                        // Boosts charge the total from TextSlider, add the bought units to stock,
                        // close the panel and equip one unit at once. For example, 3 units at 40
                        // each cost 120; stock goes from 0 to 3, and AddBoost then leaves 2 in
                        // stock and 1 in a slot.
                        if (player.Pay(priceBoosts))
                        {
                            AddBoostStock(0, amount);
                            UpdateCoins();
                            SaveLoad.Save();
                            buyPanel.SetActive(false);
                            AddBoost(0);
                        }
                        else
                        {
                            NoMoney();
                        }
                    }

                    else if (levelBuy == LevelBuy.boost1)
                    {
                        if (player.Pay(priceBoosts))
                        {
                            AddBoostStock(1, amount);
                            UpdateCoins();
                            SaveLoad.Save();
                            buyPanel.SetActive(false);
                            AddBoost(1);
                        }
                        else
                        {
                            NoMoney();
                        }
                    }

                    else if (levelBuy == LevelBuy.boost2)
                    {
                        if (player.Pay(priceBoosts))
                        {
                            AddBoostStock(2, amount);
                            UpdateCoins();
                            SaveLoad.Save();
                            buyPanel.SetActive(false);
                            AddBoost(2);
                        }
                        else
                        {
                            NoMoney();
                        }
                    }

                    else if (levelBuy == LevelBuy.car0)
                    {
                        // A bought vehicle is unlocked, saved and selected, and the stage tab
                        // opens, just as when tapping an unlocked vehicle.
                        if (player.Pay(player.priceVehicle[0]))
                        {
                            player.vehicleEnabled[0] = true;
                            buyPanel.SetActive(false);
                            UpdateCoins();
                            SaveLoad.Save();
                            CheckVehicle();
                            player.vehicle = Vehicle.Orc;
                            player.currentVehicle = 0;
                            carGImage.sprite = carSprite[0];
                            LevelCanvas();
                            if (player.firstTimePlay)
                            {
                                // Only the first two vehicles set an analytics user gender, and
                                // only while firstTimePlay is still true.
                                Analytics.SetUserGender(Gender.Male);
                            }
                        }
                    }

                    else if (levelBuy == LevelBuy.car1)
                    {
                        if (player.Pay(player.priceVehicle[1]))
                        {
                            player.vehicleEnabled[1] = true;
                            buyPanel.SetActive(false);
                            UpdateCoins();
                            CheckVehicle();
                            SaveLoad.Save();
                            player.vehicle = Vehicle.Girl;
                            player.currentVehicle = 1;
                            carGImage.sprite = carSprite[1];
                            LevelCanvas();
                            if (player.firstTimePlay)
                            {
                                Analytics.SetUserGender(Gender.Female);
                            }
                        }
                    }

                    else if (levelBuy == LevelBuy.car2)
                    {
                        if (player.Pay(player.priceVehicle[2]))
                        {
                            player.vehicleEnabled[2] = true;
                            buyPanel.SetActive(false);
                            UpdateCoins();
                            CheckVehicle();
                            SaveLoad.Save();
                            player.vehicle = Vehicle.Truck;
                            player.currentVehicle = 2;
                            carGImage.sprite = carSprite[2];
                            LevelCanvas();
                        }
                    }
                    else if (levelBuy == LevelBuy.car3)
                    {
                        if (player.Pay(player.priceVehicle[3]))
                        {
                            player.vehicleEnabled[3] = true;
                            buyPanel.SetActive(false);
                            UpdateCoins();
                            CheckVehicle();
                            SaveLoad.Save();
                            player.vehicle = Vehicle.Fusca;
                            player.currentVehicle = 3;
                            carGImage.sprite = carSprite[3];
                            LevelCanvas();
                        }
                    }
                    else if (levelBuy == LevelBuy.level0)
                    {
                        // A bought stage is unlocked and selected, but the stage tab stays open;
                        // the boost tab is reached by tapping the stage again.
                        if (player.Pay(player.priceLevel[0]))
                        {
                            player.levelEnabled[0] = true;
                            buyPanel.SetActive(false);
                            UpdateCoins();
                            CheckLevel();
                            SaveLoad.Save();
                            player.currentLevel = 0;
                            stageGImage.sprite = levelSprite[0];
                        }
                    }
                    else if (levelBuy == LevelBuy.level1)
                    {
                        if (player.Pay(player.priceLevel[1]))
                        {
                            player.levelEnabled[1] = true;
                            buyPanel.SetActive(false);
                            UpdateCoins();
                            CheckLevel();
                            SaveLoad.Save();
                            player.currentLevel = 1;
                            stageGImage.sprite = levelSprite[1];
                        }
                    }
                    else if (levelBuy == LevelBuy.level2)
                    {
                        if (player.Pay(player.priceLevel[2]))
                        {
                            player.levelEnabled[2] = true;
                            buyPanel.SetActive(false);
                            UpdateCoins();
                            CheckLevel();
                            SaveLoad.Save();
                            player.currentLevel = 2;
                            stageGImage.sprite = levelSprite[2];
                        }
                    }

                });

            noBt.onClick.AddListener(
                () =>
                {
                    effectsSource.Play();
                    // Closes the panel without charging; levelBuy keeps its last value until the
                    // next tab button sets it.
                    buyPanel.SetActive(false);
                });

            okNameBt.onClick.AddListener(
                () =>
                {
                    // The input text is stored exactly as typed; an empty name makes the next
                    // Start generate a new one and reopen this dialog.
                    Game.current.player.userName = nameText.text;
                    SaveLoad.Save();
                    HideCanvasName();

                });

        }

    }


}
