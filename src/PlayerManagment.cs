/// <summary>
/// Game-wide settings filled by APIScript at start and read by the rest of the game.
/// </summary>
public class PlayerManagment {

	/// <summary>
	/// The settings link; here the settings server stand-in (stubs/server).
	/// </summary>
	public static string OurAPIGetLink = "http://localhost:8080/settings.json";

	/// <summary>
	/// Set to true once a load, online, offline or from saved settings, has filled the fields
	/// below; each launch resets it first.
	/// </summary>
	public static bool IsAPILoad;
	public static bool IsAdsShow;
	public static bool IsAdminAdsShow;
	public static bool IsOurStoreLoad;
	public static bool IsPlayingScreenBannerShow;
	public static bool IsBannerShow;

	/// <summary>
	/// Settings are held as the strings received, numbers included: offline, RateCompulsoryTimeSec
	/// is "86400", and a stored "123" takes precedence over it.
	/// </summary>
	public static string APIOurStoreLink;
	public static string AdblockTimeInSec;
	public static string AdsAndroidBannerId;
	public static string AdsAndroidInterstitialId;
	public static string AdsAndroidVideoId;
	public static string AdsiOSBannerId;
	public static string AdsiOSInterstitialId;
	public static string AdsiOSVideoId;
	public static string AppStoreHomepage;
	public static string BannerAdsSec;
	public static string FacebookPageLink;
	public static string FbAppAndroidId;
	public static string FbAppiOSId;
	public static string GameInterstitialTime;
	public static string GameStartTime;
	public static string HardAndroid;
	public static string HardAnroidMsg;
	public static string HardiOS;
	public static string HardiOSMsg;
	/// <summary>
	/// When the marketed app is installed, the load sets this to "3" and
	/// MinimumInterstitialShowInSec to "0".
	/// </summary>
	public static string InterstitialInterval;
	public static string InterstitialSkipAfterLoad;
	public static string LocalNotiLeaveMsg;
	public static string MinimumInterstitialShowInGamePlay;
	public static string MinimumInterstitialShowInSec;
	public static string PageInterstitialDelay;
	public static string PlayStoreHomepage;
	public static string RateCompulsoryTimeSec;
	public static string RemoveAdsPopupShowGamePlay;
	public static string RemoveAdsPopupShowInSec;
	public static string VersionAndroid;
	public static string VersioniOS;
	public static string shareMsgAndroid;
	public static string shareMsgiOS;
}
