/*
 * Drives a settings panel in a Unity UI. Awake registers every button's click listener in code,
 * caches the player object from Game.current and writes localized captions onto the buttons. Six
 * page objects share one ScrollRect, and ChangeScroll switches which page is active and scrolled,
 * recording the choice in currentScroll so the back button knows whether to return to the settings
 * page or close the whole canvas. Language buttons store a language name on the player, refill all
 * of the player's localized strings through TranslateGame, then relabel this panel and the parent
 * ButtonsLevel. Page changes, the music and effects toggles, and language changes each call
 * SaveLoad.Save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.Analytics;
using System;

namespace Player{
	/// <summary>
	/// Assumes Game.current already holds a player when Awake runs. The Translate method used by
	/// TranslateGame is not declared in this class.
	/// </summary>
	public class ButtonsSettings : MonoTranslator {

		/// <summary>
		/// Passed as the EXTRA_SUBJECT of the share intent built in shareText.
		/// </summary>
		private string subject = "Draw Hill Racing! Android Game";
		/// <summary>
		/// Passed as EXTRA_TEXT in shareText: a store link, then a line break and a prompt.
		/// Environment.NewLine is the runtime's line separator, which is "\n" on Android.
		/// </summary>
		private string body = "https://play.google.com/store/apps/details?id=com.calreLia.DrawHill" + Environment.NewLine + "Play this game today !"; 

		/// <summary>
		/// Cached once in Awake. TranslateGame writes through Game.current.player instead, so both
		/// refer to the same object only while Game.current.player is unchanged.
		/// </summary>
		private Player player;

		///////Settings/////////
		[Header("Settings")]
		public Button musicBt; 
		public Button effectsBt;
		public Button languageBt;
		public Button achievementBt;
		public Button statisticsBt;
		public Button helpBt;
		public Button aboutBt;
		public Button rateSettingsBt;
		public Button exitGameBt;
		public Button exitSettingsBt;
		public Button backBt;
		public Button adsBt;
		public Button backSettingsBt;
		public Button shareBt;
		public Button leaderBt;
		/// <summary>
		/// Holds the ScrollRect and Scrollbar shared by all six pages. ChangeScroll repoints the
		/// ScrollRect's content at whichever page is active.
		/// </summary>
		public GameObject scrollView;
		public GameObject scrollSettings;
		public GameObject scrollLanguage;
		public GameObject scrollAchievements;
		public GameObject scrollStatistics;
		public GameObject scrollHelp;
		public GameObject scrollAbout;
		public GameObject canvasSettings;
		public GameObject canvasAds;

		/// <summary>
		/// Plays the click sound in the listeners below and is the source muted and unmuted by
		/// EffectState.
		/// </summary>
		public AudioSource effectsSource;
		public AudioSource musicSource;
		///// Language//////
		[Header("Language")]
		public Button englishBt;
		public Button portugueseBt;
		public Button spanishBt;
		public Button russianBt;
		public Button arabicBt;
		public Button frenchBt;
		public Button indonesianBt;
		public Button germanBt;
		public Button japaneseBt;
		public Button italianBt;
		public Button chineseSimBt;
		public Button chineseTradBt;
		public Button koreanBt;
		public Button bulgarianBt;
		public Button turkishBt;
		public Button czechBt;
		public Button greekBt;
		public Button polishBt;
		/// <summary>
		/// Page shown in scrollView. Within this class it is written only by ChangeScroll and read
		/// by the backSettingsBt listener.
		/// </summary>
		public CurrentScroll currentScroll;
		/// <summary>
		/// ChangeScroll has one branch per value. A new value needs its own branch and page object;
		/// otherwise selecting it only saves and resets the scrollbar.
		/// </summary>
		public enum CurrentScroll{
			Settings,Language,Achievements,Statistics,Help,About
		}
		/// <summary>
		/// Order matters here. player must be cached before TranslateText reads its strings.
		/// SetButtons only registers lambdas, which read player when clicked, so it can safely run
		/// first.
		/// </summary>
		private void Awake () {
			SetButtons();
			player = Game.current.player;
			TranslateText();
		}
		/// <summary>
		/// Runs on every activation. Reopening the panel therefore always lands on the settings
		/// page and, through ChangeScroll, saves.
		/// </summary>
		public void OnEnable(){
			ChangeScroll(CurrentScroll.Settings);
		}
		/// <summary>
		/// Plays the click and asks FireAdManager to show its leaderboard. The leaderBt listener
		/// also plays effectsSource before calling this, so the click sound is started twice.
		/// </summary>
		public void LeaderBoard(){
			effectsSource.Play();
			FireAdManager.Instance.TryShowLeader();
		}
		/// <summary>
		/// Rewrites the button captions from the player's current localized strings.
		/// ToUpperInvariant keeps the casing independent of the device locale. Each Text is found
		/// with GetComponentInChildren, so every button needs a Text component on itself or on a
		/// child.
		/// </summary>
		public void TranslateText(){
			achievementBt.GetComponentInChildren<Text>().text = player._Achievements_.ToUpperInvariant();
			statisticsBt.GetComponentInChildren<Text>().text = player._Statistics_.ToUpperInvariant();
			helpBt.GetComponentInChildren<Text>().text = player._Help_.ToUpperInvariant();
			exitGameBt.GetComponentInChildren<Text>().text = player.Exit_Game.ToUpperInvariant();
			languageBt.GetComponentInChildren<Text>().text = player._Language_.ToUpperInvariant();
			aboutBt.GetComponentInChildren<Text>().text = player._About_.ToUpperInvariant();
			rateSettingsBt.GetComponentInChildren<Text>().text = player._Rate_.ToUpperInvariant();
			// The statistics and help pages are rebuilt in the same pass, so a language change
			// also relabels them.
			TranslateStatistics();
			TranslateHelp();
			// Toggle captions join the name and the state with a space. For example, _Music_
			// "Music" and _On_ "on" give "MUSIC ON". The toggle listeners call TranslateText again
			// after flipping the flag, so the caption follows it.
			if(player.music){
		 		musicBt.GetComponentInChildren<Text>().text = player._Music_.ToUpperInvariant()+" "+player._On_.ToUpperInvariant();
			}else{
		     	musicBt.GetComponentInChildren<Text>().text = player._Music_.ToUpperInvariant()+" "+player._Off_.ToUpperInvariant();
			}
			if(player.effects){
				effectsBt.GetComponentInChildren<Text>().text = player._Effects_.ToUpperInvariant()+" "+player._On_.ToUpperInvariant();
			}else{
				effectsBt.GetComponentInChildren<Text>().text = player._Effects_.ToUpperInvariant()+" "+player._Off_.ToUpperInvariant();
			}
			
		}

		/// <summary>
		/// Builds the whole statistics page as one string: a title indented by five spaces, then
		/// groups of "LABEL: value" lines separated by blank lines. Values are read at call time;
		/// ChangeScroll does not rebuild this text, but TranslateText does. "#,0" rounds to a whole
		/// number with the current culture's group separator, so 12345.6 becomes "12,346 meters"
		/// under comma grouping. The unit words " meters" and " min" are fixed literals.
		/// </summary>
		public void TranslateStatistics (){
		 string statistics = "     "+player._Statistics_.ToUpperInvariant() + Environment.NewLine
		+Environment.NewLine+player.Coins_Collected.ToUpperInvariant()+": "+player.totalCoinsCollected + Environment.NewLine
		+player.Bronze_Coins.ToUpperInvariant()+": "+player.bronzeCoins + Environment.NewLine
		+player.Silver_Coins.ToUpperInvariant()+": "+player.silverCoins+ Environment.NewLine
		+player.Gold_Coins.ToUpperInvariant()+": "+player.goldCoins+ Environment.NewLine
		+player.Red_Coins.ToUpperInvariant()+": "+player.redCoins+ Environment.NewLine
		+player.Blue_Coins.ToUpperInvariant()+": "+player.blueCoins+ Environment.NewLine
		
		+Environment.NewLine+player.Total_Gold_Collected.ToUpperInvariant()+": "+player.totalGoldCollected + Environment.NewLine
		
		+Environment.NewLine+player.Times_Die.ToUpperInvariant()+": "+player.timesDie + Environment.NewLine
		+player.Helmet_Use.ToUpperInvariant()+": "+player.timesHelmet + Environment.NewLine
		+player.Extra_Life_Use.ToUpperInvariant()+": "+player.timesExtraLife + Environment.NewLine
		+player.Times_Reborn.ToUpperInvariant()+": "+player.totalReborn + Environment.NewLine
		
		+Environment.NewLine+player.Head_Hit.ToUpperInvariant()+": "+player.hitHead + Environment.NewLine
		+player.Body_Hit.ToUpperInvariant()+": "+player.hitBody + Environment.NewLine
		+player.Wheel_Hit.ToUpperInvariant()+": "+player.hitWheel + Environment.NewLine
		
		+Environment.NewLine+player.Travelled_Distance.ToUpperInvariant()+": "+String.Format("{0:#,0} meters", player.totalDistance) + Environment.NewLine
		+player.Driving_Time.ToUpperInvariant()+": "+String.Format("{0:#,0}", player.totalMinutesPlaying)+" min"
		;
		 	// The whole page is one Text, the first found under scrollStatistics.
		 	scrollStatistics.GetComponentInChildren<Text>().text = statistics;
		}

		/// <summary>
		/// Copies Help_Menu as it is, without uppercasing, into the first Text under scrollHelp.
		/// </summary>
		public void TranslateHelp(){
			scrollHelp.GetComponentInChildren<Text>().text = player.Help_Menu;
		}
		/// <summary>
		/// Saves before any branch runs, so even reselecting the current page saves. The scrollbar
		/// is set to 1 (the top end for a bottom-to-top vertical scrollbar), and the same reset is
		/// repeated after the content is swapped. Every branch follows the same sequence: record
		/// the page, show the back button, hide all pages, show one page, repoint the ScrollRect
		/// content.
		/// </summary>
		public void ChangeScroll(CurrentScroll scroll){
			scrollView.GetComponentInChildren<Scrollbar>().value = 1f;
			SaveLoad.Save();
			if(scroll==CurrentScroll.Settings){
				currentScroll = scroll;
				backSettingsBt.gameObject.SetActive(true);
				AllScrollOff();
				scrollSettings.SetActive(true);
				// ScrollRect.content must be the active page's RectTransform so that dragging and
				// the scrollbar move that page rather than a hidden one.
				scrollView.GetComponent<ScrollRect>().content = scrollSettings.GetComponent<RectTransform>();
				scrollView.GetComponentInChildren<Scrollbar>().value = 1f;
			}
			if(scroll==CurrentScroll.Achievements){
				currentScroll = scroll;
				backSettingsBt.gameObject.SetActive(true);
				AllScrollOff();
				scrollAchievements.SetActive(true);
				scrollView.GetComponent<ScrollRect>().content = scrollAchievements.GetComponent<RectTransform>();
				scrollView.GetComponentInChildren<Scrollbar>().value = 1f;
			}
			if(scroll==CurrentScroll.About){
				currentScroll = scroll;
				backSettingsBt.gameObject.SetActive(true);
				AllScrollOff();
				scrollAbout.SetActive(true);
				scrollView.GetComponent<ScrollRect>().content = scrollAbout.GetComponent<RectTransform>();
				scrollView.GetComponentInChildren<Scrollbar>().value = 1f;
			}
			if(scroll==CurrentScroll.Help){
				currentScroll = scroll;
				backSettingsBt.gameObject.SetActive(true);
				AllScrollOff();
				scrollHelp.SetActive(true);
				scrollView.GetComponent<ScrollRect>().content = scrollHelp.GetComponent<RectTransform>();
				scrollView.GetComponentInChildren<Scrollbar>().value = 1f;
			}
			if(scroll==CurrentScroll.Language){
				currentScroll = scroll;
				backSettingsBt.gameObject.SetActive(true);
				AllScrollOff();
				scrollLanguage.SetActive(true);
				scrollView.GetComponent<ScrollRect>().content = scrollLanguage.GetComponent<RectTransform>();
				scrollView.GetComponentInChildren<Scrollbar>().value = 1f;
			}
			if(scroll==CurrentScroll.Statistics){
				currentScroll = scroll;
				backSettingsBt.gameObject.SetActive(true);
				AllScrollOff();
				scrollStatistics.SetActive(true);
				scrollView.GetComponent<ScrollRect>().content = scrollStatistics.GetComponent<RectTransform>();
				scrollView.GetComponentInChildren<Scrollbar>().value = 1f;
			}
		}
		/// <summary>
		/// Hides all six pages, so that after a ChangeScroll branch activates its own page, exactly
		/// one page is visible.
		/// </summary>
		public void AllScrollOff(){
			scrollStatistics.SetActive(false);
			scrollSettings.SetActive(false);
			scrollHelp.SetActive(false);
			scrollLanguage.SetActive(false);
			scrollAbout.SetActive(false);
			scrollAchievements.SetActive(false);
		}

		/// <summary>
		/// AddListener appends to any listeners already present, so calling SetButtons more than
		/// once would run each action once per call. Awake calls it once.
		/// </summary>
		public void SetButtons(){
			leaderBt.onClick.AddListener (() => {
				effectsSource.Play();
				LeaderBoard();
			});
			statisticsBt.onClick.AddListener (() => {
				effectsSource.Play();
				ChangeScroll(CurrentScroll.Statistics);
			});
			shareBt.onClick.AddListener (() => {
				shareText();
			});
			achievementBt.onClick.AddListener (() => {
				effectsSource.Play();
				ChangeScroll(CurrentScroll.Achievements);
			});
			helpBt.onClick.AddListener (() => {
				effectsSource.Play();
				ChangeScroll(CurrentScroll.Help);
			});
			aboutBt.onClick.AddListener (() => {
				effectsSource.Play();
				ChangeScroll(CurrentScroll.About);
			});
			// Two-level back navigation. From any sub-page it returns to the settings page; from
			// the settings page it closes canvasSettings.
			backSettingsBt.onClick.AddListener (() => {
				effectsSource.Play();
				if(currentScroll == CurrentScroll.Settings){
					canvasSettings.SetActive(false);
				}else{
					ChangeScroll(CurrentScroll.Settings);
				}
				
			});
			// Opens canvasAds on top of this panel without deactivating canvasSettings.
			adsBt.onClick.AddListener (() => {
				effectsSource.Play();
				canvasAds.SetActive(true);
			});
			// The state flip must come before TranslateText so that the caption shows the new
			// flag. The save comes last, after the flag has changed.
			musicBt.onClick.AddListener (() => {
				effectsSource.Play();
				MusicState();
				TranslateText();
				SaveLoad.Save();
			});
			effectsBt.onClick.AddListener (() => {
				effectsSource.Play();
				EffectState();
				TranslateText();
				SaveLoad.Save();
			});
			languageBt.onClick.AddListener (() => {
				effectsSource.Play();
				ChangeScroll(CurrentScroll.Language);
			});
			// Second listener on aboutBt. UnityEvent runs both on a click, the page change
			// registered earlier and this click sound.
			aboutBt.onClick.AddListener (() => {
				effectsSource.Play();
			});
			// Opens the store listing URL and logs a "review" event to both FireAdManager and
			// Unity Analytics.
			rateSettingsBt.onClick.AddListener (() => {
				effectsSource.Play();
				Application.OpenURL("market://details?id=com.calreLia.DrawHill");
				FireAdManager.Instance.LogEvent("review");
				Analytics.CustomEvent("review");
			});
			// Application.Quit has no effect when running inside the Unity Editor.
			exitGameBt.onClick.AddListener (() => {
				effectsSource.Play();
				Application.Quit();
			});
			exitSettingsBt.onClick.AddListener (() => {
				effectsSource.Play();
				canvasSettings.SetActive(false);
			});
			backBt.onClick.AddListener (() => {
				effectsSource.Play();
				canvasSettings.SetActive(false);
			});
			// Every language button follows this order. It stores the language name, then returns
			// to the settings page, which saves. It plays the click, then refills all strings
			// through TranslateGame, which saves again. It relabels this panel and the
			// ButtonsLevel found on this object or an ancestor, then reports the language to
			// FireAdManager. TranslateGame runs after the name is stored, so its lookups happen
			// under the new setting. If no ButtonsLevel exists there, GetComponentInParent returns
			// null and the call throws.
			englishBt.onClick.AddListener (() => {
				player.language = "English";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			portugueseBt.onClick.AddListener (() => {
				player.language = "Portuguese";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			spanishBt.onClick.AddListener (() => {
				player.language = "Spanish";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			russianBt.onClick.AddListener (() => {
				player.language = "Russian";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			arabicBt.onClick.AddListener (() => {
				player.language = "Arabic";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			frenchBt.onClick.AddListener (() => {
				player.language = "French";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			indonesianBt.onClick.AddListener (() => {
				player.language = "Indonesian";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			germanBt.onClick.AddListener (() => {
				player.language = "German";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			japaneseBt.onClick.AddListener (() => {
				player.language = "Japanese";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			italianBt.onClick.AddListener (() => {
				player.language = "Italian";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			chineseSimBt.onClick.AddListener (() => {
				// The stored names are fixed strings such as "ChineseSimplified". Any code that
				// reads player.language must match this exact spelling.
				player.language = "ChineseSimplified";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			chineseTradBt.onClick.AddListener (() => {
				player.language = "ChineseTraditional";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			koreanBt.onClick.AddListener (() => {
				player.language = "Korean";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			bulgarianBt.onClick.AddListener (() => {
				player.language = "Bulgarian";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			turkishBt.onClick.AddListener (() => {
				player.language = "Turkish";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			czechBt.onClick.AddListener (() => {
				player.language = "Czech";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			greekBt.onClick.AddListener (() => {
				player.language = "Greek";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
			polishBt.onClick.AddListener (() => {
				player.language = "Polish";
				ChangeScroll(CurrentScroll.Settings);
				effectsSource.Play();
				TranslateGame();
				TranslateText();
				GetComponentInParent<ButtonsLevel>().TranslateText();
				FireAdManager.Instance.SetLanguage("NewLanguage", Game.current.player.language);
			});
		}
		/// <summary>
		/// Turning music on unmutes, calls Play, and transitions the output mixer to its "On"
		/// snapshot over 0.2 seconds. Turning it off mutes, pauses and transitions to "Off". The
		/// flag is flipped only after the audio change. musicSource must have an
		/// outputAudioMixerGroup, and FindSnapshot returns null when the mixer has no snapshot of
		/// that name.
		/// </summary>
		public void MusicState(){
			if(!player.music){
				musicSource.mute = false;
				musicSource.Play();
				musicSource.outputAudioMixerGroup.audioMixer.FindSnapshot("On").TransitionTo(.2f);
				player.music = true;
			}else{
				musicSource.mute = true;
				musicSource.Pause();
				musicSource.outputAudioMixerGroup.audioMixer.FindSnapshot("Off").TransitionTo(.2f);
				player.music = false;
			}
		}
		/// <summary>
		/// Builds an Android ACTION_SEND intent of type text/plain that carries subject and body.
		/// It wraps the intent in a system chooser titled "Share Via" and starts it from Unity's
		/// current activity. This relies on the Android Java bridge, so it only does its work in an
		/// Android player.
		/// </summary>
		public void shareText(){
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
         
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
         
            // setAction and putExtra return the intent itself for chaining; those returned
            // references are discarded here.
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
         
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
         
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
         
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
         
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

            // createChooser is static on Intent, so it is called through intentClass rather than
            // intentObject.
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
         
            currentActivity.Call("startActivity", chooser);
		}
		/// <summary>
		/// Works like MusicState but never plays or pauses; it only mutes and switches the snapshot
		/// on the mixer behind effectsSource's own output group.
		/// </summary>
		public void EffectState(){
			if(!player.effects){
				effectsSource.mute = false;
				effectsSource.outputAudioMixerGroup.audioMixer.FindSnapshot("On").TransitionTo(.2f);
				player.effects = true;
		 	}else{
				effectsSource.mute = true;
		 		effectsSource.outputAudioMixerGroup.audioMixer.FindSnapshot("Off").TransitionTo(.2f);
				player.effects = false;
			}
		}
		/// <summary>
		/// Refills each localized string on the player by calling Translate with a key identical to
		/// the field name. It then copies car, level and boost names into index arrays and saves.
		/// Those arrays must already hold at least 4, 3 and 3 elements, or the indexed writes
		/// throw.
		/// </summary>
		public void TranslateGame(){
			Game.current.player.English_Edition = Translate("English_Edition");
			Game.current.player.Tap_To_Start = Translate("Tap_To_Start");
			Game.current.player._Loading_ = Translate("_Loading_");
			Game.current.player._Unlock_ = Translate("_Unlock_");
			Game.current.player._Coins_ = Translate("_Coins_");
			Game.current.player.Youwant = Translate("Youwant");
			Game.current.player._For_ = Translate("_For_");
			Game.current.player._Level_ = Translate("_Level_");
			Game.current.player.Next_Level = Translate("Next_Level");
			Game.current.player.Best_Score = Translate("Best_Score");
			Game.current.player.In_This_Car = Translate("In_This_Car");
			Game.current.player._Points_ = Translate("_Points_");
			Game.current.player.YouWantBuy = Translate("YouWantBuy");
			Game.current.player.HelmetText = Translate("HelmetText");
			Game.current.player.LifeText = Translate("LifeText");
			Game.current.player.FrictionText = Translate("FrictionText");
			Game.current.player._Boost_ = Translate("_Boost_");
			Game.current.player._Each_ = Translate("_Each_");
			Game.current.player._Stock_ = Translate("_Stock_");
			Game.current.player._Amount_ = Translate("_Amount_");
			Game.current.player._Price_ = Translate("_Price_");
			Game.current.player.Get_Coins = Translate("Get_Coins");
			Game.current.player._Car_ = Translate("_Car_");
			Game.current.player._Stage_ = Translate("_Stage_");
			Game.current.player._Music_ = Translate("_Music_");
			Game.current.player._Effects_ = Translate("_Effects_");
			Game.current.player._On_ = Translate("_On_");
			Game.current.player._Off_ = Translate("_Off_");
			Game.current.player._Language_ = Translate("_Language_");
			Game.current.player._About_ = Translate("_About_");
			Game.current.player._Rate_ = Translate("_Rate_");
			Game.current.player._Achievements_ = Translate("_Achievements_");
			Game.current.player._Statistics_ = Translate("_Statistics_");
			Game.current.player._Help_ = Translate("_Help_");
			Game.current.player.Exit_Game = Translate("Exit_Game");
			Game.current.player.Coins_Collected = Translate("Coins_Collected");
			Game.current.player.Bronze_Coins = Translate("Bronze_Coins");
			Game.current.player.Silver_Coins = Translate("Silver_Coins");
			Game.current.player.Gold_Coins = Translate("Gold_Coins");
			Game.current.player.Red_Coins = Translate("Red_Coins");
			Game.current.player.Blue_Coins = Translate("Blue_Coins");
			Game.current.player.Total_Gold_Collected = Translate("Total_Gold_Collected");
			Game.current.player.Times_Die = Translate("Times_Die");
			Game.current.player.Helmet_Use = Translate("Helmet_Use");
			Game.current.player.Extra_Life_Use = Translate("Extra_Life_Use");
			Game.current.player.Times_Reborn = Translate("Times_Reborn");
			Game.current.player.Head_Hit = Translate("Head_Hit");
			Game.current.player.Body_Hit = Translate("Body_Hit");
			Game.current.player.Wheel_Hit = Translate("Wheel_Hit");
			Game.current.player.Travelled_Distance = Translate("Travelled_Distance");
			Game.current.player.Driving_Time = Translate("Driving_Time");
			Game.current.player.Candy_Mountains = Translate("Candy_Mountains");
			Game.current.player.The_Garden = Translate("The_Garden");
			Game.current.player.Dark_Mountains = Translate("Dark_Mountains");
			Game.current.player.The_Monster_Truck = Translate("The_Monster_Truck");
			Game.current.player.The_Girl = Translate("The_Girl");
			Game.current.player.The_Orc = Translate("The_Orc");
			Game.current.player.The_Fusca = Translate("The_Fusca");
			Game.current.player._Helmet_ = Translate("_Helmet_");
			Game.current.player.Second_Life = Translate("Second_Life");
			Game.current.player.Super_Friction = Translate("Super_Friction");
			Game.current.player.RebornText = Translate("RebornText");
			Game.current.player._Continue_ = Translate("_Continue_");
			Game.current.player._Watch_ = Translate("_Watch_");
			Game.current.player._Score_ = Translate("_Score_");
			Game.current.player._Highscore_ = Translate("_Highscore_");
			Game.current.player._Paused_ = Translate("_Paused_");
			Game.current.player._Exit_ = Translate("_Exit_");
			Game.current.player._Restart_ = Translate("_Restart_");
			Game.current.player._Speed_ = Translate("_Speed_");
			Game.current.player.Help_Menu = Translate("Help_Menu");
			// These copies take the strings just translated above, so they must stay after the
			// Translate calls. The index order here is Orc, Girl, Monster Truck, Fusca, which
			// differs from the order of the assignments above.
			Game.current.player.carNameTranslate[0] = Game.current.player.The_Orc;
			Game.current.player.carNameTranslate[1] = Game.current.player.The_Girl;
			Game.current.player.carNameTranslate[2] = Game.current.player.The_Monster_Truck;
			Game.current.player.carNameTranslate[3] = Game.current.player.The_Fusca;

			Game.current.player.levelNameTranslate[0] = Game.current.player.Candy_Mountains;
			Game.current.player.levelNameTranslate[1] = Game.current.player.The_Garden;
			Game.current.player.levelNameTranslate[2] = Game.current.player.Dark_Mountains;

			Game.current.player.boostNameTranslate[0] = Game.current.player._Helmet_;
			Game.current.player.boostNameTranslate[1] = Game.current.player.Second_Life;
			Game.current.player.boostNameTranslate[2] = Game.current.player.Super_Friction;
			// Persists the refilled strings together with the language already stored on the
			// player.
			SaveLoad.Save();
		}
	}
}
