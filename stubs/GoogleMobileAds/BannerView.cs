// Stand-in for the Google Mobile Ads plug-in (not its code): the banner API that the scripts call.
// No ad is fetched; the platform client that the banner hands its calls to only logs them.
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);
		public int Width { get; private set; }
		public int Height { get; private set; }
		public AdSize(int width, int height) { Width = width; Height = height; }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly IGoogleMobileAdsBannerClient client = new LoggingBannerClient();

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request) { client.LoadAd(request); }
		public void Destroy() { client.DestroyBannerView(); }
	}
}

namespace GoogleMobileAds.Common
{
	/// <summary>The platform side of a banner here: there is none, so it logs what it is asked.</summary>
	internal class LoggingBannerClient : IGoogleMobileAdsBannerClient
	{
		public void CreateBannerView(string adUnitId, GoogleMobileAds.Api.AdSize adSize, GoogleMobileAds.Api.AdPosition position)
		{
			Debug.Log("Banner created: " + adUnitId + " " + adSize.Width + "x" + adSize.Height + " " + position);
		}
		public void LoadAd(GoogleMobileAds.Api.AdRequest request) { Debug.Log("Banner load requested"); }
		public void ShowBannerView() { Debug.Log("Banner shown"); }
		public void HideBannerView() { Debug.Log("Banner hidden"); }
		public void DestroyBannerView() { Debug.Log("Banner destroyed"); }
	}
}
