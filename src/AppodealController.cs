using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Receives Appodeal callbacks for all three ad types once InitializeAds has registered them.
/// </summary>
public class AppodealController : MonoBehaviour, IBannerAdListener, IInterstitialAdListener, IRewardedVideoAdListener {

	public bool setTesting = true;
	public bool setLogging = true;

	public string appKey = "no_key_set";

	[HideInInspector]
	public bool hasBeenRewarded;

	private Subgame mySubgame;

	void Start () {
		// Uses the first Subgame in the scene; rewarded video failure and the new game after a
		// video are sent to it.
		mySubgame = GameObject.FindObjectOfType<Subgame>();
	}
	
	public void InitializeAds(string appKey) {

		// Callbacks are set before initialize, so load events from initialization reach this
		// listener.
		Appodeal.disableLocationPermissionCheck();
		Appodeal.setTesting (setTesting);
		Appodeal.setLogging(setLogging);
		// Rewarded videos are cached automatically, so one can be ready while ShowRewardedVideo
		// polls.
		Appodeal.setAutoCache (Appodeal.REWARDED_VIDEO, true);
		Appodeal.setBannerCallbacks(this);
		Appodeal.setInterstitialCallbacks(this);
		Appodeal.setRewardedVideoCallbacks(this);

		Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
	}

	public void ShowInterstitital() {
		// Shows nothing and does not retry if no interstitial is loaded yet.
		if(Appodeal.isLoaded(Appodeal.INTERSTITIAL)) {
			Appodeal.show(Appodeal.INTERSTITIAL);
		}
	}

	public void ShowBanner(bool top, bool bottom) {
		if(Appodeal.isLoaded (Appodeal.BANNER)) {
			if(top) {
				Appodeal.show(Appodeal.BANNER_TOP);
			}
			if(bottom) {
				Appodeal.show(Appodeal.BANNER_BOTTOM);
			}
		}
	}
	public void HideBanner() {
		Appodeal.hide(Appodeal.BANNER);
	}

	private int rewardVideoLoadAttempts;
	/// <summary>
	/// Polls once a second, starting immediately. After the sixth try, about five seconds, it stops
	/// and reports failure to Subgame.
	/// </summary>
	public void ShowRewardedVideo() {
		rewardVideoLoadAttempts = 0;
		InvokeRepeating("TryShowRewardedVideo",0.0f,1.0f);
	}

	private void TryShowRewardedVideo() {
		if(Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)) {
			// Polling continues after show until onRewardedVideoShown cancels it.
			Appodeal.show (Appodeal.REWARDED_VIDEO);
			return;
		}
		
		rewardVideoLoadAttempts += 1;
		Debug.Log ("Attempts for Rewarded Video: " + rewardVideoLoadAttempts);
		if(rewardVideoLoadAttempts > 5) {
			CancelInvoke ("TryShowRewardedVideo");
			Debug.Log ("Failed to show Rewarded Video");
			mySubgame.RewardedVideoFailed();
		}
	}
	
	void InvokeNewGame() {
		mySubgame.NewGame();
	}


	public void onBannerLoaded() {
		
		print ("Banner loaded");
	}
	
	public void onBannerFailedToLoad() {
		
		print ("Banner failed");
	}
	
	public void onBannerShown() {
		
		print ("Banner opened");
	}
	
	public void onBannerClicked() {
		
		print ("banner clicked");
	}

	#region INTERSTITIAL
	/// <summary>
	/// Called when interstitial loaded.
	/// </summary>
	public void onInterstitialLoaded() {
		
		print ("Interstitial loaded");
	}
	
	/// <summary>
	/// Called when interstitial failed to load.
	/// </summary>
	public void onInterstitialFailedToLoad() {
		
		print ("Interstitial failed");
	}
	
	/// <summary>
	/// Called when interstitial is shown.
	/// </summary>
	public void onInterstitialShown() {
		
		print ("Interstitial opened");
	}
	
	/// <summary>
	/// Called when interstitial closed.
	/// </summary>
	public void onInterstitialClosed() {
		
		print ("Interstitial closed");
	}

	/// <summary>
	/// Called when interstitial is clicked.
	/// </summary>
	public void onInterstitialClicked() {
		
		print ("Interstitial clicked");
	}
	#endregion

	#region SKIPPABLE_VIDEO
	/// <summary>
	/// Called when video loaded.
	/// </summary>
	public void onSkippableVideoLoaded() {
		
		print ("Video loaded");
	}
	
	/// <summary>
	/// Called when failed to load video.
	/// </summary>
	public void onSkippableVideoFailedToLoad() {
		
		print ("Skippable Video failed");
	}
	
	/// <summary>
	/// Called when Skippable Video opened.
	/// </summary>
	public void onSkippableVideoShown() {
		
		print ("Skippable Video opened");
	}
	
	/// <summary>
	/// Called when Skippable Video closed.
	/// </summary>
	public void onSkippableVideoClosed() {
		
		print ("Skippable Video closed");
	}
	
	/// <summary>
	/// Called when Skippable Video finished.
	/// </summary>
	public void onSkippableVideoFinished() {
		
		print ("Skippable Video finished");
	}
	#endregion

	#region REWARDED_VIDEO
	/// <summary>
	/// Called when rewarded video loaded.
	/// </summary>
	public void onRewardedVideoLoaded() {
		print ("Rewarded Video loaded");
	}

	/// <summary>
	/// Called when rewarded video failed to load.
	/// </summary>
	public void onRewardedVideoFailedToLoad() {
		print ("Rewarded Video failed");
	}

	/// <summary>
	/// Called when rewarded video is shown.
	/// </summary>
	public void onRewardedVideoShown() {
		// Stops the polling so the video is not shown a second time.
		CancelInvoke ("TryShowRewardedVideo");
		print ("Rewarded Video opened");
	}
	
	/// <summary>
	/// Called when rewarded video is closed.
	/// </summary>
	public void onRewardedVideoClosed() {
		// A new game starts about 0.1 s after closing, whether or not the video finished.
		Invoke("InvokeNewGame",0.1f);
		print ("Rewarded Video closed");
	}
	
	/// <summary>
	/// Called when rewarded video is finished.
	/// </summary>
	/// <param name="amount">Amount.</param>
	/// <param name="name">Name.</param>
	public void onRewardedVideoFinished(int amount, string name) {
		
		print ("Rewarded Video finished: Reward: " + amount + name);
		hasBeenRewarded = true;
	}
	#endregion
}
