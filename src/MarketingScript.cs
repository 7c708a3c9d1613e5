using UnityEngine;
using PhoenixDatabaseKey;

/// <summary>
/// Cross-promotion state: the market apps from KMarket and the day's impression count.
/// </summary>
public class MarketingScript {

	/// <summary>
	/// Market JSON with no apps, used while nothing is stored under KMarket.
	/// </summary>
	public static string MarketingDefaultString = "{\"Apps\":[]}";

	public static string MarketInterCount;
	public static string MarketAPI;
	public static string MarketAppBundleID;
	public static string ImpressionTime;
	public static string MarketSkuName;
	public static string MarketPath;
	public static string MarketDownloadAppBundleID;
	public static string MarketDownloadPath;

	public static int ImpressionCount;

	/// <summary>
	/// Reads the bundle ids of the stored "Click" and "Download" apps, so the checks below know
	/// what to look for before the settings are loaded.
	/// </summary>
	public static void GetMarketBundleId()
	{
		string MarketJson = DatabaseScript.GetData (DatabaseKey.KMarket);
		if (MarketJson == string.Empty) {
			MarketJson = MarketingDefaultString;
		}
		APIScript.RootMarketObject market = JsonUtility.FromJson<APIScript.RootMarketObject> (MarketJson);
		for (int i = 0; i < market.Apps.Length; i++) {
			if (market.Apps [i].Type == "Click") {
				MarketAppBundleID = market.Apps [i].BundleId;
			}
			if (market.Apps [i].Type == "Download") {
				MarketDownloadAppBundleID = market.Apps [i].BundleId;
			}
		}
	}

	/// <summary>
	/// The Click app is installed on the device.
	/// </summary>
	public static bool checkClickPackageAppIsPresent()
	{
		return IsInstalled (MarketAppBundleID);
	}

	/// <summary>
	/// The Click or the Download app is installed on the device.
	/// </summary>
	public static bool checkPackageAppIsPresent()
	{
		return IsInstalled (MarketAppBundleID) || IsInstalled (MarketDownloadAppBundleID);
	}

	static bool IsInstalled(string bundleId)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject> ("getPackageManager");
		return packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage", bundleId) != null;
	}

	/// <summary>
	/// Starts the day's impression count at 0.
	/// </summary>
	public static void NewDate()
	{
		ImpressionCount = 0;
		DatabaseScript.SetData (DatabaseKey.KMImpressionCnt, "0", true);
	}

	public static void GetImpressionCount()
	{
		int.TryParse (DatabaseScript.GetData (DatabaseKey.KMImpressionCnt), out ImpressionCount);
	}
}
