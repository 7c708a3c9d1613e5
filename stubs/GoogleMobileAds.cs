// Stand-in for the ad service (the Google Mobile Ads plug-in, GoogleMobileAds.Api): no ad is
// fetched; each load or show prints one line naming its ad unit id.
using System;

namespace GoogleMobileAds.Api {

	public class AdSize {
		public static AdSize Banner = new AdSize ();
	}

	public enum AdPosition {
		Bottom
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest ();
			}
		}
	}

	public class BannerView {
		string adUnitId;

		public BannerView (string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			Console.WriteLine ("Ads: banner loaded, " + adUnitId);
		}
	}

	public class InterstitialAd {
		string adUnitId;
		bool loaded;

		public InterstitialAd (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request) {
			loaded = true;
			Console.WriteLine ("Ads: interstitial loaded, " + adUnitId);
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			Console.WriteLine ("Ads: interstitial shown, " + adUnitId);
		}
	}
}
