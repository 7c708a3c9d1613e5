using UnityEngine;

/// <summary>
/// Asks the device for permissions and hands the answer on to APIScript.
/// </summary>
public class PhoenixAndroidPermission : MonoBehaviour {

	public static PhoenixAndroidPermission Instance;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Allowed or denied, APIScript goes on with its start-up once the request is answered.
	/// </summary>
	public void RequestPermission(AndroidPermission permission)
	{
		UniAndroidPermission.RequestPermission (permission, OnAnswered, OnAnswered);
	}

	void OnAnswered()
	{
		APIScript.Instance.PermissionDone ();
	}

	/// <summary>
	/// A marketing user has granted the storage permission.
	/// </summary>
	public bool CheckOurMarketingUser()
	{
		return UniAndroidPermission.IsPermitted (AndroidPermission.WRITE_EXTERNAL_STORAGE);
	}
}
