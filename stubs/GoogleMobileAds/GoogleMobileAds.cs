// Stand-in for the Google Mobile Ads plug-in (an ad service): there is no ad network here, so an
// interstitial that is shown closes at once and raises its closed event. The other types are the
// ones that the interfaces in src/ name, empty.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class AdRequest
	{
		AdRequest()
		{
		}

		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd
	{
		readonly string mAdUnitId;
		bool mIsLoaded;

		public InterstitialAd(string adUnitId)
		{
			mAdUnitId = adUnitId;
		}

		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request)
		{
			mIsLoaded = true;
		}

		/// <summary>Closes at once: no ad is shown here.</summary>
		public void Show()
		{
			if (!mIsLoaded)
			{
				return;
			}
			Debug.Log("ad: interstitial " + mAdUnitId + " shown and closed");
			mIsLoaded = false;
			if (OnAdClosed != null)
			{
				OnAdClosed(this, EventArgs.Empty);
			}
		}
	}
}
