/*
 * Drives a button that offers a rewarded video for coins. While the general ad location is active,
 * each frame re-reads whether the daily ad limit for the configured location is reached. At the
 * limit the button is greyed and a countdown label is shown, and the coin label is kept current in
 * every case. A click passes through the parental gate and starts the video; when the video
 * reports back, the video result menu opens with the outcome.
 */
using System;
using System.Collections.Generic;
using elbeRo.General;
using CYVATRA.GameLogic;
using CYVATRA.Ads;
using CYVATRA.ThirdParty;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.UI.Menu;
using UnityEngine;

namespace CYVATRA.UI
{
    public sealed class RewardedVideoChecker : CachedMonoBehaviour
    {
        [SerializeField] private UILabel timeLabel;
        [SerializeField] private string location;
        [SerializeField] private AdLocation adLocation = AdLocation.General;
        [SerializeField] private string trackEvent = "earn_20000";
        [SerializeField] private UILabel coinAmountLabel;

        private bool isDisabled;
        /// <summary>
        /// Starts as true so that an enabled button counts as a change on the first refresh;
        /// OnEnable also forces that refresh regardless.
        /// </summary>
        private bool previousDisabledState = true;

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateButtonStatus(true);
        }

        public void Update()
        {
            // Status is re-read only while the general ad location is active; otherwise the
            // countdown keeps ticking from the last known state.
            if (AdsManager.ActiveAdLocation == AdLocation.General)
            {
                UpdateButtonStatus();
            }

            if (isDisabled)
            {
                UpdateTimer();
            }
        }

        private void UpdateButtonStatus(bool ignorePreviousState = false)
        {
            isDisabled = AdsManager.IsDailyLimitReached(adLocation);

            // Label and saturation are reapplied only when the limit state flips or a refresh is
            // forced, not on every frame.
            if (isDisabled != previousDisabledState || ignorePreviousState)
            {
                if (timeLabel != null)
                {
                    NGUITools.SetActive(timeLabel.cachedGameObject, isDisabled);
                }

                // Full saturation while available, zero (grey) once the limit is reached.
                cachedGameObject.SetSaturation(!isDisabled ? 1.0f : 0.0f);
                
                previousDisabledState = isDisabled;
            }

            if (coinAmountLabel)
            {
                // n0 formats with group separators and no decimals, e.g. 20000 becomes 20,000
                // under an English culture.
                coinAmountLabel.text = GameSettings.RewardedVideoCoins.ToString("n0");
            }
        }

        private void UpdateTimer()
        {
            if (isDisabled)
            {
                var startDate = AdsManager.GetRewardedVideoStartDate();

                // With no stored start date, the daily limit is reset first so that a date exists
                // before it is parsed.
                if (string.IsNullOrEmpty(startDate))
                {
                    RewardVideoData.ResetDailyLimit();
                    startDate = AdsManager.GetRewardedVideoStartDate();
                }

                var start = Convert.ToDateTime(startDate);
                var end = start.AddDays(1);
                // The countdown runs to one day after the start, e.g. start 10:00 and now 22:30:15
                // gives an end of 10:00 the next day, a remaining 11:29:45 and the label
                // "11:29:45". Only the hour, minute and second components are shown.
                var remainingTime = end - DateTime.Now;

                timeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours,
                    remainingTime.Minutes, remainingTime.Seconds);
            }
        }

        private void OnClick()
        {
            if (!isDisabled)
            {
                CYVATRA.UI.Dialogues.UIParentalGate.Instance.ShowIOS("RewardedVideo_" + adLocation, onSuccess: () =>
                {
                    var parameters = new Dictionary<string, object> {{"location", location}};

                    // Runs when the video finishes and shows the ChartboostVideo menu, updated
                    // with whether the video succeeded.
                    Action<bool> completed = success =>
                    {
                        var menu = MenuManager.Instance.GetMenu("ChartboostVideo") as UIChartboostVideoMenu;
                        menu.UpdateMenu(success);
                        MenuManager.Instance.ActivateMenu(menu);
                    };

                    AdsManager.ShowRewardedVideo(completed, AdLocation.General, false, parameters, true);

                    // The click is tracked as soon as the video is requested, not when it ends; an
                    // empty event name skips tracking.
                    if (!string.IsNullOrEmpty(trackEvent))
                    {
                        DaltavikCYVATRA.Instance.TrackRewardButtonClick(trackEvent);
                    }
                });
            }
        }
    }
}
