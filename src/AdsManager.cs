/*
 * The game's ads. Once all ads are disabled, for example by the remove-ads package, the flag is
 * kept in the player prefs, and a change of it is told to OnDisableAdsChanged. Rewarded videos come from the ad network; each one watched to the end
 * counts toward its location's daily limit from the game settings.
 */
using System;
using System.Collections.Generic;
using CYVATRA.Ads;
using CYVATRA.GameLogic;
using elbeRo.Data;
using elbeRo.Platform;

public static class AdsManager
{
	public static bool AllAdsDisabled
	{
		get { return PlayerPrefsManager.GetBool("Ads.AllDisabled"); }
		set
		{
			PlayerPrefsManager.SetBool("Ads.AllDisabled", value);
			if (OnDisableAdsChanged != null)
				OnDisableAdsChanged();
		}
	}

	public static event Action OnDisableAdsChanged;

	/// <summary>The location of the video on screen, or General while none is.</summary>
	public static AdLocation ActiveAdLocation { get; private set; } = AdLocation.General;

	public static bool HasRewardedVideo()
	{
		return AdNetwork.IsVideoReady;
	}

	public static bool IsDailyLimitReached(AdLocation location)
	{
		RewardedVideoLimits limit = GameSettings.RewardedVideoLimits.Find(l => l.location == location.ToString());
		return limit != null && RewardVideoData.WatchedToday(location) >= limit.dailyLimit;
	}

	public static string GetRewardedVideoStartDate()
	{
		return RewardVideoData.StartDate;
	}

	/// <summary>onComplete gets whether the video was watched to the end. The loading screen,
	/// tracking and confirmation options are the ad network's; this one takes none.</summary>
	public static void ShowRewardedVideo(Action<bool> onComplete, AdLocation location, bool showLoading, Dictionary<string, object> trackingParameters, bool skipConfirmation = false, Action onConfirmed = null)
	{
		ActiveAdLocation = location;
		AdNetwork.ShowRewardedVideo(watched =>
		{
			ActiveAdLocation = AdLocation.General;
			if (watched)
				RewardVideoData.AddWatched(location);
			onComplete(watched);
		});
	}

	/// <summary>The same, as the upgrade menu names the options.</summary>
	public static void ShowRewardedVideo(Action<bool> onComplete, AdLocation adLocation, bool applyArcadeOptions, Dictionary<string, object> customParameters)
	{
		ShowRewardedVideo(onComplete, adLocation, applyArcadeOptions, customParameters, false);
	}

	/// <summary>The same, as the costume preview names the options.</summary>
	public static void ShowRewardedVideo(Action<bool> onComplete, AdLocation location, bool overrideParentalGate, Dictionary<string, object> paramDict, bool chargeItAnyway)
	{
		ShowRewardedVideo(onComplete, location, overrideParentalGate, paramDict, chargeItAnyway, null);
	}
}
