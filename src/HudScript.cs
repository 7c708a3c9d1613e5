using UnityEngine;

/// <summary>
/// The start-up HUD, hidden once the settings are loaded.
/// </summary>
public class HudScript : MonoBehaviour {

	public static HudScript Instance;

	private void Awake()
	{
		Instance = this;
	}

	public void HudDeactivated()
	{
		gameObject.SetActive (false);
	}
}
