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

	static string Settings = File.ReadAllText ("settings.json");
	static string Today = DateTime.Now.ToString ("dd-MM-yyyy");

	HttpListener server;
	int requests;
	StringWriter output = new StringWriter ();
	HudScript hud;
	VersionUpdater updater;

	public APIScriptTests ()
	{
		PlayerPrefs.DeleteAll ();
		PlayerManagment.IsAPILoad = false;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.version = "1.0";
		AndroidJavaObject.installedPackages.Clear ();
		Console.SetOut (output);
		TcpListener free = new TcpListener (IPAddress.Loopback, 0);
		free.Start ();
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
		Assert.Equal ("600", DatabaseScript.GetData (DatabaseKey.KRateCompSec));
		Assert.Equal (Settings, DatabaseScript.GetData (DatabaseKey.KDefaultDB));
		Assert.Equal (Today, DatabaseScript.GetData (DatabaseKey.KAppInstalledDate));
	}
}
