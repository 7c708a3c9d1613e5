/// <summary>
/// Facebook ad settings filled by APIScript.
/// </summary>
public class FacebookAdsScript {
	public static bool IsFbPriority;
	public static bool IsFbTesting;
	public static string FbbannerId;
	public static string FbInterstrialId;
}
