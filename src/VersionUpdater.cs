using UnityEngine;
using System;

/// <summary>
/// Compares the store version with the running one for the game's update popup.
/// </summary>
public class VersionUpdater : MonoBehaviour {

	public static VersionUpdater Instance;

	public bool IsUpdateAvailable;
	// A forced update: the popup cannot be dismissed.
	public bool IsHardUpdate;

	private void Awake()
	{
		Instance = this;
	}

	public void CheckUpdateAvailable()
	{
		IsUpdateAvailable = new Version (PlayerManagment.VersionAndroid) > new Version (Application.version);
		IsHardUpdate = IsUpdateAvailable && PlayerManagment.HardAndroid == "1";
	}
}
