/*
 * The rewarded videos watched in the current 24 hours, per ad location. The 24 hours start at the
 * saved start date; once they are over, the counts start again from now.
 */
using System;
using elbeRo.Platform;

namespace CYVATRA.Ads
{
    public static class RewardVideoData
    {
        private const string StartDateKey = "Ads.RewardedVideoStartDate";

        public static string StartDate
        {
            get { return PlayerPrefsManager.GetString(StartDateKey); }
        }

        public static void ResetDailyLimit()
        {
            PlayerPrefsManager.SetString(StartDateKey, DateTime.Now.ToString());
            foreach (AdLocation location in Enum.GetValues(typeof(AdLocation)))
                PlayerPrefsManager.SetInt(CountKey(location), 0);
        }

        public static int WatchedToday(AdLocation location)
        {
            if (string.IsNullOrEmpty(StartDate) || Convert.ToDateTime(StartDate).AddDays(1) <= DateTime.Now)
                ResetDailyLimit();
            return PlayerPrefsManager.GetInt(CountKey(location));
        }

        public static void AddWatched(AdLocation location)
        {
            PlayerPrefsManager.SetInt(CountKey(location), WatchedToday(location) + 1);
        }

        private static string CountKey(AdLocation location)
        {
            return "Ads.RewardedVideosWatched." + location;
        }
    }
}
