// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), an ad service: a plain stand-in. LoadAd raises
// OnAdLoaded; an interstitial's Show raises OnAdOpening then OnAdClosed; Show, Hide and Destroy keep their state.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50), Leaderboard = new AdSize(728, 90);
		public readonly int width, height;
		AdSize(int width, int height) { this.width = width; this.height = height; }
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		public readonly List<string> testDevices;
		AdRequest(List<string> testDevices) { this.testDevices = testDevices; }

		public class Builder
		{
			readonly List<string> devices = new List<string>();
			public Builder AddTestDevice(string deviceId)
			{
				devices.Add(deviceId);
				return this;
			}
			public AdRequest Build() => new AdRequest(devices);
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
		public readonly string adUnitId;
		public readonly AdSize size;
		public bool isShown, isDestroyed;

		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.size = size;
		}

		public void LoadAd(AdRequest request) => OnAdLoaded?.Invoke(this, EventArgs.Empty);
		public void Show() => isShown = true;
		public void Hide() => isShown = false;
		public void Destroy() => isDestroyed = true;
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		bool loaded, destroyed;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request)
		{
			loaded = !destroyed;
			if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() => loaded = !(destroyed = true);
	}
}
