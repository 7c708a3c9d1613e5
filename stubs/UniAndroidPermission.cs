// Stand-in for the device's permission dialog (the UniAndroidPermission plug-in): every request
// is allowed, and the grant is remembered for the rest of the run.
using System;
using System.Collections.Generic;

public enum AndroidPermission {
	ACCESS_FINE_LOCATION,
	WRITE_EXTERNAL_STORAGE
}

public class UniAndroidPermission {
	static HashSet<AndroidPermission> granted = new HashSet<AndroidPermission> ();

	public static bool IsPermitted (AndroidPermission permission) {
		return granted.Contains (permission);
	}

	public static void RequestPermission (AndroidPermission permission, Action onAllow, Action onDeny) {
		granted.Add (permission);
		onAllow ();
	}
}
