/*
 * Shows the active timed deal as a banner with its localized title, its image scaled to fit, and a
 * countdown. Enabling the component fills it in and subscribes UpdateTimer to the deal timer's
 * interval event, and disabling it unsubscribes. Once the remaining time goes negative, the button
 * stops listening and deactivates its own GameObject.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Singleton;
using CYVATRA.Platform.IAP.Components;
using UnityEngine;

namespace CYVATRA.UI
{
    public class DealPromotionButton : elbeRo.General.CachedMonoBehaviour
    {
        [SerializeField, VerifyNotNull] private UILabel timerLabel;
        [SerializeField, VerifyNotNull] private UILabel dealNameLabel;
        [SerializeField, VerifyNotNull] private UITexture imageTexture;

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateData();
            if (LocalPlayer.DealPromotionTimer != null)
                LocalPlayer.DealPromotionTimer.OnTimerInterval += UpdateTimer;
        }

        private void OnDisable()
        {
            if (LocalPlayer.DealPromotionTimer != null)
                LocalPlayer.DealPromotionTimer.OnTimerInterval -= UpdateTimer;
        }

        private void UpdateData()
        {
            if (LocalPlayer.DealPromotionActive)
            {
                var dealComponent = LocalPlayer.CurrentDealPromotion.GetComponent<PromotionDealComponent>();
                dealNameLabel.text = Localizer.Get(dealComponent.TitleLoca);

                // The aspect ratio is used to derive the height from the clamped width. Example: a
                // 300 by 100 image gives ratio 3, width 256 after clamping, and height 256 / 3 =
                // 85.33, rounded to 85; the height is capped at 192.
                var bannerRatio = dealComponent.ImageSize.x / dealComponent.ImageSize.y;
                imageTexture.mainTexture = dealComponent.Image;
                imageTexture.width = Mathf.Clamp(Mathf.RoundToInt(dealComponent.ImageSize.x), 0, 256);
                imageTexture.height = Mathf.Clamp(Mathf.RoundToInt(imageTexture.width / bannerRatio), 0, 192);

                UpdateTimer();
            }
        }

        private void UpdateTimer()
        {
            var remainTime = LocalPlayer.DealRemainingTime;
            if (remainTime.TotalSeconds >= 0)
            {
                timerLabel.text = remainTime.ToDynamicTimeString("D");
            }
            else
            {
                // Unsubscribing here stops further ticks at once. The second removal in OnDisable,
                // triggered by the deactivation below, removes nothing and does no harm.
                if (LocalPlayer.DealPromotionTimer != null)
                    LocalPlayer.DealPromotionTimer.OnTimerInterval -= UpdateTimer;
                cachedGameObject.SetActive(false);
            }
        }
    }
}
