/*
 * Offers a recommended costume to try out through a rewarded video. TryShow picks the costume and
 * opens the dialog only when a video is ready; otherwise it runs the caller's callback at once and
 * returns false, so the caller's flow goes on either way. After the video, whether it succeeded or
 * not, the dialog hides and the stored callback runs.
 */
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Ads;
using CYVATRA.Game.Costumes;
using CYVATRA.Shop;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    [AddComponentMenu("CYVATRA/UI/Dialogues/Recommended Costume Dialog")]
    public class RecommendedCostumeDialog : AbstractDialog<RecommendedCostumeDialog>
    {
        [SerializeField] private GameObject watchVideoButton = null;
        [SerializeField, elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UISprite costumeSprite;

        private CostumeItem recommendedCostume;
        private Action onCloseDialog;

        protected override void OnAwake()
        {
            base.OnAwake();

            if (watchVideoButton)
                UIEventListener.Get(watchVideoButton).onClick = HandleWatchVideoButtonClicked;
        }

        public bool TryShow(Action onComplete = null)
        {
            onCloseDialog = onComplete;

            recommendedCostume = ShopManager.GetTryOutCostume(false, true);

            if (AdsManager.HasRewardedVideo() && recommendedCostume != null)
            {
                // The costume is flagged only when the dialog is actually shown, not when it is
                // merely looked up.
                recommendedCostume.WasShownAsRecommendedCostume = true;
                ShowInternal(onComplete);
                return true;
            }

            if (onCloseDialog != null)
                onCloseDialog();
            return false;
        }

        public override void UpdateData()
        {
            // Relies on recommendedCostume set by TryShow, which is non-null whenever TryShow
            // opened the dialog.
            costumeSprite.ApplySerializedSprite(recommendedCostume.PreviewImage, false, true);
        }

        private void HandleWatchVideoButtonClicked(GameObject go)
        {
            if (AdsManager.HasRewardedVideo())
            {
                UIParentalGate.Instance.ShowIOS("TryRecommendedOutfit", onSuccess: () =>
                {
                    Action<bool> rewardCallback = (success) =>
                    {
                        // A failed video still hides the dialog and runs onCloseDialog; only
                        // success sets the try-out costume.
                        if (success)
                            ShopManager.CurrentTryOutCostume = recommendedCostume;
                        Hide(onCloseDialog);
                    };
                    AdsManager.ShowRewardedVideo(rewardCallback, Ads.AdLocation.General, false, new Dictionary<string, object> { { "location", "Try Out Costume" } });
                });
            }
        }
    }
}
