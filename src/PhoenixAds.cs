using UnityEngine;
using System;
using System.Collections;
using GoogleMobileAds.Api;

namespace AlneZo {

	/// <summary>
	/// Banner and interstitial ads on Android, with the ids APIScript loaded.
	/// </summary>
	public class PhoenixAds : MonoBehaviour {

		public static PhoenixAds Instance;

		BannerView bannerView;
		InterstitialAd interstitial;

		private void Awake()
		{
			Instance = this;
		}

		public void ShowBanner()
		{
			if (PlayerManagment.IsAdminAdsShow && PlayerManagment.IsBannerShow) {
				bannerView = new BannerView (PlayerManagment.AdsAndroidBannerId, AdSize.Banner, AdPosition.Bottom);
				bannerView.LoadAd (new AdRequest.Builder ().Build ());
			}
		}

		public void WaitForInterstitialAds()
		{
			if (PlayerManagment.IsAdminAdsShow) {
				interstitial = new InterstitialAd (PlayerManagment.AdsAndroidInterstitialId);
				interstitial.LoadAd (new AdRequest.Builder ().Build ());
				StartCoroutine (SC_ShowInterstitial ());
			}
		}

		/// <summary>
		/// Waits InterstitialInterval seconds from GameInterstitialTime, then shows the loaded ad.
		/// </summary>
		IEnumerator SC_ShowInterstitial()
		{
			yield return new WaitForSeconds (Convert.ToSingle (PlayerManagment.InterstitialInterval));
			if (interstitial.IsLoaded ()) {
				interstitial.Show ();
			}
		}
	}
}
