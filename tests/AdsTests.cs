using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests : World
{
	/// <summary>
	/// The object starts inactive, so AddComponent does not wake AdMob yet. Fields changed by set
	/// are therefore in place before SetActive runs Awake and the following frame runs Start.
	/// </summary>
	static AdMob Ads(Action<AdMob> set = null)
	{
		var go = Scenes.Obj("AdMob", null, false);
		var ads = go.AddComponent<AdMob>();
		ads.useRewardBasedVideo = ads.dntDestroyOnLoad = true;
		ads.rewardedBasedVideoID = "game";
		set?.Invoke(ads);
		go.SetActive(true);
		Engine.Frame();
		return ads;
	}

	/// <summary>
	/// The log counts one such line per interstitial shown.
	/// </summary>
	int Interstitials => log.Count(l => l == "HandleInterstitialOpened event received");

	static void Load(string scene)
	{
		SceneManager.LoadScene(scene);
		Engine.Frame();
	}

	[Fact]
	public void AdMobRequestsItsAdsStaysAcrossScenesAndShowsTheirBanners()
	{
		Scenes.Shop();
		var ads = Ads(a => { a.scenesToShowNormalBanner = new[] { 2 }; a.scenesToShowIntBanner = new[] { 3 }; a.isTesting = true; });
		var banner = Field<BannerView>(ads, "bannerView");
		Assert.Same(AdSize.Banner, banner.size);
		Assert.Equal(("game", true), (Advertisement.gameId, Advertisement.testMode));
		// A second AdMob must end up destroyed: a destroyed Object converts to false. The first
		// one stays Instance.
		Assert.False(Ads());
		Assert.Same(ads, AdMob.Instance);

		// Per the assertions, level1 matches index 2 in scenesToShowNormalBanner and level2
		// matches index 3 in scenesToShowIntBanner.
		Load("level1");
		Assert.True(ads && banner.isShown);
		Assert.Equal(0, Interstitials);
		Load("level2");
		Assert.False(banner.isShown);
		Assert.Equal(1, Interstitials);

		// Two arguments leave rewardedBasedVideoID unchanged, and a third replaces it.
		ads.SetAdMobKeys("n", "i");
		Assert.Equal(("n", "i", "game"), (ads.normalBannerID, ads.interstitialBannerID, ads.rewardedBasedVideoID));
		ads.SetAdMobKeys("n", "i", "r");
		Assert.Equal("r", ads.rewardedBasedVideoID);
		// Holding Escape lets the next Update ask the activity to exit.
		Input.held.Add(KeyCode.Escape);
		Engine.Frame();
		Assert.Equal("exitFromUnity", Activity.calls.Last());
	}

	[Fact]
	public void AfterAnInterstitialNoneShowsUntilTimeBetweenIntBannerPasses()
	{
		var ads = Ads(a => { a.scenesToShowIntBanner = new[] { 2, 3 }; a.timeBetweenIntBanner = 10f; });
		Load("level1");
		Load("level2");
		Assert.Equal(1, Interstitials);
		// Ten one-second frames raise Time.time by 10, which reaches timeBetweenIntBanner, so the
		// next qualifying load may show another interstitial.
		Engine.Frame(1f, 10);
		Load("level1");
		Assert.Equal(2, Interstitials);
	}

	[Fact]
	public void LandscapeDeviceGetsTheLeaderboardBanner()
	{
		Activity.device.orientation = AdMob.ORIENTATION_LANDSCAPE;
		Assert.Same(AdSize.Leaderboard, Field<BannerView>(Ads(), "bannerView").size);
	}

	[Fact]
	public void RewardedVideoResultsCloseTheDialogsWithSuccessOrDeny()
	{
		var rvc = Scenes.Controller(null);
		// This AdMob never went through Ads, so its video request leaves the reward dialog open.
		var notReady = Scenes.Obj("Early").AddComponent<AdMob>();
		rvc.ShowRewardDialog(TypeOfReward.Video);
		notReady.ShowUnityRewardedVideo();
		Assert.True(rvc.rewardDialogUI.activeSelf);
		UnityEngine.Object.Destroy(notReady.gameObject);

		var ads = Ads();
		// A skipped result closes the dialog with the deny sound. A finished result closes it with
		// the success sound.
		Advertisement.result = ShowResult.Skipped;
		ads.ShowVideoBanner();
		Assert.False(rvc.rewardDialogUI.activeSelf);
		Assert.Equal("deny", rvc.GetComponent<AudioSource>().playedOneShots.Last().name);
		rvc.ShowRewardDialog(TypeOfReward.Video);
		Advertisement.result = ShowResult.Finished;
		ads.ShowUnityRewardedVideo();
		Assert.False(rvc.rewardDialogUI.activeSelf);
		Assert.Equal("success", rvc.GetComponent<AudioSource>().playedOneShots.Last().name);
	}

	[Fact]
	public void GlobalLockItemRereadsItsFlagWhenAVideoIsShown()
	{
		var item = Scenes.Lock(Scenes.Obj("Skin", null, false), TypeOfLock.Simple);
		var rvc = Scenes.Controller(null, new[] { item });
		item.gameObject.SetActive(true);
		var ads = Ads();
		Assert.False(item.available);
		// jspf saves a flag that the item reads again only when a video is shown.
		rvc.jspf("");
		ads.ShowVideoBanner();
		Assert.True(item.available);
		Assert.False(rvc.simpleLockUI.activeSelf);
	}
}
