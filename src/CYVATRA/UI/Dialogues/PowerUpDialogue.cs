/*
 * Pre-level dialog that shows two power-up slots with video and buy buttons, and can also offer a
 * try-out costume unlocked by a rewarded video. Show fills both slots, hides them while a try-out
 * costume is already active, and adds the try-out offer when one is eligible. It then shows the
 * dialog and re-lays out the table. A watched video sets the try-out costume, closes this dialog
 * through its singleton and starts the current level; CloseDialogue turns off the slot buttons
 * before hiding.
 */
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.PowerUp;
using CYVATRA.UI.PowerUp;
using UnityEngine;
using CYVATRA.Shop;
using CYVATRA.Game.Costumes;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Singleton;
using CYVATRA.Level;

namespace CYVATRA.UI.Dialogues
{
    public sealed class PowerUpDialogue : AbstractDialog<PowerUpDialogue>
    {

        [SerializeField, VerifyNotNull] private PowerUpSlot slot01 = null;
        [SerializeField, VerifyNotNull] private PowerUpSlot slot02 = null;
        [SerializeField, VerifyNotNull] private UITable containerTable = null;
        [SerializeField, VerifyNotNull] private GameObject tryOutContainer = null;
        [SerializeField, VerifyNotNull] private GameObject tryOutButton = null;
        [SerializeField, VerifyNotNull] private UISprite tryOutSprite = null;

        private bool isChangingToShop = false;
        private CostumeItem tryOutCostume = null;

        public bool IsChangingToShop
        {
            get { return isChangingToShop; }
            set { isChangingToShop = value; }
        }

        public void Show(PowerUpItem power01, PowerUpItem power02)
        {
            slot01.UpdatePower(power01);
            slot01.EnableViewVideoButton(true);
            slot01.EnableBuyButton(true);
            slot02.UpdatePower(power02);
            slot02.EnableViewVideoButton(true);
            slot02.EnableBuyButton(true);

            NGUITools.SetActive(slot01.gameObject, ShopManager.CurrentTryOutCostume == null);
            NGUITools.SetActive(slot02.gameObject, ShopManager.CurrentTryOutCostume == null);

            // The offer is reset on every Show so one from an earlier opening cannot linger. It
            // appears only if no deal promotion is due, no try-out is active, try-outs are allowed
            // and a rewarded video is ready.
            tryOutCostume = null;
            if (!LocalPlayer.ShouldShowDealPromotion && ShopManager.CurrentTryOutCostume == null && ShopManager.CanUseTryOut && AdsManager.HasRewardedVideo())
            {
                tryOutCostume = ShopManager.GetTryOutCostume(true, false);
            }

            NGUITools.SetActive(tryOutContainer, tryOutCostume != null);
            if (tryOutCostume)
            {
                tryOutSprite.ApplySerializedSprite(tryOutCostume.PreviewImage, true, false);
                UIEventListener.Get(tryOutButton).onClick = HandleTryOutButtonClickEvent;
            }

            ShowInternal();
            // Reposition runs after the slots and the try-out container change their active state,
            // so the table lays out the children as they now are.
            containerTable.Reposition();
        }

        public override void UpdateData()
        {

        }

        public void CloseDialogue()
        {
            slot01.EnableViewVideoButton(false);
            slot01.EnableBuyButton(false);
            slot02.EnableViewVideoButton(false);
            slot02.EnableBuyButton(false);

            Hide();
        }

        /// <summary>
        /// Left empty so that blocker clicks and the base close-button handler do not close this
        /// dialog; the try-out handler closes it through CloseDialogue.
        /// </summary>
        protected override void PerformDefaultAction()
        {
        }

        private void HandleTryOutButtonClickEvent(GameObject go)
        {
            if (AdsManager.HasRewardedVideo())
            {
                // The video is requested from the callback passed to the parental gate. On success
                // the level starts with the costume set; on failure nothing changes and the dialog
                // stays open.
                UIParentalGate.Instance.ShowIOS("TryOutfit_LevelIntro", onSuccess: () =>
                {
                    System.Action<bool> rewardCallback = (success) =>
                    {
                        if (success)
                        {
                            ShopManager.CurrentTryOutCostume = tryOutCostume;
                            PowerUpDialogue.Instance.CloseDialogue();
                            LevelManager.StartLevel(LevelManager.CurrentLevelController.Level);
                        }
                    };
                    AdsManager.ShowRewardedVideo(rewardCallback, Ads.AdLocation.General, false, new System.Collections.Generic.Dictionary<string, object> { { "location", "Try Outfit Level Intro" } });
                });
            }
        }
    }
}
