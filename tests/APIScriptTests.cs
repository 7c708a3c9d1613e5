using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using PhoenixDatabaseKey;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts APIScript as the scene does, with a settings server on a loopback port.
/// </summary>
public class APIScriptTests : IDisposable {

	/// <summary>
	/// Read once from the working directory and served verbatim, so it can be compared with the
	/// stored KDefaultDB copy.
	/// </summary>
	static string Settings = File.ReadAllText ("settings.json");
	/// <summary>
	/// Same day format the load stores in KAppInstalledDate and KAPICallToday.
	/// </summary>
	static string Today = DateTime.Now.ToString ("dd-MM-yyyy");

	HttpListener server;
	int requests;
	StringWriter output = new StringWriter ();
	HudScript hud;
	VersionUpdater updater;

	public APIScriptTests ()
	{
		// Every test starts as a first install; the statics and prefs are shared, so tests run one
		// at a time.
		PlayerPrefs.DeleteAll ();
		PlayerManagment.IsAPILoad = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.version = "1.0";
		AndroidJavaObject.installedPackages.Clear ();
		Console.SetOut (output);
		// Binding port 0 yields a free loopback port, which is released so HttpListener can take
		// it.
		TcpListener free = new TcpListener (IPAddress.Loopback, 0);
		free.Start ();
		// HttpListener prefixes must end in "/".
		PlayerManagment.OurAPIGetLink = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop ();
	}

	public void Dispose ()
	{
		if (server != null) {
			server.Close ();
		}
	}

	void Serve (string answer)
	{
		server = new HttpListener ();
		server.Prefixes.Add (PlayerManagment.OurAPIGetLink);
		server.Start ();
		// Answers every request with the same body and counts it; Close in Dispose ends the loop
		// by making GetContext throw.
		Task.Run (() => {
			while (true) {
				HttpListenerContext context = server.GetContext ();
				requests++;
				byte[] body = Encoding.UTF8.GetBytes (answer);
				context.Response.OutputStream.Write (body, 0, body.Length);
				context.Response.Close ();
			}
		});
	}

	/// <summary>
	/// Creates the scene's scripts, wakes them and starts APIScript; a later call is a relaunch.
	/// </summary>
	APIScript Launch ()
	{
		// Cleared so a relaunch runs the load again instead of finding it done.
		PlayerManagment.IsAPILoad = false;
		hud = new HudScript ();
		updater = new VersionUpdater ();
		APIScript api = new APIScript ();
		MonoBehaviour[] scene = {
			new HttpScript (), new PhoenixAndroidPermission (), new PhoenixNotification (),
			updater, hud, new AlneZo.PhoenixAds (), api
		};
		foreach (MonoBehaviour script in scene) {
			script.SendMessage ("Awake");
		}
		api.SendMessage ("Start");
		return api;
	}

	[Fact]
	public void FirstLaunchOnlineLoadsTheServerSettings ()
	{
		Serve (Settings);
		Launch ();

		Assert.Equal (1, requests);
		Assert.True (PlayerManagment.IsAPILoad);
		Assert.False (hud.gameObject.activeSelf);
		Assert.Equal ("ca-app-pub-2222222222222222/2000000001", PlayerManagment.AdsAndroidBannerId);
		Assert.Equal ("com.example.clickapp", MarketingScript.MarketAppBundleID);
		Assert.Equal ("111111111111111_222222222222222", FacebookAdsScript.FbbannerId);
		Assert.Equal ("600", DatabaseScript.GetData (DatabaseKey.KRateCompSec));
		Assert.Equal (Settings, DatabaseScript.GetData (DatabaseKey.KDefaultDB));
		Assert.Equal (Today, DatabaseScript.GetData (DatabaseKey.KAppInstalledDate));
		Assert.Equal (Today, DatabaseScript.GetData (DatabaseKey.KAPICallToday));
		Assert.Contains ("banner loaded, ca-app-pub-2222222222222222/2000000001", output.ToString ());
		Assert.Contains ("interstitial shown, ca-app-pub-2222222222222222/2000000002", output.ToString ());
		Assert.Contains ("repeats every 7.00:00:00: Your game misses you.", output.ToString ());
	}

	[Fact]
	public void FirstLaunchOfflineAppliesTheBuiltInDefaults ()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		// Stored ads off keeps ad loading out of the run.
		DatabaseScript.SetData (DatabaseKey.KIsAdsShow, "false", true);
		Launch ();

		Assert.True (PlayerManagment.IsAPILoad);
		Assert.Equal ("86400", PlayerManagment.RateCompulsoryTimeSec);
		Assert.Equal ("45", DatabaseScript.GetData (DatabaseKey.KInterIntervalSec));
		Assert.Equal ("fb://page/0000000000000000", PlayerManagment.FbAppAndroidId);
		Assert.Equal ("fb://profile/0000000000000000", PlayerManagment.FbAppiOSId);
		Assert.Equal ("fb://page/0000000000000000", DatabaseScript.GetData (DatabaseKey.KFbPlayId));
		Assert.Equal ("fb://profile/0000000000000000", DatabaseScript.GetData (DatabaseKey.KFbiOSId));
	}

	/// <summary>
	/// The defaults come from the last good answer; a value already stored is kept.
	/// </summary>
	[Theory]
	[InlineData (null)]
	[InlineData ("{\"status\":false,\"message\":\"Maintenance\",\"data\":[]}")]
	[InlineData ("<html>Bad gateway</html>")]
	public void FailedFetchAppliesTheSavedDefaults (string answer)
	{
		// With null, nothing listens on the port, so the fetch fails to connect.
		if (answer != null) {
			Serve (answer);
		}
		DatabaseScript.SetData (DatabaseKey.KIsAdsShow, "false", true);
		DatabaseScript.SetData (DatabaseKey.KDefaultDB, Settings, true);
		// A value already stored takes precedence over the one in the saved answer.
		DatabaseScript.SetData (DatabaseKey.KRateCompSec, "123", true);
		Launch ();

		Assert.True (PlayerManagment.IsAPILoad);
		Assert.Equal ("123", PlayerManagment.RateCompulsoryTimeSec);
		Assert.Equal ("ca-app-pub-2222222222222222/2000000001", PlayerManagment.AdsAndroidBannerId);
		Assert.Equal ("fb://page/1111111111111111", PlayerManagment.FbAppAndroidId);
		Assert.Equal ("fb://profile/1111111111111111", PlayerManagment.FbAppiOSId);
		Assert.Equal ("Play with me on iOS!", PlayerManagment.shareMsgiOS);
		Assert.Equal ("Your game misses you.", PlayerManagment.LocalNotiLeaveMsg);
		Assert.Equal (Settings, DatabaseScript.GetData (DatabaseKey.KDefaultDB));
	}

	[Fact]
	public void SettingsAreFetchedOnceADay ()
	{
		Serve (Settings);
		DatabaseScript.SetData (DatabaseKey.KIsAdsShow, "false", true);
		Launch ();
		// Cleared to show that the second launch refills it from stored settings without a
		// request.
		PlayerManagment.AdsAndroidBannerId = string.Empty;
		Launch ();

		Assert.Equal (1, requests);
		Assert.Equal ("ca-app-pub-2222222222222222/2000000001", PlayerManagment.AdsAndroidBannerId);

		// A past date makes the next launch fetch again.
		DatabaseScript.SetData (DatabaseKey.KAPICallToday, "01-01-2000", true);
		Launch ();

		Assert.Equal (2, requests);
		Assert.Equal (Today, DatabaseScript.GetData (DatabaseKey.KAPICallToday));
	}

	[Fact]
	public void MarketingUserIsThrottledToFiveMinutes ()
	{
		Serve (Settings);
		DatabaseScript.SetData (DatabaseKey.KIsAdsShow, "false", true);
		Launch ();
		// Marks the user as a marketing user, who gets the short interstitial interval.
		AndroidJavaObject.installedPackages.Add ("com.example.clickapp");
		Launch ();

		Assert.Equal (1, requests);
		Assert.Equal ("3", PlayerManagment.InterstitialInterval);
		Assert.Equal ("0", PlayerManagment.MinimumInterstitialShowInSec);
		Assert.Equal ("3", DatabaseScript.GetData (DatabaseKey.KInterIntervalSec));

		// 301 seconds back is just past the 300-second throttle, so a fetch is due.
		DatabaseScript.SetData (DatabaseKey.KMApiLastTime, DateTime.Now.AddSeconds (-301).Ticks.ToString (), true);
		Launch ();

		Assert.Equal (2, requests);
	}

	[Fact]
	public void PermissionAnsweredRunsTheLoadOnce ()
	{
		Serve (Settings);
		DatabaseScript.SetData (DatabaseKey.KIsAdsShow, "false", true);
		APIScript api = Launch ();
		PlayerManagment.IsAPILoad = false;
		DateTime asked = DateTime.Now;
		// Takes at least one second before loading.
		api.PermissionDone ();

		Assert.True (DateTime.Now - asked >= TimeSpan.FromSeconds (1));
		Assert.True (PlayerManagment.IsAPILoad);

		// With prefs wiped, a further ApiCall still makes no request and writes no install date.
		PlayerPrefs.DeleteAll ();
		api.ApiCall ();

		Assert.Equal (1, requests);
		Assert.Equal (string.Empty, DatabaseScript.GetData (DatabaseKey.KAppInstalledDate));
	}

	[Fact]
	public void CrossPromotionAppsReachTheMarketAndThePopup ()
	{
		// Blanks several escaped values and both popup messages, so the asserts show what each
		// field falls back to.
		Serve (Settings.Replace ("\\\"3\\\"", "\\\"\\\"").Replace ("\\\"15\\\"", "\\\"\\\"")
			.Replace ("\\\"clickapp\\\"", "\\\"\\\"").Replace ("Task complete.", "").Replace ("Impression counted.", ""));
		DatabaseScript.SetData (DatabaseKey.KIsAdsShow, "false", true);
		Launch ();

		Assert.Equal ("com.example.clickapp", MarketingScript.MarketAppBundleID);
		Assert.Equal ("remove_ads", MarketingScript.MarketSkuName);
		Assert.Equal ("com.example.downloadapp", MarketingScript.MarketDownloadAppBundleID);
		Assert.Equal ("downloadapp", MarketingScript.MarketDownloadPath);
		Assert.Equal ("5", MarketingScript.MarketInterCount);
		Assert.Equal ("10", MarketingScript.ImpressionTime);
		Assert.Equal ("talrelia", MarketingScript.MarketPath);
		Assert.Equal ("Task Successfully Complete.", PopUpButtonSript.Messages [PopUpButtonSript.BtnCondition.CompleteImp]);
		Assert.Equal ("your impression complete.you can visit appropriate ads and complete your task.",
			PopUpButtonSript.Messages [PopUpButtonSript.BtnCondition.SuccessImp]);
	}

	[Fact]
	public void VersionChangeAndStoreUpdateAreMarked ()
	{
		Serve (Settings);
		DatabaseScript.SetData (DatabaseKey.KIsAdsShow, "false", true);
		Launch ();

		Assert.Equal ("1.0", DatabaseScript.GetData (DatabaseKey.KCurrentVersion));
		Assert.Equal (string.Empty, DatabaseScript.GetData (DatabaseKey.KAppUpdatedTime));
		Assert.True (updater.IsUpdateAvailable);
		Assert.False (updater.IsHardUpdate);

		Application.version = "1.1";
		// A stored "1" marks the Android update as hard.
		DatabaseScript.SetData (DatabaseKey.KHrdAroid, "1", true);
		Launch ();

		Assert.Equal ("1.1", DatabaseScript.GetData (DatabaseKey.KCurrentVersion));
		Assert.NotEqual (string.Empty, DatabaseScript.GetData (DatabaseKey.KAppUpdatedTime));
		Assert.True (updater.IsHardUpdate);

		Application.version = "1.10";
		Launch ();

		Assert.False (updater.IsUpdateAvailable);
	}

	[Fact]
	public void StoredAdsOffLoadsNoAds ()
	{
		Serve (Settings);
		DatabaseScript.SetData (DatabaseKey.KIsAdsShow, "false", true);
		Launch ();

		Assert.True (PlayerManagment.IsAPILoad);
		Assert.False (PlayerManagment.IsAdminAdsShow);
		Assert.DoesNotContain ("Ads:", output.ToString ());
	}
}
