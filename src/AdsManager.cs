/*
 * The game's ad switch. Once all ads are disabled, for example by the remove-ads package, the flag
 * is kept in the player prefs.
 */
using elbeRo.Platform;

public static class AdsManager
{
	public static bool AllAdsDisabled
	{
		get { return PlayerPrefsManager.GetBool("Ads.AllDisabled"); }
		set { PlayerPrefsManager.SetBool("Ads.AllDisabled", value); }
	}
}
