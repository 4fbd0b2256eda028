/*
 * Manages a bottom banner and interstitial ads through Google Mobile Ads, and rewarded videos
 * through Unity Ads. Awake sets the static Instance, Start creates and loads whichever ad kinds
 * are enabled, and each scene load checks the scene lists to decide whether to show an
 * interstitial and whether to show or hide the banner. Interstitials are rate-limited: showing one
 * clears intBannerCanShow, and Update counts time until timeBetweenIntBanner passes to set it
 * again. Closing an interstitial requests a fresh one. Rewarded video results become the static
 * OnRewardedVideoShown or OnRewardedVideoNotShown events.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using UnityEngine.Advertisements;

/// <summary>
/// Unity runs the lifecycle methods in the editor as well, which is why Awake, Start, Update and
/// OnLevelWasLoaded test Application.isPlaying before touching ads.
/// </summary>
[ExecuteInEditMode]
public class AdMob : MonoBehaviour
{
    public string normalBannerID = string.Empty;
    public string interstitialBannerID = string.Empty;
    public string rewardedBasedVideoID = string.Empty;
    /// <summary>
    /// Placement passed to Advertisement.IsReady and Advertisement.Show for every rewarded video.
    /// </summary>
    private string rewardedBasedVideoZoneID = "rewardedVideo";

    public static AdMob Instance;

    /// <summary>
    /// Seconds of cooldown after an interstitial, counted in Update from RealTime.deltaTime.
    /// </summary>
    public float timeBetweenIntBanner = 60.0f;

    public bool isTesting;
    public bool useRewardBasedVideo;
    public bool dntDestroyOnLoad = false;

    public bool useNormalBanner = true;
    public bool useInterstitialBanner = true;

    private BannerView bannerView;

    private InterstitialAd interstitial;
	/// <summary>
	/// Grows only while intBannerCanShow is false and startShowIntBanner is true, and is set back
	/// to 0 when it reaches timeBetweenIntBanner.
	/// </summary>
	private float interstitialTimer = 0.0f;
	private bool intBannerCanShow = true;
    /// <summary>
    /// Scene build indices compared with Application.loadedLevel; an empty array means no scene
    /// triggers that ad on load.
    /// </summary>
    public int[] scenesToShowIntBanner;
    public int[] scenesToShowNormalBanner;
    /// <summary>
    /// The cooldown timer in Update does not run until some scene load has set this, and nothing
    /// clears it again.
    /// </summary>
    private bool startShowIntBanner = false;

    public delegate void RewardedVideoShownEvent();
    public static event RewardedVideoShownEvent OnRewardedVideoShown;
    public delegate void RewardedVideoNotShownEvent();
    public static event RewardedVideoNotShownEvent OnRewardedVideoNotShown;

    /// <summary>
    /// Reset before each scan of scenesToShowNormalBanner, so it only reflects the scene just
    /// loaded.
    /// </summary>
    bool normalBannerSceneFound;

	/// <summary>
	/// The IDs are read when ads are created, so new keys only affect ads made after the call, for
	/// example the interstitial re-requested after the next close. An empty rewardKey keeps the
	/// previous rewarded ID.
	/// </summary>
	public void SetAdMobKeys(string normalKey, string interstitialKey, string rewardKey = "")
	{
		normalBannerID = normalKey;
		interstitialBannerID = interstitialKey;
		if (rewardKey != string.Empty)
		{
			rewardedBasedVideoID = rewardKey;
		}
	}

    /// <summary>
    /// Example: with scenesToShowIntBanner {2, 5}, loading scene 5 enables the timer and tries an
    /// interstitial, while scene 3 does neither. A duplicate index calls ShowInterstitialBanner
    /// twice, but the second call is blocked by intBannerCanShow.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (Application.isPlaying)
        {
            if (useInterstitialBanner == true)
            {
                if (scenesToShowIntBanner.Length > 0)
                {
                    foreach (int s in scenesToShowIntBanner)
                    {
                        if (s == Application.loadedLevel)
                        {
                            startShowIntBanner = true;
                            ShowInterstitialBanner();
                        }
                    }
                }
                else
                {
                    // With no listed scenes no interstitial is shown on load, but the cooldown is
                    // enabled so ShowInterstitialBanner can be called from elsewhere.
                    startShowIntBanner = true;
                }
            }
            if (useNormalBanner == true)
            {
                if (scenesToShowNormalBanner.Length > 0)
                {
                    normalBannerSceneFound = false;
                    foreach (int s in scenesToShowNormalBanner)
                    {
                        if (s == Application.loadedLevel)
                        {
                            ShowNormalBanner();
                            normalBannerSceneFound = true;
                        }
                    }
                    // A scene not in the list hides the banner; with an empty list the banner is
                    // left as it is.
                    if (normalBannerSceneFound == false)
                    {
                        HideNormalBanner();
                    }
                }
            }
        }
    }

    void Awake()
    {
        InitAwake();
    }

    /// <summary>
    /// Ads are only created here, so the show, hide and reload methods need Start to have run with
    /// the matching use flag set.
    /// </summary>
    void Start()
    {
        if (Application.isPlaying == true)
        {
            if (useNormalBanner == true)
            {
                RequestBanner();
            }
            if (useInterstitialBanner == true)
            {
                RequestInterstitial();
            }
            if (useRewardBasedVideo == true)
            {
                InitRewardBasedVideo();
            }
        }
    }

    void Update()
    {
        // With timeBetweenIntBanner at 60, an interstitial shown now allows the next one once 60
        // seconds have been counted here; any overshoot past 60 is dropped by the reset.
        if (Application.isPlaying == true && intBannerCanShow == false && startShowIntBanner == true)
        {
            interstitialTimer += RealTime.deltaTime;

			if (interstitialTimer >= timeBetweenIntBanner)
			{
				interstitialTimer = 0.0f;
				intBannerCanShow = true;
			}
        }
        // GetKey is true on every frame the key is held, so ExitGame is called on each of those
        // frames.
        if (Input.GetKey(KeyCode.Escape))
        {
            MyShop.Ins.ExitGame();
        }
    }

    /// <summary>
    /// With dntDestroyOnLoad, the first instance survives scene loads and any later copy destroys
    /// its own object. Without it, each new instance overwrites Instance.
    /// </summary>
    private void InitAwake()
    {
        if (Application.isPlaying == true)
        {
            if (dntDestroyOnLoad == true)
            {
                DontDestroyOnLoad(gameObject);
                if (Instance != null)
                {
                    Destroy(gameObject);
                }
                else
                {
                    Instance = this;
                }
            }
            else
            {
                Instance = this;
            }
        }
    }

    void InitRewardBasedVideo()
    {
        InitUnityAds();
    }

    /// <summary>
    /// Initializes Unity Ads only once, and only where it is supported.
    /// </summary>
    void InitUnityAds()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            // rewardedBasedVideoID is used here as the Unity Ads game ID, and isTesting selects
            // test mode.
            Advertisement.Initialize(rewardedBasedVideoID, isTesting);
        }
    }

    /// <summary>
    /// Needs bannerView, which only RequestBanner creates.
    /// </summary>
    public void ReloadNormalBanner()
    {
        bannerView.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Any previous banner is destroyed before it is replaced. The default device orientation picks
    /// the size: Banner for portrait and Leaderboard for landscape, both at the bottom.
    /// </summary>
    private void RequestBanner()
    {
        string adUnitID = normalBannerID;

        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        bannerView = new BannerView(adUnitID, AdSize.Banner, AdPosition.Bottom);

        if (GetDeviceDefaultOrientation() == PORTRAIT)
        {
            bannerView.Destroy();
            bannerView = new BannerView(adUnitID, AdSize.Banner, AdPosition.Bottom);
        }
        else if (GetDeviceDefaultOrientation() == LANDSCAPE)
        {
            bannerView.Destroy();
            bannerView = new BannerView(adUnitID, AdSize.Leaderboard, AdPosition.Bottom);
        }

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Handlers are attached before initializing and loading, so the first load's callbacks
        // reach them.
        MobileAds.Initialize(adUnitID);

        bannerView.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Also called from HandleInterstitialClosed, so each closed interstitial is destroyed and a
    /// new one is loaded for the next show.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitID = interstitialBannerID;

        // Clean up interstitial ad before creating a new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        interstitial = new InterstitialAd(adUnitID);

        // Called when an ad request has successfully loaded.
        this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
        // Called when an ad is clicked.
        this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
        // Called when the ad is closed.
        this.interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;

        this.interstitial.LoadAd(createAdRequest());
    }

    // Returns an ad request with custom ad targeting.
    private AdRequest createAdRequest()
    {
        // Test requests mark the simulator and the given device ID as test devices.
        if (isTesting == true)
        {
            return new AdRequest.Builder()
              .AddTestDevice(AdRequest.TestDeviceSimulator)
              .AddTestDevice("TEST_DEVICE_ID")
              .Build();
        }
        else
        {
            return new AdRequest.Builder().Build();
        }
    }

    public void ShowInterstitialBanner()
    {
        // One interstitial, then none until Update's timer allows them again.
        if (intBannerCanShow)
        {
            ShowInterstitial();
            // Cleared even when ShowInterstitial found no loaded ad, so the cooldown starts either
            // way.
            intBannerCanShow = false;
        }
    }

    public void ShowVideoBanner()
    {
        ShowUnityRewardedVideo();
    }

    private void ShowInterstitial()
    {
        // If no ad is loaded, only a message is printed and no retry is made.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet.");
        }
    }

    public void ShowNormalBanner()
    {
        bannerView.Show();
    }

    public void HideNormalBanner()
    {
        bannerView.Hide();
    }

    public void ShowUnityRewardedVideo()
    {
        // When the placement is not ready, neither rewarded event is raised.
        if (Advertisement.IsReady(rewardedBasedVideoZoneID))
        {
            print("Video show.");
            
			Advertisement.Show(rewardedBasedVideoZoneID, new ShowOptions {
					resultCallback = HandleShowResult
				});
        }
        else
        {
            print("Video not ready.");
        }
    }

    // Show event when rewared based video.
    void RewardedVideoShown(bool isShown = true)
    {
        // An event with no subscribers is null, hence the checks before raising.
        if (isShown == true)
        {
            if (OnRewardedVideoShown != null)
            {
                OnRewardedVideoShown();
            }
        }
        else
        {
            if (OnRewardedVideoNotShown != null)
            {
                OnRewardedVideoNotShown();
            }
        }
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Loads the next interstitial as soon as this one closes.
        RequestInterstitial();
        MonoBehaviour.print("HandleInterstitialClosed event received");
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    // Result callback of unity rewared video
    void HandleShowResult(ShowResult result)
    {
        // Finished counts as shown; Skipped and Failed both raise the not-shown event.
        switch (result)
        {
            case ShowResult.Finished:
                RewardedVideoShown();
                Debug.Log("Video completed.");
                break;
            case ShowResult.Skipped:
                RewardedVideoShown(false);
                Debug.Log("Video was skipped.");
                break;
            case ShowResult.Failed:
                RewardedVideoShown(false);
                Debug.Log("Video failed to show.");
                break;
        }
    }

    /// <summary>
    /// Java objects fetched once on the first orientation query and reused afterwards.
    /// </summary>
    AndroidJavaObject mWindowManager;
    AndroidJavaObject mConfig;

    /// <summary>
    /// ORIENTATION_* match Android Configuration orientation values and ROTATION_* match Surface
    /// rotation values; PORTRAIT through LANDSCAPE_LEFT are this class's return codes.
    /// </summary>
    public static int ORIENTATION_UNDEFINED = 0;
    public static int ORIENTATION_PORTRAIT = 1;
    public static int ORIENTATION_LANDSCAPE = 2;
    public static int ROTATION_0 = 0;
    public static int ROTATION_180 = 2;
    public static int ROTATION_270 = 3;
    public static int ROTATION_90 = 1;
    public static int PORTRAIT = 0;
    public static int PORTRAIT_UPSIDEDOWN = 1;
    public static int LANDSCAPE = 2;
    public static int LANDSCAPE_LEFT = 3;

    /// <summary>
    /// Finds the device's natural orientation from the current rotation and orientation. Since
    /// &amp;&amp; binds tighter than ||, the condition has two cases. A landscape screen at
    /// rotation 0 or 180 means a natural landscape device, and so does a portrait screen at 90 or
    /// 270. Example: a phone turned to landscape reports rotation 1 and orientation 2, so the
    /// result is PORTRAIT. Only PORTRAIT or LANDSCAPE is returned.
    /// </summary>
    public int GetDeviceDefaultOrientation()
    {
        if (mWindowManager == null || mConfig == null)
        {
            // The using block disposes the activity reference once the window service and
            // configuration have been taken from it.
            using (AndroidJavaObject unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"))
            {
                mWindowManager = unityPlayer.Call<AndroidJavaObject>("getSystemService", "window");
                mConfig = unityPlayer.Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getConfiguration");
            }
        }

        int rotation = mWindowManager.Call<AndroidJavaObject>("getDefaultDisplay").Call<int>("getRotation");
        // Orientation and rotation are read again on every call, so the result follows the current
        // screen.
        int orientation = mConfig.Get<int>("orientation");

        if ((rotation == ROTATION_0 || rotation == ROTATION_180) &&
          (orientation == ORIENTATION_LANDSCAPE) ||
          (rotation == ROTATION_90 || rotation == ROTATION_270) &&
          (orientation == ORIENTATION_PORTRAIT))
        {
            return LANDSCAPE;
        }

        return PORTRAIT;
    }
}
