using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// 전면 광고: shows a full-screen ad and calls back once it closes.
/// </summary>
public class AdmobAdsHelper : MonoBehaviour
{
	[SerializeField]
	private string InterstitialAdUnitId = "ADMOB_INTERSTITIAL_ID_PLACEHOLDER";

	public void ShowFullScreen(Action onClosed)
	{
		InterstitialAd ad = new InterstitialAd(InterstitialAdUnitId);
		ad.OnAdClosed += (object sender, EventArgs args) =>
		{
			Action action = onClosed;
			onClosed = null;
			if (action != null)
			{
				action();
			}
		};
		ad.LoadAd(new AdRequest.Builder().Build());
		ad.Show();
	}
}
