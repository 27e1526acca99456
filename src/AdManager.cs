/*
 * Keeps Google Mobile Ads banner, interstitial and rewarded video units loaded for the game from
 * one component that persists across scenes. Init builds the ad objects, subscribes handlers to
 * their SDK events and requests every unit. Load handlers set a ready flag, and failure or close
 * handlers request that unit again, so each unit keeps cycling back to a loaded state. Show
 * methods act only when the SDK reports the ad as loaded. Rewarded events change the shared
 * Game.current player state and save it.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

namespace Player {
public class AdManager : MonoBehaviour {

	public static AdManager Instance;
	/// <summary>
	/// Ad unit ids are filled in by Init; the rewarded id is passed on each load call rather than
	/// at construction.
	/// </summary>
	private static string adVideoId = string.Empty;
	private static string adStaticId = string.Empty;
	private static string adRewardedId = string.Empty;
	private static string adBannerId = string.Empty;

	public InterstitialAd videoAd;
	public InterstitialAd staticAd;
	public RewardBasedVideoAd rewardAd;
	public BannerView bannerLarge;
	public BannerView bannerSmall;

	/// <summary>
	/// Load handlers set these flags and the Show methods clear the interstitial and rewarded ones;
	/// a failed load leaves them unchanged.
	/// </summary>
	public bool videoReady = false;
	public bool staticReady = false;
	public bool rewardReady = false;
	public bool bannerLargeReady = false;
	public bool bannerSmallReady = false;

	public string bannerMsg = string.Empty;
	public string	staticMsg = string.Empty;
	public string videoMsg =  string.Empty;
	public string rewardedMsg = string.Empty;
	public string generalMsg = string.Empty;
	public string rewardText = string.Empty;
	/// <summary>
	/// Per-unit request counters, raised on every Request call including retries after failures and
	/// closes.
	/// </summary>
	float requestVideo,requestReward,requestStatic = 0;

	void Awake () {
		// Only the first instance registers itself and survives scene loads. A later copy is
		// destroyed, so its Start never runs Init and requests ads again.
		if(Instance == null){
			generalMsg = "Awake";
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		} else {
			Destroy(this.gameObject);
		}
	}
	void Start () {
		Init ();
	}
	public void Init() {
		generalMsg= "INITIALIZING AD SYSTEM";
		adVideoId = "YOUR_VIDEO_AD_UNIT_ID";
		adStaticId = "YOUR_STATIC_AD_UNIT_ID";
		adRewardedId = "YOUR_REWARDED_AD_UNIT_ID";
		adBannerId = "YOUR_BANNER_AD_UNIT_ID";

		generalMsg = "Creating instances";
		staticAd = new InterstitialAd(adStaticId);
		videoAd = new InterstitialAd(adVideoId);
		// The rewarded ad object is a shared SDK instance, so its handlers are removed before they
		// are added below and do not stack up when Init runs again.
		rewardAd = RewardBasedVideoAd.Instance;
		bannerLarge = new BannerView(adBannerId, AdSize.Banner, AdPosition.Bottom);

		generalMsg = "Setting handlers";
		//Banner handlers
		bannerLarge.OnAdLoaded += OnBannerLargeLoaded;
		bannerLarge.OnAdFailedToLoad += OnBannerFailed;
		//Static Ads
		staticAd.OnAdLoaded += OnStaticLoaded;
		staticAd.OnAdFailedToLoad += OnStaticFailed;
		staticAd.OnAdClosed += OnStaticClosed;

		//Video Ads
		videoAd.OnAdLoaded += OnVideoLoaded;
		videoAd.OnAdFailedToLoad += OnVideoFailed;
		videoAd.OnAdClosed += OnVideoClosed;

		//Reward Ads
		rewardAd.OnAdLoaded -= OnRewardLoad;
		rewardAd.OnAdLoaded += OnRewardLoad;
		rewardAd.OnAdFailedToLoad -= OnRewardFailed;
		rewardAd.OnAdFailedToLoad += OnRewardFailed;
		rewardAd.OnAdRewarded -= OnRewardedCompleted;
		rewardAd.OnAdRewarded += OnRewardedCompleted;
		rewardAd.OnAdClosed -= OnRewardedClosed;
		rewardAd.OnAdClosed +=OnRewardedClosed;

		generalMsg = "Requesting";
		RequestAll();
		// The counters are reset after RequestAll, so the first requests are not counted:
		// RequestAll leaves requestStatic at 1 and this sets it back to 0, and one later failed
		// static load then brings it to 1.
		requestVideo = 0;
		requestReward = 0;
		requestStatic = 0;
	}

	public void RequestAll() {
		RequestBanner();
		RequestStatic();
		RequestVideo();
		RequestRewarded();
	}

//BANNER
	public void RequestBanner() {
		bannerMsg = "Request Banner";
		AdRequest request = new AdRequest.Builder()
			.Build();
		bannerLarge.LoadAd(request);
	}
	public void ShowBanner() {
		bannerMsg = "Show Banner";
		bannerLarge.Show();
	}
	public void HideBanner() {
		bannerMsg = "Hide Banner";
		bannerLarge.Hide();
	}
	public void OnBannerLargeLoaded (object sender, EventArgs args) {
		bannerMsg = "Banner Large Loaded";
		// The banner is hidden as soon as it loads, so it stays invisible until ShowBanner is
		// called.
		HideBanner();
		bannerLargeReady = true;
	}

	public void OnBannerFailed(object sender, AdFailedToLoadEventArgs e) {
		bannerMsg = "Banner Failed";
		// A failed banner is requested again at once, with no delay between attempts.
		RequestBanner();
	}
//END BANNER

//STATIC
	public void RequestStatic() {
		staticMsg = "Static Request";
		AdRequest request = new AdRequest.Builder().Build();
		staticAd.LoadAd(request);
		requestStatic++;
	}

	public void ShowStatic() {
		staticMsg = "Show Static" ;
		// If the ad is not loaded, nothing is shown, the flag stays as it was and no new request
		// is made.
		if (staticAd.IsLoaded()) {
			staticAd.Show();
			staticReady = false;
		}
	}

	public void OnStaticLoaded (object sender, EventArgs args) {
		staticMsg = "Static Loaded";
		staticReady = true;
	}

	public void OnStaticFailed(object sender, AdFailedToLoadEventArgs e) {
		staticMsg = "Static Request Failed";
		RequestStatic();
	} 
	public void OnStaticClosed(object sender, EventArgs args) {
		staticMsg = "Static Closed " ;
		RequestStatic();
	}
//END STATIC

//VIDEO
	public void RequestVideo() {
		videoMsg = "Video Request";
		AdRequest request = new AdRequest.Builder().Build();
		videoAd.LoadAd(request);
		requestVideo++;
	}
	public void ShowVideo() {
		videoMsg = "Video Show";
		if (videoAd.IsLoaded()) {
			videoAd.Show();
			videoReady = false;
		}
	}
	/// <summary>
	/// Checks only the video interstitial, and starts a new video request whenever it is not
	/// loaded, so each call made while not loaded issues another request.
	/// </summary>
	public bool InterstitialReady() {
		if (videoAd.IsLoaded()) {
			return true;
		} else {
			RequestVideo();
			return false;
		}
	}

	public void OnVideoLoaded (object sender, EventArgs e)
	{
		videoMsg = "Video Loaded";
		videoReady = true;
	}
	public void OnVideoFailed(object sender, AdFailedToLoadEventArgs e) {
		videoMsg = "Video Request Failed";
		RequestVideo();
	} 
	public void OnVideoClosed(object sender, EventArgs e) {
		videoMsg = "Video Closed";
		RequestVideo();
	}
	void InterstitialAdOpening (object sender, EventArgs args) {
		Debug.Log("**********************\n**********************\nInterstitial opening");
		AudioListener.pause = true;
	}

	void InterstitialAdClose (object sender, EventArgs args) {
		Debug.Log("**********************\n**********************\nInterstitial close");
		AudioListener.pause = false;
		videoAd.Destroy();
		RequestVideo();
	}
//END VIDEO

//REWARDED
	public void RequestRewarded() {
		rewardedMsg = "Reward Request";
		AdRequest request = new AdRequest.Builder().Build();
		rewardAd.LoadAd(request, adRewardedId);
		requestReward++;

	}
	public void ShowRewarded() {
		rewardedMsg = "Reward Show";
		if (rewardAd.IsLoaded()) {
			rewardAd.Show();
			rewardReady = false;
		}
	}
	public void OnRewardLoad(object sender, EventArgs e) {
		rewardedMsg = "Reward Loaded ";
		rewardReady = true;
	}
	private void OnRewardFailed(object sender, AdFailedToLoadEventArgs e) {
		rewardedMsg = "Reward Failed";
		RequestRewarded();
	}

	private void OnRewardedCompleted(object sender, Reward args) {
		// The player's reward flag picks the outcome: when set, the amount is cast to int and
		// added to coins, so an Amount of 5 adds 5 coins and rewardText becomes the amount
		// followed by the reward type. Otherwise a paused game (timeScale 0) resumes with the
		// player invulnerable.
		if (Game.current.player.reward) {
			Game.current.player.coins += (int)args.Amount;
			rewardText = args.Amount + " " + args.Type;
		} else {
			if (Time.timeScale == 0) {
				Game.current.player.playerState = PlayerState.Invulnerable;
				Time.timeScale = 1;
				Game.current.player.gameState = GameState.Run;
			}
		}
		// Saved on both paths, including when nothing changed.
		SaveLoad.Save();
	}
	private void OnRewardedClosed(object sender, EventArgs args) {
		// Closing the rewarded ad applies the same resume, so the game continues even without a
		// reward event; because timeScale is checked first, the resume runs only once if the
		// reward handler has already done it.
		if (!(Game.current.player.reward)) {
			if (Time.timeScale == 0) {
			Game.current.player.playerState = PlayerState.Invulnerable;
			Time.timeScale = 1;
			Game.current.player.gameState = GameState.Run;
			SaveLoad.Save();
			}
		}
		// A new rewarded ad is requested after every close, whichever branch ran.
		RequestRewarded();
	}
//END REWARDED

}
}
