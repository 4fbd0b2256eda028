// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service: a plain stand-in. LoadAd raises
// OnAdLoaded; an interstitial's Show raises OnAdOpening then OnAdClosed; a banner keeps whether it is shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(), Leaderboard = new AdSize();
		AdSize() { }
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		AdRequest() { }

		/// <summary>No ad is fetched here, so a request carries nothing.</summary>
		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public static class MobileAds
	{
		public static void Initialize(string appId) => Debug.Log("MobileAds initialized for " + appId);
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public readonly AdSize size;
		public bool isShown;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.size = size;
		}

		public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
		public void Show() => isShown = true;
		public void Hide() => isShown = false;
		public void Destroy() => isShown = false;
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() => loaded = false;
	}
}
