/*
 * Offers the starter pack after a level: its name and bonus coins; the buy button buys it through
 * the store, and closing the dialog runs the caller's callback.
 */
using System;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop.Packages;
using elbeRo.Extensions;
using elbeRo.Localization;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
    public sealed class UISpecialOfferDialog : AbstractDialog<UISpecialOfferDialog>
    {
        [SerializeField]
        private UILabel packNameLabel;
        [SerializeField]
        private UILabel coinsLabel;
        [SerializeField]
        private GameObject buyButton;

        private MultiPack package;

        protected override void OnAwake()
        {
            base.OnAwake();
            UIEventListener.Get(buyButton).onClick += go => IAPManager.Instance.PurchaseItemParentalGate(package.IapItem.Sku);
        }

        public void Show(MultiPack package, Action onCompleted)
        {
            this.package = package;
            ShowInternal(onCompleted);
        }

        public override void UpdateData()
        {
            packNameLabel.text = Localizer.Get(package.PackageName);
            coinsLabel.text = package.BonusCoins.IntToStringCulture();
        }
    }
}
