// Stand-in for the Google Mobile Ads plug-in (AdMob banners and interstitials). It is not that
// product's code: there is no network, a load succeeds at once with a blank ad, and every step is
// printed.
#nullable disable
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom
	}

	public sealed class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

		private readonly string name;

		private AdSize(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}

	public sealed class AdRequest
	{
		private AdRequest()
		{
		}

		public sealed class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize size, AdPosition position)
		{
			UnityEngine.Engine.Print("ad: banner " + adUnitId + " created (" + size + ", " + position + ")");
		}

		public void LoadAd(AdRequest request)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			UnityEngine.Engine.Print("ad: banner loaded");
		}

		public void Show()
		{
			UnityEngine.Engine.Print("ad: banner shown");
		}

		public void Hide()
		{
			UnityEngine.Engine.Print("ad: banner hidden");
		}
	}

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
			UnityEngine.Engine.Print("ad: interstitial " + adUnitId + " created");
		}

		public void LoadAd(AdRequest request)
		{
			if (request == null)
				throw new ArgumentNullException(nameof(request));
			UnityEngine.Engine.Print("ad: interstitial requested");
			loaded = true;
			UnityEngine.Engine.Print("ad: interstitial loaded");
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>Shows the loaded ad once; a new LoadAd is needed before the next one.</summary>
		public void Show()
		{
			if (!loaded)
			{
				UnityEngine.Debug.Log("ad: interstitial " + adUnitId + " not loaded, nothing shown");
				return;
			}
			loaded = false;
			UnityEngine.Engine.Print("ad: interstitial shown");
		}
	}
}
