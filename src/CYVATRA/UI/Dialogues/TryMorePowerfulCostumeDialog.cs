/*
 * Offers a try-out costume through a rewarded video and restarts the current level with it. Show
 * opens the dialog only when try-outs are allowed, a video is ready and a costume is found;
 * otherwise it does nothing and the dialog stays hidden. A successful video sets the try-out
 * costume, hides the dialog and restarts the level, while a failed one leaves the dialog open.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Singleton;
using CYVATRA.Ads;
using CYVATRA.Game.Costumes;
using CYVATRA.Level;
using CYVATRA.Shop;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    public sealed class TryMorePowerfulCostumeDialog : AbstractDialog<TryMorePowerfulCostumeDialog>
    {
        [SerializeField, VerifyNotNull] private GameObject tryOutButton = null;
        [SerializeField, VerifyNotNull] private UISprite tryOutSprite = null;

        private CostumeItem tryOutCostume = null;

        public void Show()
        {
            // When this check fails, tryOutCostume keeps its previous value, but the button is
            // wired and the dialog shown only after a fresh lookup succeeds.
            if (ShopManager.CanUseTryOut && AdsManager.HasRewardedVideo())
            {
                tryOutCostume = ShopManager.GetTryOutCostume(true, false);
                if (tryOutCostume)
                {
                    tryOutSprite.ApplySerializedSprite(tryOutCostume.PreviewImage, true, false);
                    UIEventListener.Get(tryOutButton).onClick = HandleTryOutButtonClickEvent;
                    ShowInternal();
                }
            }
        }

        public override void UpdateData()
        {

        }

        /// <summary>
        /// Video availability is checked again at click time because it can change between Show and
        /// the click.
        /// </summary>
        private void HandleTryOutButtonClickEvent(GameObject go)
        {
            if (AdsManager.HasRewardedVideo())
            {
                UIParentalGate.Instance.ShowIOS("TryOutfit_LevelFailed", onSuccess: () =>
                {
                    System.Action<bool> rewardCallback = (success) =>
                    {
                        if (success)
                        {
                            ShopManager.CurrentTryOutCostume = tryOutCostume;
                            TryMorePowerfulCostumeDialog.Instance.Hide();
                            LevelManager.RestartLevel();
                        }
                    };
                    AdsManager.ShowRewardedVideo(rewardCallback, Ads.AdLocation.General, false, new System.Collections.Generic.Dictionary<string, object> { { "location", "Try Outfit Level Failed" } });
                });
            }
        }
    }
}
