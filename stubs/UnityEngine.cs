// Stand-in for the Unity engine (UnityEngine): only the members the game's scripts call, so
// they build and run as a plain .NET program. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;

namespace UnityEngine {

	public class GameObject {
		public bool activeSelf = true;

		public void SetActive (bool value) {
			activeSelf = value;
		}
	}

	public class MonoBehaviour {
		public GameObject gameObject = new GameObject ();

		// Runs the routine to its end at once, sleeping through each WaitForSeconds.
		public void StartCoroutine (IEnumerator routine) {
			while (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				if (wait != null) {
					Thread.Sleep (TimeSpan.FromSeconds (wait.seconds));
				}
			}
		}

		// Calls the named method of this script, as the engine calls Awake and Start.
		public void SendMessage (string methodName) {
			GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null);
		}
	}

	public class WaitForSeconds {
		public float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class JsonUtility {
		public static T FromJson<T> (string json) {
			return JsonConvert.DeserializeObject<T> (json);
		}
	}

	public enum NetworkReachability {
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application {
		public static NetworkReachability internetReachability = Environment.GetEnvironmentVariable ("APP_OFFLINE") == "1"
			? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string version = Environment.GetEnvironmentVariable ("APP_VERSION") ?? "1.0";
		public static bool isEditor = false;
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	// Kept in PlayerPrefs.json in the working folder, so a second run is a relaunch.
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.json";
		static Dictionary<string, string> prefs = File.Exists (FileName)
			? JsonConvert.DeserializeObject<Dictionary<string, string>> (File.ReadAllText (FileName))
			: new Dictionary<string, string> ();

		public static string GetString (string key) {
			string value;
			return prefs.TryGetValue (key, out value) ? value : string.Empty;
		}

		public static void SetString (string key, string value) {
			prefs [key] = value;
		}

		public static void Save () {
			File.WriteAllText (FileName, JsonConvert.SerializeObject (prefs, Formatting.Indented));
		}

		public static void DeleteAll () {
			prefs.Clear ();
			Save ();
		}
	}

	// The device behind Unity's Java bridge; it answers only the package manager's
	// getLaunchIntentForPackage, from the installed package names in ANDROID_PACKAGES.
	public class AndroidJavaObject {
		public static List<string> installedPackages = new List<string> (
			(Environment.GetEnvironmentVariable ("ANDROID_PACKAGES") ?? string.Empty).Split (new [] { ',' }, StringSplitOptions.RemoveEmptyEntries));

		public T GetStatic<T> (string fieldName) where T : AndroidJavaObject, new () {
			return new T ();
		}

		public T Call<T> (string methodName, params object[] args) where T : AndroidJavaObject, new () {
			if (methodName == "getLaunchIntentForPackage" && !installedPackages.Contains ((string)args [0])) {
				return null;
			}
			return new T ();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) {
		}
	}
}
