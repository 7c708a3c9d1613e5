using UnityEngine;
using PhoenixDatabaseKey;

/// <summary>
/// Local storage in PlayerPrefs; every value is kept as a string under the key's name.
/// </summary>
public class DatabaseScript {

	/// <summary>
	/// Returns the stored string, or string.Empty when nothing is stored.
	/// </summary>
	public static string GetData (DatabaseKey key)
	{
		return PlayerPrefs.GetString (key.ToString ());
	}

	public static void SetData (DatabaseKey key, string value, bool isSave)
	{
		SetDataWithoutKey (key.ToString (), value, isSave);
	}

	/// <summary>
	/// Stores under a plain name, such as a keyword sent by the settings server; isSave writes
	/// PlayerPrefs to disk at once.
	/// </summary>
	public static void SetDataWithoutKey (string key, string value, bool isSave)
	{
		PlayerPrefs.SetString (key, value);
		if (isSave) {
			PlayerPrefs.Save ();
		}
	}
}
