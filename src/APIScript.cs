using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PhoenixDatabaseKey;
using System;

/// <summary>
/// Loads remote settings at startup and turns them into ad, store, rating, update and
/// cross-promotion values for the rest of the game.
/// </summary>
public class APIScript : MonoBehaviour {
		
	/// <summary>
	/// Shape of the settings response: a status flag and a list of keyword/value pairs, all values
	/// kept as strings.
	/// </summary>
	[System.Serializable]
	public struct RootObjectAPIJsonResponse
	{
	   public bool status;
		public string message;
		public KeyValueDisc[] data;

		[System.Serializable]
		public struct KeyValueDisc
		{
			public string keyword;
			public string value;
		}
	 }

		/// <summary>
		/// Cross-promotion config read from KMarket or from MarketingScript.MarketingDefaultString.
		/// </summary>
		[System.Serializable]
	public struct RootMarketObject
	{
		public App[] Apps;
	}

		/// <summary>
		/// All fields are strings; numbers such as InterCnt and ImprSec are used as text and given
		/// string defaults when empty.
		/// </summary>
		[System.Serializable]
		public struct App
		{
			public string BundleId;
			public string Type;
			public string FolderName;
			public string API;
		public string InterCnt;
		public string ImprSec;
		public string SkuName;
		public string ComImpMsg;
		public string SucImpMsg;
		public string InterInterval;
		}

	/// <summary>
	/// Set in Awake, so it points at the last APIScript that woke.
	/// </summary>
	public static APIScript Instance;

	private void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		//call market
		MarketingScript.GetMarketBundleId ();
		// When the package app is present, the fetch waits for storage permission; otherwise
		// location permission is requested and the fetch starts at once.
		if (MarketingScript.checkPackageAppIsPresent ()) {
			if (UniAndroidPermission.IsPermitted (AndroidPermission.WRITE_EXTERNAL_STORAGE)) {
				ApiCall ();
			} else {
				PhoenixAndroidPermission.Instance.RequestPermission (AndroidPermission.WRITE_EXTERNAL_STORAGE);
			}
		} else {
			//check permission
			PhoenixAndroidPermission.Instance.RequestPermission (AndroidPermission.ACCESS_FINE_LOCATION);
			ApiCall ();
		}
	}
	


	/// <summary>
	/// The one-second wait gives the permission result time to settle before ApiCall runs.
	/// </summary>
	IEnumerator SC_PermissionDone()
	{
		yield return new WaitForSeconds (1);
		ApiCall ();

	}
	/// <summary>
	/// Entry point for the permission flow to call once the request has been answered.
	/// </summary>
	public void PermissionDone()
	{
		StartCoroutine (SC_PermissionDone ());
	}

	public void ApiCall()
	{
		// Guards against running the whole setup twice, since Start and PermissionDone can both
		// reach here.
		if (!PlayerManagment.IsAPILoad) {
			
			// The install date doubles as the marker that the first-launch setup has run.
			string AppInstalledDate = DatabaseScript.GetData (DatabaseKey.KAppInstalledDate);
			// An empty install date marks the first launch; both the daily date and the
			// five-minute time are stamped now so later launches today skip the fetch.
			if (AppInstalledDate == string.Empty) {
				// Offline on first launch, values come from the stored default JSON or the
				// built-in newJson.
				if (Application.internetReachability == NetworkReachability.NotReachable) {
					SetDefaultValue ();
				} else {
					ApiCallSaveInDB ();
				}
				// These stamps are written whether or not the fetch succeeded, so a failed first
				// fetch is not retried until the next day or the five-minute window.
				DatabaseScript.SetData (DatabaseKey.KMApiLastTime, DateTime.Now.Ticks.ToString (), true);
				DatabaseScript.SetData (DatabaseKey.KAPICallToday, DateTime.Now.ToString ("dd-MM-yyyy"), true);
				DatabaseScript.SetData (DatabaseKey.KAppInstalledDate, DateTime.Now.ToString ("dd-MM-yyyy"), true);
				DatabaseScript.SetData (DatabaseKey.KAppInstalledTime, DateTime.Now.Ticks.ToString (), true);

				//set market date
				MarketingScript.NewDate ();
			} else {
				//market 
				if (MarketingScript.checkClickPackageAppIsPresent ()) {
					
					//game call 1 time in 1 day
					string apiCallTodayDate = DatabaseScript.GetData (DatabaseKey.KAPICallToday);
					// Dates are compared as "dd-MM-yyyy" strings, so the next fetch happens on the
					// first launch after local midnight, not 24 hours later.
					if (apiCallTodayDate == DateTime.Now.ToString ("dd-MM-yyyy")) {
						MarketUserApiConfig ();
						MarketingScript.GetImpressionCount ();
					} else {
						//if internet not connect
						if (Application.internetReachability == NetworkReachability.NotReachable) {
							// Offline, MarketUserApiConfig may still try a fetch if 300 seconds
							// have passed; a failed fetch falls back to SetDefaultValue.
							MarketUserApiConfig ();
						} else {
							// Still goes through the 300-second throttle, so a new day does not by
							// itself force a fetch here.
							MarketUserApiConfig ();
							DatabaseScript.SetData (DatabaseKey.KAPICallToday, DateTime.Now.ToString ("dd-MM-yyyy"), true);
							//set date
							MarketingScript.NewDate ();
						}
					}
				} else {

					//game call 1 time in 1 day
					string apiCallTodayDate = DatabaseScript.GetData (DatabaseKey.KAPICallToday);
					if (apiCallTodayDate == DateTime.Now.ToString ("dd-MM-yyyy")) {
						// Same day, so the stored values are used without a fetch.
						GetDatabaseValue ();
						MarketingScript.GetImpressionCount ();
					} else {
						//if internet not connect
						if (Application.internetReachability == NetworkReachability.NotReachable) {
							GetDatabaseValue ();
						} else {
							ApiCallSaveInDB ();
							DatabaseScript.SetData (DatabaseKey.KAPICallToday, DateTime.Now.ToString ("dd-MM-yyyy"), true);
							//set date
							MarketingScript.NewDate ();
						}
					}
				}
			}
			string isAdsShow = DatabaseScript.GetData (DatabaseKey.KIsAdsShow);
			// A missing value counts as true; Convert.ToBoolean throws on text other than true or
			// false, ignoring case and surrounding spaces.
			PlayerManagment.IsAdsShow = isAdsShow == string.Empty ? true
				: Convert.ToBoolean (isAdsShow);

			// When KIsAdsShow is false the admin ads flag is forced off, overriding whatever
			// GetDatabaseValue or SetDefaultValue set.
			if (!PlayerManagment.IsAdsShow) {
				PlayerManagment.IsAdminAdsShow = false;
			} else {
				isAdsShow = DatabaseScript.GetData (DatabaseKey.KIsAdminAdsShow);
				PlayerManagment.IsAdminAdsShow = isAdsShow == string.Empty ? true
					: Convert.ToBoolean (isAdsShow);
			}

			//game time
			PlayerManagment.GameStartTime = DateTime.Now.Ticks.ToString ();

			//check version 
			string version = DatabaseScript.GetData (DatabaseKey.KCurrentVersion);
			// First launch with no stored version records the current one without marking an
			// update.
			if (version == string.Empty) {
				DatabaseScript.SetData (DatabaseKey.KCurrentVersion, Application.version, true);
			} else {
				// A different stored version stamps the update time before the stored version is
				// replaced; reversing the order would hide the change.
				if (version != Application.version) {
					DatabaseScript.SetData (DatabaseKey.KAppUpdatedTime, 
						DateTime.Now.Ticks.ToString (), true);
				}
				DatabaseScript.SetData (DatabaseKey.KCurrentVersion, Application.version, true);
			}

			// The screen is kept awake for the rest of the session.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			PhoenixNotification.Instance.SetWeeklyNotification (true);
			VersionUpdater.Instance.CheckUpdateAvailable ();

			HudScript.Instance.HudDeactivated ();

			// Set only after all setup above, so an exception earlier leaves the flag false and a
			// later call can retry.
			PlayerManagment.IsAPILoad = true;
			AlneZo.PhoenixAds.Instance.ShowBanner ();
			// Stamped right before waiting for interstitials so the interval is measured from this
			// moment.
			PlayerManagment.GameInterstitialTime = DateTime.Now.Ticks.ToString ();
			AlneZo.PhoenixAds.Instance.WaitForInterstitialAds ();
		}
	}

	
	/// <summary>
	/// Picks between a server fetch and stored values by elapsed time, not by calendar day, unlike
	/// the daily check in ApiCall.
	/// </summary>
	public void MarketUserApiConfig()
	{
		string MarketLastApiTime = DatabaseScript.GetData (DatabaseKey.KMApiLastTime);
		// No previous fetch time means this is the first fetch for this branch, so it always goes
		// to the server.
		if (MarketLastApiTime == string.Empty) {
			ApiCallSaveInDB ();
			DatabaseScript.SetData (DatabaseKey.KMApiLastTime, DateTime.Now.Ticks.ToString (), true);
		} else {
			// The stored value is DateTime.Now.Ticks written as a string, so it converts back to
			// the same local time.
			DateTime lastFetchTime = new DateTime (Convert.ToInt64 (MarketLastApiTime));
			// Elapsed seconds since the stored tick count; for example 301 seconds after the last
			// fetch, the fetch runs again.
			double totalSec = DateTime.Now.Subtract (lastFetchTime).TotalSeconds;

			// Five-minute throttle: for this branch the server is asked at most once every 300
			// seconds, and between fetches the stored values are used.
			if (totalSec >= 300) {
				ApiCallSaveInDB ();
				DatabaseScript.SetData (DatabaseKey.KMApiLastTime, DateTime.Now.Ticks.ToString (), true);
			} else {
				GetDatabaseValue ();
			}
		}
	}
		/// <summary>
		/// Reads every setting from local storage into PlayerManagment, MarketingScript and
		/// FacebookAdsScript; empty values get hard-coded fallbacks that differ from newJson's,
		/// such as 900 here against 86400 there for the rate time.
		/// </summary>
		void GetDatabaseValue()
		{
		string isAdsAdmin = DatabaseScript.GetData (DatabaseKey.KIsAdminAdsShow);
		PlayerManagment.IsAdminAdsShow = isAdsAdmin == string.Empty ? true
				: Convert.ToBoolean (isAdsAdmin);

			PlayerManagment.AdsiOSBannerId = DatabaseScript.GetData (DatabaseKey.KiOSBnrId);
			PlayerManagment.AdsiOSInterstitialId = DatabaseScript.GetData (DatabaseKey.KiOSInterId);
			PlayerManagment.AdsiOSVideoId = DatabaseScript.GetData (DatabaseKey.KiOSVideoId);

			PlayerManagment.AdsAndroidBannerId = DatabaseScript.GetData (DatabaseKey.KAroidBnrId);
			PlayerManagment.AdsAndroidInterstitialId = DatabaseScript.GetData (DatabaseKey.KAroidInterId);
			PlayerManagment.AdsAndroidVideoId = DatabaseScript.GetData (DatabaseKey.KAroidVideoId);

			PlayerManagment.AppStoreHomepage = DatabaseScript.GetData (DatabaseKey.KiOShp);
			PlayerManagment.PlayStoreHomepage = DatabaseScript.GetData (DatabaseKey.KPlayhp);

			PlayerManagment.FacebookPageLink = DatabaseScript.GetData (DatabaseKey.KFbLink);

			string isStoreLoad = DatabaseScript.GetData (DatabaseKey.KIsStore);
			PlayerManagment.IsOurStoreLoad = isStoreLoad == string.Empty ? true
				: Convert.ToBoolean (isStoreLoad);

			PlayerManagment.APIOurStoreLink = DatabaseScript.GetData (DatabaseKey.KAPIStore);

			// Stored as strings; callers parse them, so the fallbacks have to be numeric text.
			PlayerManagment.RateCompulsoryTimeSec = DatabaseScript.GetData (DatabaseKey.KRateCompSec);
			if(PlayerManagment.RateCompulsoryTimeSec == string.Empty)
			{
				PlayerManagment.RateCompulsoryTimeSec = "900";
			}

			PlayerManagment.RemoveAdsPopupShowInSec = DatabaseScript.GetData (DatabaseKey.KRemovePopSec);
			if(PlayerManagment.RemoveAdsPopupShowInSec == string.Empty)
			{
				PlayerManagment.RemoveAdsPopupShowInSec = "900";
			}
			PlayerManagment.RemoveAdsPopupShowGamePlay = DatabaseScript.GetData (DatabaseKey.KRemovePopCnt);
			if(PlayerManagment.RemoveAdsPopupShowGamePlay == string.Empty)
			{
				PlayerManagment.RemoveAdsPopupShowGamePlay = "5";
			}
			string isPlayingScreen = DatabaseScript.GetData (DatabaseKey.KIsPlayScrBnr);
			// Unlike most flags here, a missing playing-screen banner flag counts as false.
			PlayerManagment.IsPlayingScreenBannerShow = isPlayingScreen == string.Empty ? false
				: Convert.ToBoolean (isPlayingScreen);

			PlayerManagment.MinimumInterstitialShowInSec = DatabaseScript.GetData (
				DatabaseKey.KMinInterSec);
			if(PlayerManagment.MinimumInterstitialShowInSec == string.Empty)
			{
				PlayerManagment.MinimumInterstitialShowInSec = "900";
			}
			PlayerManagment.MinimumInterstitialShowInGamePlay = DatabaseScript.GetData (
				DatabaseKey.KMinInterCnt);
			if(PlayerManagment.MinimumInterstitialShowInGamePlay == string.Empty)
			{
				PlayerManagment.MinimumInterstitialShowInGamePlay = "5";
			}


			// Left empty here on purpose; the market loop may set it, and only after the loop does
			// an empty value become "40".
			PlayerManagment.InterstitialInterval = DatabaseScript.GetData (DatabaseKey.KInterIntervalSec);
			PlayerManagment.AdblockTimeInSec = DatabaseScript.GetData (DatabaseKey.KAdblockSec);
			if(PlayerManagment.AdblockTimeInSec == string.Empty)
			{
				PlayerManagment.AdblockTimeInSec = "7200";
			}
			PlayerManagment.InterstitialSkipAfterLoad = DatabaseScript.GetData (DatabaseKey.KInterSkipAfterLoad);
			if(PlayerManagment.InterstitialSkipAfterLoad == string.Empty)
			{
				PlayerManagment.InterstitialSkipAfterLoad = "0";
			}

			PlayerManagment.shareMsgAndroid = DatabaseScript.GetData (DatabaseKey.KshrMsgAroid);
			PlayerManagment.shareMsgiOS = DatabaseScript.GetData (DatabaseKey.KshrMsgiOS);
			PlayerManagment.LocalNotiLeaveMsg = DatabaseScript.GetData (DatabaseKey.KReminMsg);

			PlayerManagment.BannerAdsSec = DatabaseScript.GetData(DatabaseKey.KBnrAdsSec); 
			if(PlayerManagment.BannerAdsSec == string.Empty)
			{
				PlayerManagment.BannerAdsSec = "0";
			}

			PlayerManagment.PageInterstitialDelay = DatabaseScript.GetData (DatabaseKey.KPageInterDelay);
			if(PlayerManagment.PageInterstitialDelay == string.Empty)
			{
				PlayerManagment.PageInterstitialDelay = "4";
			}
			PlayerManagment.FbAppAndroidId = DatabaseScript.GetData (DatabaseKey.KFbPlayId);
			PlayerManagment.FbAppiOSId = DatabaseScript.GetData (DatabaseKey.KFbiOSId);

			PlayerManagment.HardiOS = DatabaseScript.GetData (DatabaseKey.KHrdiOS);
			PlayerManagment.HardAndroid = DatabaseScript.GetData (DatabaseKey.KHrdAroid);
			PlayerManagment.VersioniOS = DatabaseScript.GetData (DatabaseKey.KViOS);
		if (PlayerManagment.VersioniOS == string.Empty) {
			PlayerManagment.VersioniOS = "1.0";
		}
			PlayerManagment.VersionAndroid = DatabaseScript.GetData (DatabaseKey.KVAroid);
		if (PlayerManagment.VersionAndroid == string.Empty) {
			PlayerManagment.VersionAndroid = "1.0";
		}
			PlayerManagment.HardiOSMsg = DatabaseScript.GetData (DatabaseKey.KHiOSMsg);
			PlayerManagment.HardAnroidMsg = DatabaseScript.GetData (DatabaseKey.KHAroidMsg);

			string isBannerShow = DatabaseScript.GetData (DatabaseKey.KIsBnrShow);
			PlayerManagment.IsBannerShow = isBannerShow == string.Empty ? true
				: Convert.ToBoolean (isBannerShow);

			//market 
			string MarketJson = DatabaseScript.GetData (DatabaseKey.KMarket);
			if (MarketJson == string.Empty) {
				MarketJson = MarketingScript.MarketingDefaultString;
			}

			// JsonUtility leaves Apps null when the JSON has no Apps array, which would throw at
			// Length.
			RootMarketObject market = JsonUtility.FromJson<RootMarketObject> (MarketJson);
			for (int i = 0; i < market.Apps.Length; i++) {

				// Only "Click" and "Download" entries are used; with several of one type, the last
				// one wins.
				if (market.Apps [i].Type == "Click") {
					MarketingScript.MarketInterCount = market.Apps [i].InterCnt;
					if (MarketingScript.MarketInterCount == string.Empty) {
						MarketingScript.MarketInterCount = "5";
					}
					MarketingScript.MarketAPI = market.Apps [i].API;
					MarketingScript.MarketAppBundleID = market.Apps [i].BundleId;
					//impression time sec
					MarketingScript.ImpressionTime = market.Apps [i].ImprSec;
					if (MarketingScript.ImpressionTime == string.Empty) {
						MarketingScript.ImpressionTime = "10";
					}

					MarketingScript.MarketSkuName = market.Apps [i].SkuName;

					//market completion message
					string compMsg = market.Apps [i].ComImpMsg;
					if (compMsg == string.Empty) {
						compMsg = "Task Successfully Complete.";
					}
					PopUpButtonSript.UpdateItem (PopUpButtonSript.BtnCondition.CompleteImp, compMsg);
					//market successfully impression message
					string sucIMsg = market.Apps [i].SucImpMsg;
					if (sucIMsg == string.Empty) {
						sucIMsg = "your impression complete.you can visit appropriate ads and complete your task.";
					}
					PopUpButtonSript.UpdateItem (PopUpButtonSript.BtnCondition.SuccessImp, sucIMsg);

					MarketingScript.MarketPath = market.Apps [i].FolderName;
					if (MarketingScript.MarketPath == string.Empty) {
						MarketingScript.MarketPath = "talrelia";
					}

					// Only for a marketing user on a device with the click package app: the server
					// interval replaces the local one and the minimum seconds drop to zero.
					if (PhoenixAndroidPermission.Instance.CheckOurMarketingUser () && !Application.isEditor &&
						MarketingScript.checkClickPackageAppIsPresent ()) {
						PlayerManagment.InterstitialInterval = market.Apps [i].InterInterval;
						PlayerManagment.MinimumInterstitialShowInSec = "0";
						// Persisted so the next launch reads this interval even without the market
						// data.
						DatabaseScript.SetData (DatabaseKey.KInterIntervalSec, PlayerManagment.InterstitialInterval, true);
					}

				}
				if (market.Apps [i].Type == "Download") {
					MarketingScript.MarketDownloadAppBundleID = market.Apps [i].BundleId;
					MarketingScript.MarketDownloadPath = market.Apps [i].FolderName;
				}

			}

			// Applied after the loop so a market interval, when set, takes priority over this
			// fallback.
			if (PlayerManagment.InterstitialInterval == string.Empty) {
				PlayerManagment.InterstitialInterval = "40";
			}

			//fb
			string IsFbPriority = DatabaseScript.GetData (DatabaseKey.KIsFbPriority);
			// Missing Facebook flags count as true here but as false in SetDefaultValue.
			FacebookAdsScript.IsFbPriority = IsFbPriority == string.Empty ? true
				: Convert.ToBoolean (IsFbPriority);

			string IsFbTesting = DatabaseScript.GetData (DatabaseKey.KIsFbTesting);
			FacebookAdsScript.IsFbTesting = IsFbTesting == string.Empty ? true
				: Convert.ToBoolean (IsFbTesting);

			FacebookAdsScript.FbbannerId = DatabaseScript.GetData (DatabaseKey.KFbbannerId);
			FacebookAdsScript.FbInterstrialId = DatabaseScript.GetData (DatabaseKey.KFbInterstrialId);
		}

		/// <summary>
		/// Blocking HTTP GET to the settings link, then parse, save and load; every failure ends in
		/// SetDefaultValue.
		/// </summary>
		void ApiCallSaveInDB()
		{
			try
			{
				string responseData = HttpScript.Instance.Get (PlayerManagment.OurAPIGetLink);
				RootObjectAPIJsonResponse response = JsonUtility.FromJson<RootObjectAPIJsonResponse>(responseData);

				// Saving happens only when the response reports status true; each keyword/value
				// pair is stored under its own keyword name, so the server decides which stored
				// keys get overwritten.
				if(response.status)
				{
					//1. Save all data
					for(int i=0;i<response.data.Length;i++)
					{
						DatabaseScript.SetDataWithoutKey (response.data [i].keyword, response.data [i].value, true);
					}

				// The whole raw response is kept under KDefaultDB, so SetDefaultValue later reads
				// its fallback values from the last good response instead of the built-in JSON.
				DatabaseScript.SetData (DatabaseKey.KDefaultDB, responseData, true);
				}
				else
				{
					SetDefaultValue ();
				}

				//2. Get all data
				GetDatabaseValue();
			}
			catch
			{
				// Any exception from the request, parsing, saving or reading back, including an empty or
				// malformed response, ends here, so startup always has a full set of values.
				SetDefaultValue();
			}
		}

		/// <summary>
		/// Built-in fallback used only when no response has ever been saved; values are strings,
		/// and flags must read "true" or "false" for Convert.ToBoolean.
		/// </summary>
		internal static string newJson = "\r\n"+
			"{\"status\":\"true\",\"message\":\"Successfully Data Received.\",\r\n" +
										"\"data\":[\r\n" +					
											"              {\"keyword\":\"KIsAdminAdsShow\",\"value\":\"true\"},\r\n"+
											"              {\"keyword\":\"KiOShp\",\"value\":\"itms-apps://itunes.apple.com/artist/id0000000000\"},\r\n"+
											"              {\"keyword\":\"KPlayhp\",\"value\":\"https://play.google.com/store/apps/developer?id=Example+Studio\"},\r\n"+
											"              {\"keyword\":\"KiOSBnrId\",\"value\":\"ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX\"},\r\n"+
											"              {\"keyword\":\"KiOSInterId\",\"value\":\"ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX\"},\r\n"+
											"              {\"keyword\":\"KiOSVideoId\",\"value\":\"ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX\"},\r\n"+
											"              {\"keyword\":\"KAroidBnrId\",\"value\":\"ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX\"},\r\n"+
											"              {\"keyword\":\"KAroidInterId\",\"value\":\"ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX\"},\r\n"+
											"              {\"keyword\":\"KAroidVideoId\",\"value\":\"ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX\"},\r\n"+							
											"              {\"keyword\":\"KFbLink\",\"value\":\"https://www.facebook.com/examplestudio/\"},\r\n"+
											"              {\"keyword\":\"KIsStore\",\"value\":\"false\"},\r\n"+
											"              {\"keyword\":\"KAPIStore\",\"value\":\"\"},\r\n"+
											"              {\"keyword\":\"KRateCompSec\",\"value\":\"86400\"},\r\n"+
											"              {\"keyword\":\"KRemovePopSec\",\"value\":\"900\"},\r\n"+
											"              {\"keyword\":\"KRemovePopCnt\",\"value\":\"5\"},\r\n"+
											"              {\"keyword\":\"KIsPlayScrBnr\",\"value\":\"false\"},\r\n"+
											"              {\"keyword\":\"KMinInterSec\",\"value\":\"120\"},\r\n"+
											"              {\"keyword\":\"KMinInterCnt\",\"value\":\"5\"},\r\n"+
											"              {\"keyword\":\"KInterIntervalSec\",\"value\":\"45\"},\r\n"+
											"              {\"keyword\":\"KAdblockSec\",\"value\":\"7200\"},\r\n"+
											"              {\"keyword\":\"KInterSkipAfterLoad\",\"value\":\"0\"},\r\n"+
											"              {\"keyword\":\"KPageInterDelay\",\"value\":\"5\"},\r\n"+										
											"              {\"keyword\":\"KshrMsgAroid\",\"value\":\"\"},\r\n"+
											"              {\"keyword\":\"KshrMsgiOS\",\"value\":\"\"},\r\n"+
											"              {\"keyword\":\"KReminMsg\",\"value\":\"\"},\r\n"+
											"              {\"keyword\":\"KBnrAdsSec\",\"value\":\"0\"},\r\n"+
											"              {\"keyword\":\"KFbPlayId\",\"value\":\"fb://page/0000000000000000\"},\r\n"+
											"              {\"keyword\":\"KFbiOSId\",\"value\":\"fb://profile/0000000000000000\"},\r\n"+
											"              {\"keyword\":\"KHrdiOS\",\"value\":\"0\"},\r\n"+
											"              {\"keyword\":\"KHrdAroid\",\"value\":\"0\"},\r\n"+
											"              {\"keyword\":\"KViOS\",\"value\":\"1.0\"},\r\n"+
											"              {\"keyword\":\"KVAroid\",\"value\":\"1.0\"},\r\n"+
											"              {\"keyword\":\"KHiOSMsg\",\"value\":\"We've made changes to the game that will improve your experience!\"},\r\n"+
											"              {\"keyword\":\"KHAroidMsg\",\"value\":\"We've made changes to the game that will improve your experience!\"},\r\n"+
											"              {\"keyword\":\"KIsBnrShow\",\"value\":\"true\"},             \r\n"+										
											"              {\"keyword\":\"KInterSkipLoadSec\",\"value\":\"604800\"},\r\n"+
											"              {\"keyword\":\"KIsFbPriority\",\"value\":\"false\"},\r\n"+
											"              {\"keyword\":\"KIsFbTesting\",\"value\":\"false\"},\r\n"+
											"              {\"keyword\":\"KFbbannerId\",\"value\":\"\"},\r\n"+
											"              {\"keyword\":\"KFbInterstrialId\",\"value\":\"\"}\r\n" +
											"\r\n" +
                "                ]\r\n" +
			"}";

		/// <summary>
		/// Fills every empty stored key from the saved default JSON and writes it back, so keys
		/// that are already set are never replaced by defaults.
		/// </summary>
		void SetDefaultValue()
		{
			string defaultData = DatabaseScript.GetData (DatabaseKey.KDefaultDB);
			// On the first fallback the built-in JSON is saved as the default, so later fallbacks
			// read it from storage.
			if (defaultData == string.Empty) {
				defaultData = newJson;
				DatabaseScript.SetData (DatabaseKey.KDefaultDB, defaultData, true);
			}

			RootObjectAPIJsonResponse defaultKeyValue = JsonUtility.FromJson<RootObjectAPIJsonResponse> (defaultData);

			string isAdsAdmin = DatabaseScript.GetData (DatabaseKey.KIsAdminAdsShow);
			if (isAdsAdmin == string.Empty) {
				// GetValue returns empty when the keyword is missing, so an absent default is
				// written as an empty string and the key stays empty.
				isAdsAdmin = GetValue ("KIsAdminAdsShow", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KIsAdminAdsShow, isAdsAdmin, true);
			}
		// After the fill-in, an empty flag here counts as false, unlike in GetDatabaseValue.
		PlayerManagment.IsAdminAdsShow = isAdsAdmin == string.Empty ? false
			: Convert.ToBoolean (isAdsAdmin);

			string adsiOS = DatabaseScript.GetData (DatabaseKey.KiOSBnrId);
			if (adsiOS == string.Empty) {
				adsiOS = GetValue ("KiOSBnrId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KiOSBnrId, adsiOS, true);
			}
			PlayerManagment.AdsiOSBannerId = adsiOS;
			adsiOS = DatabaseScript.GetData (DatabaseKey.KiOSInterId);
			if (adsiOS == string.Empty) {
				adsiOS = GetValue ("KiOSInterId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KiOSInterId, adsiOS, true);
			}
			PlayerManagment.AdsiOSInterstitialId = adsiOS;
			adsiOS = DatabaseScript.GetData (DatabaseKey.KiOSVideoId);
			if (adsiOS == string.Empty) {
				adsiOS = GetValue ("KiOSVideoId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KiOSVideoId, adsiOS, true);
			}
			PlayerManagment.AdsiOSVideoId = adsiOS;

			string adsAndroid = DatabaseScript.GetData (DatabaseKey.KAroidBnrId);
			if (adsAndroid == string.Empty) {
				adsAndroid = GetValue ("KAroidBnrId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KAroidBnrId, adsAndroid, true);
			}
			PlayerManagment.AdsAndroidBannerId = adsAndroid;
			adsAndroid = DatabaseScript.GetData (DatabaseKey.KAroidInterId);
			if (adsAndroid == string.Empty) {
				adsAndroid = GetValue ("KAroidInterId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KAroidInterId, adsAndroid, true);
			}
			PlayerManagment.AdsAndroidInterstitialId = adsAndroid;
			adsAndroid = DatabaseScript.GetData (DatabaseKey.KAroidVideoId);
			if (adsAndroid == string.Empty) {
				adsAndroid = GetValue ("KAroidVideoId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KAroidVideoId, adsAndroid, true);
			}
			PlayerManagment.AdsAndroidVideoId = adsAndroid;

			//Optional
			string appStoreHomepage = DatabaseScript.GetData (DatabaseKey.KiOShp);
			if (appStoreHomepage == string.Empty) {
				appStoreHomepage = GetValue ("KiOShp", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KiOShp, appStoreHomepage, true);
			}
			PlayerManagment.AppStoreHomepage = appStoreHomepage;

			string playStoreHomepage = DatabaseScript.GetData (DatabaseKey.KPlayhp);
			if (playStoreHomepage == string.Empty) {
				playStoreHomepage = GetValue ("KPlayhp", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KPlayhp, playStoreHomepage, true);
			}
			PlayerManagment.PlayStoreHomepage = playStoreHomepage;


			string fbPageLink = DatabaseScript.GetData (DatabaseKey.KFbLink);
			if (fbPageLink == string.Empty) {
				fbPageLink = GetValue ("KFbLink", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KFbLink, fbPageLink, true);
			}
			PlayerManagment.FacebookPageLink = fbPageLink;

			string isStoreLoad = DatabaseScript.GetData (DatabaseKey.KIsStore);
			if (isStoreLoad == string.Empty) {
				isStoreLoad = GetValue ("KIsStore", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KIsStore, isStoreLoad, true);
			}
			PlayerManagment.IsOurStoreLoad = isStoreLoad == string.Empty ? false
				: Convert.ToBoolean (isStoreLoad);

			string ourStoreLink = DatabaseScript.GetData (DatabaseKey.KAPIStore);
			if (ourStoreLink == string.Empty) {
				ourStoreLink = GetValue ("KAPIStore", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KAPIStore, ourStoreLink, true);
			}
			PlayerManagment.APIOurStoreLink = ourStoreLink;

			string rate = DatabaseScript.GetData (DatabaseKey.KRateCompSec);
			if (rate == string.Empty) {
				rate = GetValue ("KRateCompSec", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KRateCompSec, rate, true);
			}
			PlayerManagment.RateCompulsoryTimeSec = rate;

			string removeAdsPopSec = DatabaseScript.GetData (DatabaseKey.KRemovePopSec);
			if (removeAdsPopSec == string.Empty) {
				removeAdsPopSec = GetValue ("KRemovePopSec", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KRemovePopSec, removeAdsPopSec, true);
			}
			PlayerManagment.RemoveAdsPopupShowInSec = removeAdsPopSec;

			string removeadsPop = DatabaseScript.GetData (DatabaseKey.KRemovePopCnt);
			if (removeadsPop == string.Empty) {
				removeadsPop = GetValue ("KRemovePopCnt", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KRemovePopCnt, removeadsPop, true);
			}
			PlayerManagment.RemoveAdsPopupShowGamePlay = removeadsPop;


			string interSkipAfterLoad = DatabaseScript.GetData (DatabaseKey.KInterSkipAfterLoad);
			if (interSkipAfterLoad == string.Empty) {
				interSkipAfterLoad = GetValue ("KInterSkipAfterLoad", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KInterSkipAfterLoad, interSkipAfterLoad, true);
			}
			PlayerManagment.InterstitialSkipAfterLoad = interSkipAfterLoad;

			string pageinterdelay = DatabaseScript.GetData (DatabaseKey.KPageInterDelay);
			if (pageinterdelay == string.Empty) {
				pageinterdelay = GetValue ("KPageInterDelay", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KPageInterDelay, pageinterdelay, true);
			}
			PlayerManagment.PageInterstitialDelay = pageinterdelay;

			string sharAndroid = DatabaseScript.GetData (DatabaseKey.KshrMsgAroid);
			if (sharAndroid == string.Empty) {
				sharAndroid = GetValue ("KshrMsgAroid", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KshrMsgAroid, sharAndroid, true);
			}
			PlayerManagment.shareMsgAndroid = sharAndroid;

			string sharemsgiOS = DatabaseScript.GetData (DatabaseKey.KshrMsgiOS);
			if (sharemsgiOS == string.Empty) {
				sharemsgiOS = GetValue ("KshrMsgiOS", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KshrMsgiOS, sharemsgiOS, true);
			}
			PlayerManagment.shareMsgiOS = sharemsgiOS;

			string localNoti = DatabaseScript.GetData (DatabaseKey.KReminMsg);
			if (localNoti == string.Empty) {
				localNoti = GetValue ("KReminMsg", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KReminMsg, localNoti, true);
			}
			PlayerManagment.LocalNotiLeaveMsg = localNoti;


			string bannerAdsSec = DatabaseScript.GetData (DatabaseKey.KBnrAdsSec);
			if (bannerAdsSec == string.Empty) {
				bannerAdsSec = GetValue ("KBnrAdsSec", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KBnrAdsSec, bannerAdsSec, true);
			}
			PlayerManagment.BannerAdsSec = bannerAdsSec;


			string fbiOSId = DatabaseScript.GetData (DatabaseKey.KFbiOSId);
			if (fbiOSId == string.Empty) {
				fbiOSId = GetValue ("KFbiOSId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KFbiOSId, fbiOSId, true);
			}
			PlayerManagment.FbAppiOSId = fbiOSId;

			string fbAndroidId = DatabaseScript.GetData (DatabaseKey.KFbPlayId);
			if (fbAndroidId == string.Empty) {
				fbAndroidId = GetValue ("KFbPlayId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KFbPlayId, fbAndroidId, true);
			}
			PlayerManagment.FbAppAndroidId = fbAndroidId;

			string hardAndroid = DatabaseScript.GetData (DatabaseKey.KHrdAroid);
			if (hardAndroid == string.Empty) {
				hardAndroid = GetValue ("KHrdAroid", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KHrdAroid, hardAndroid, true);
			}
			PlayerManagment.HardAndroid = hardAndroid;

			string hardiOS = DatabaseScript.GetData (DatabaseKey.KHrdiOS);
			if (hardiOS == string.Empty) {
				hardiOS = GetValue ("KHrdiOS", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KHrdiOS, hardiOS, true);
			}
			PlayerManagment.HardiOS = hardiOS;

			string valversioniOS = DatabaseScript.GetData (DatabaseKey.KViOS);
			if (valversioniOS == string.Empty) {
				valversioniOS = GetValue ("KViOS", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KViOS, valversioniOS, true);
			}
			PlayerManagment.VersioniOS = valversioniOS;

			string valversionAndroid = DatabaseScript.GetData (DatabaseKey.KVAroid);
			if (valversionAndroid == string.Empty) {
				valversionAndroid = GetValue ("KVAroid", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KVAroid, valversionAndroid, true);
			}
			PlayerManagment.VersionAndroid = valversionAndroid;

			string hardiOSMsg = DatabaseScript.GetData (DatabaseKey.KHiOSMsg);
			if (hardiOSMsg == string.Empty) {
				hardiOSMsg = GetValue ("KHiOSMsg", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KHiOSMsg, hardiOSMsg, true);
			}
			PlayerManagment.HardiOSMsg = hardiOSMsg;

			string hardAndroidMsg = DatabaseScript.GetData (DatabaseKey.KHAroidMsg);
			if (hardAndroidMsg == string.Empty) {
				hardAndroidMsg = GetValue ("KHAroidMsg", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KHAroidMsg, hardAndroidMsg, true);
			}
			PlayerManagment.HardAnroidMsg = hardAndroidMsg;

			string isPlayingScreen = DatabaseScript.GetData (DatabaseKey.KIsPlayScrBnr);
			if (isPlayingScreen == string.Empty) {
				isPlayingScreen = GetValue ("KIsPlayScrBnr", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KIsPlayScrBnr, isPlayingScreen, true);
			}
		// This one flag counts as true when empty, the opposite of GetDatabaseValue.
		PlayerManagment.IsPlayingScreenBannerShow = isPlayingScreen == string.Empty ? true
			: Convert.ToBoolean (isPlayingScreen);   

			string minInterSec = DatabaseScript.GetData (DatabaseKey.KMinInterSec);
			if (minInterSec == string.Empty) {
				minInterSec = GetValue ("KMinInterSec", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KMinInterSec, minInterSec, true);
			}
			PlayerManagment.MinimumInterstitialShowInSec = minInterSec;
			minInterSec = DatabaseScript.GetData (DatabaseKey.KMinInterCnt);
			if (minInterSec == string.Empty) {
				minInterSec = GetValue ("KMinInterCnt", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KMinInterCnt, minInterSec, true);
			}
			PlayerManagment.MinimumInterstitialShowInGamePlay = minInterSec;


			string interValsec = DatabaseScript.GetData (DatabaseKey.KInterIntervalSec);
			if (interValsec == string.Empty) {
				interValsec = GetValue ("KInterIntervalSec", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KInterIntervalSec, interValsec, true);
			}
			PlayerManagment.InterstitialInterval = interValsec;

			string adblockSec = DatabaseScript.GetData (DatabaseKey.KAdblockSec);
			if (adblockSec == string.Empty) {
				adblockSec = GetValue ("KAdblockSec", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KAdblockSec, adblockSec, true);
			}
			PlayerManagment.AdblockTimeInSec = adblockSec;

			string isBannerShow = DatabaseScript.GetData (DatabaseKey.KIsBnrShow);
			if (isBannerShow == string.Empty) {
				isBannerShow = GetValue ("KIsBnrShow", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KIsBnrShow, isBannerShow, true);
			}
		PlayerManagment.IsBannerShow = isBannerShow == string.Empty ? false
				: Convert.ToBoolean (isBannerShow);

		//market 
		string MarketJson = DatabaseScript.GetData (DatabaseKey.KMarket);
		if (MarketJson == string.Empty) {
			MarketJson = MarketingScript.MarketingDefaultString;
		}

		RootMarketObject market = JsonUtility.FromJson<RootMarketObject> (MarketJson);
		// The same market handling as in GetDatabaseValue, so either path leaves MarketingScript
		// in the same state.
		for (int i = 0; i < market.Apps.Length; i++) {

			if (market.Apps [i].Type == "Click") {
				MarketingScript.MarketInterCount = market.Apps [i].InterCnt;
				if (MarketingScript.MarketInterCount == string.Empty) {
					MarketingScript.MarketInterCount = "5";
				}
				MarketingScript.MarketAPI = market.Apps [i].API;
				MarketingScript.MarketAppBundleID = market.Apps [i].BundleId;
				//impression time sec
				MarketingScript.ImpressionTime = market.Apps [i].ImprSec;
				if (MarketingScript.ImpressionTime == string.Empty) {
					MarketingScript.ImpressionTime = "10";
				}

				MarketingScript.MarketSkuName = market.Apps [i].SkuName;

				//market completion message
				string compMsg = market.Apps [i].ComImpMsg;
				if (compMsg == string.Empty) {
					compMsg = "Task Successfully Complete.";
				}
				PopUpButtonSript.UpdateItem (PopUpButtonSript.BtnCondition.CompleteImp, compMsg);
				//market successfully impression message
				string sucIMsg = market.Apps [i].SucImpMsg;
				if (sucIMsg == string.Empty) {
					sucIMsg = "your impression complete.you can visit appropriate ads and complete your task.";
				}
				PopUpButtonSript.UpdateItem (PopUpButtonSript.BtnCondition.SuccessImp, sucIMsg);

				MarketingScript.MarketPath = market.Apps [i].FolderName;
				if (MarketingScript.MarketPath == string.Empty) {
					MarketingScript.MarketPath = "talrelia";
				}

				if (PhoenixAndroidPermission.Instance.CheckOurMarketingUser () && !Application.isEditor &&
					MarketingScript.checkClickPackageAppIsPresent ()) {
					PlayerManagment.InterstitialInterval = market.Apps [i].InterInterval;
					PlayerManagment.MinimumInterstitialShowInSec = "0";
					DatabaseScript.SetData (DatabaseKey.KInterIntervalSec, PlayerManagment.InterstitialInterval, true);
				}

			}
			if (market.Apps [i].Type == "Download") {
				MarketingScript.MarketDownloadAppBundleID = market.Apps [i].BundleId;
				MarketingScript.MarketDownloadPath = market.Apps [i].FolderName;
			}

		}
		// As in GetDatabaseValue, a market entry with no interval leaves it empty until here.
		if (PlayerManagment.InterstitialInterval == string.Empty) {
			PlayerManagment.InterstitialInterval = "40";
		}

		//fb
			string IsFbPriority = DatabaseScript.GetData (DatabaseKey.KIsFbPriority);
			if (IsFbPriority == string.Empty) {
				IsFbPriority = GetValue ("KIsFbPriority", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KIsFbPriority, IsFbPriority, true);
			}
		FacebookAdsScript.IsFbPriority = IsFbPriority == string.Empty ? false
			: Convert.ToBoolean (IsFbPriority);

			string IsFbTesting = DatabaseScript.GetData (DatabaseKey.KIsFbTesting);
			if (IsFbTesting == string.Empty) {
				IsFbTesting = GetValue ("KIsFbTesting", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KIsFbTesting, IsFbTesting, true);
			}
		FacebookAdsScript.IsFbTesting = IsFbTesting == string.Empty ? false
			: Convert.ToBoolean (IsFbTesting);
			
			string FbbannerId = DatabaseScript.GetData (DatabaseKey.KFbbannerId);
			if (FbbannerId == string.Empty) {
				FbbannerId = GetValue ("KFbbannerId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KFbbannerId, FbbannerId, true);
			}
			FacebookAdsScript.FbbannerId = FbbannerId;
			string FbInterstrialId = DatabaseScript.GetData (DatabaseKey.KFbInterstrialId);
			if (FbInterstrialId == string.Empty) {
				FbInterstrialId = GetValue ("KFbInterstrialId", defaultKeyValue.data);
				DatabaseScript.SetData (DatabaseKey.KFbInterstrialId, FbInterstrialId, true);
			}
			FacebookAdsScript.FbInterstrialId = FbInterstrialId;
		}
		/// <summary>
		/// Returns the value of the first entry whose keyword matches exactly and case-sensitively,
		/// or empty when there is none; data must not be null.
		/// </summary>
		string GetValue(string key, RootObjectAPIJsonResponse.KeyValueDisc[] data)
		{
			string val = string.Empty;
			// Duplicate keywords are allowed; only the first one counts.
			List<RootObjectAPIJsonResponse.KeyValueDisc> listval = data.Where(a => a.keyword == key).ToList ();
			if (listval.Count () > 0) {
				val = listval.First ().value.ToString ();

			}
			return val;
		}

}
