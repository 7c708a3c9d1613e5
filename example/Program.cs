using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part: creates the scene's scripts, wakes them, starts APIScript and prints
/// what the load left.
/// </summary>
class Program {

	/// <summary>
	/// Builds the scene as the engine would, so the same order as the tests gives the same load.
	/// </summary>
	static void Main()
	{
		HudScript hud = new HudScript ();
		VersionUpdater updater = new VersionUpdater ();
		APIScript api = new APIScript ();
		MonoBehaviour[] scene = {
			new HttpScript (), new PhoenixAndroidPermission (), new PhoenixNotification (),
			updater, hud, new AlneZo.PhoenixAds (), api
		};
		// Every script is woken before APIScript starts, so the load finds the HUD, updater and
		// ads already set up.
		foreach (MonoBehaviour script in scene) {
			script.SendMessage ("Awake");
		}
		// Only APIScript gets Start.
		api.SendMessage ("Start");

		Console.WriteLine ("IsAPILoad: " + PlayerManagment.IsAPILoad);
		Console.WriteLine ("Android banner id: " + PlayerManagment.AdsAndroidBannerId);
		Console.WriteLine ("Android interstitial id: " + PlayerManagment.AdsAndroidInterstitialId);
		Console.WriteLine ("InterstitialInterval: " + PlayerManagment.InterstitialInterval);
		Console.WriteLine ("RateCompulsoryTimeSec: " + PlayerManagment.RateCompulsoryTimeSec);
		Console.WriteLine ("Facebook app ids: " + PlayerManagment.FbAppAndroidId + " " + PlayerManagment.FbAppiOSId);
		Console.WriteLine ("Market app: " + MarketingScript.MarketAppBundleID);
		Console.WriteLine ("Update available: " + updater.IsUpdateAvailable + ", hard: " + updater.IsHardUpdate);
		Console.WriteLine ("HUD shown: " + hud.gameObject.activeSelf);
	}
}
