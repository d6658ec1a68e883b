/*
 * Backs a shop grid tile for one purchasable package. Awake wires the buy and preview buttons.
 * UpdatePackageData stores the package and fills in the image, prices, badges and name, and
 * UpdateData repeats that for the stored package. Buying hands the package's SKU to the IAP
 * manager's parental-gated purchase. Previewing records the package as the current shop item and
 * opens the ShopBuy menu behind a camera fade, and OnPackItemBought refreshes the tile only when
 * the bought package is this one.
 */
using elbeRo.Localization;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.Social;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.UI.Menu;
using UnityEngine;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Events.IAP;

namespace CYVATRA.UI.Shop
{
    public abstract class AbstractPackageItem : UIGridItem
    {
		[SerializeField, VerifyNotNull]
		private UILabel packName;
		[SerializeField, VerifyNotNull]
        protected UILabel discountPriceLabel;
		[SerializeField, VerifyNotNull]
		private UILabel originalPriceLabel;
		[SerializeField, VerifyNotNull]
		private GameObject buyButton;
		[SerializeField, VerifyNotNull]
		private GameObject previewButton;
		[SerializeField, VerifyNotNull]
		protected GameObject exclusiveBadge;
		[SerializeField, VerifyNotNull]
		protected GameObject noAdsLabel;
		[SerializeField, VerifyNotNull]
		protected UITexture image;

        private bool isAvailable = true;

        private BasicPackage package;

        public BasicPackage Package
        {
            get { return package; }
        }

        protected override void Awake()
        {
            base.Awake();

            if (buyButton)
            {
                UIEventListener.Get(buyButton).onClick = HandleBuyButtonClickEvent;
            }

            if (previewButton)
            {
                UIEventListener.Get(previewButton).onClick = HandlePreviewButtonClickEvent;
            }
        }

        private void HandlePreviewButtonClickEvent(GameObject go)
        {
            // Preview opens only for a locked package that allows preview; a tap on the tile
            // itself (OnClick) applies the same check.
            if (Package && !Package.IsUnlocked && Package.AllowPreview)
            {
                OpenPreview();
            }
        }

        private void OnClick()
        {
            if (Package && !Package.IsUnlocked && Package.AllowPreview)
            {
                OpenPreview();
            }
        }

        private void HandleBuyButtonClickEvent(GameObject go)
        {
            if (Package)
            {
                IAPManager.Instance.PurchaseItemParentalGate(Package.IapItem.Sku);
            }
        }

	    /// <summary>
	    /// Starts the same gated purchase as the buy button, in the shape of a menu activation
	    /// callback.
	    /// </summary>
	    private void OnActivateShopComplete(elbeRo.UI.Window.Menu menu)
	    {
	        if (Package)
	        {
                IAPManager.Instance.PurchaseItemParentalGate(Package.IapItem.Sku);
	        }
	    }

        public virtual void UpdatePackageData(BasicPackage package)
        {
            // Calls the base UpdateData rather than this class's override, because that override
            // calls back into this method and would recurse. The package must be non-null, since
            // its image is read right away.
            base.UpdateData();

            this.package = package;

            NGUITools.SetActive(image.gameObject, package.Image != null);

            if (package.Image != null)
            {
                image.mainTexture = package.Image;
                // Size components are truncated to ints, e.g. 128.9 becomes 128.
                var size = package.GetSize();
                image.width = (int) size.x;
                image.height = (int) size.y;
            }

            // The whole tile is hidden when the package can't be purchased. Exactly one of the buy
            // and preview buttons shows, chosen by AllowPreview.
            NGUITools.SetActive(cachedGameObject, Package.CanBePurchased);
            NGUITools.SetActive(buyButton, !Package.AllowPreview);
            NGUITools.SetActive(previewButton, Package.AllowPreview);

            var discountPrice = string.Empty;
            IAPManager.Instance.GetPrice(Package.IapItem.Sku, out discountPrice);
            discountPriceLabel.text = discountPrice;

            var originalPrice = string.Empty;
            IAPManager.Instance.GetPrice(package.IapItem.OriginalPriceSku, out originalPrice);
            // The original price shows only for a discounted item whose original SKU yields a
            // non-empty price string.
            originalPriceLabel.gameObject.SetActive(package.IapItem.HasDiscount && !string.IsNullOrEmpty(originalPrice));
            originalPriceLabel.text = originalPrice;

            NGUITools.SetActive(exclusiveBadge, package.IsExclusivePack);
            NGUITools.SetActive(noAdsLabel, !AdsManager.AllAdsDisabled && GameSettings.EnableRemoveAds);

            packName.text = Localizer.Get(Package.PackageName);
        }

        public override void UpdateData()
        {
            base.UpdateData();
            UpdatePackageData(Package);
        }

		public void OnPackItemBought (BasicPackage basicPackage)
		{
            if (Package && Package == basicPackage)
            {
                AchievementChecker.CheckAndReportShoppingAchievements();

                // Achievements are checked first, then the tile is redrawn from the package's
                // current state.
                UpdateData();
            }
		}

        private void OpenPreview()
        {
            // The package is stored as the current shop item before ShopBuy opens; the menu swap
            // happens inside the fade-in callback, and the fade is then reversed.
            ShopManager.CurrentShopItem = Package;
            CameraFade.FadeIn(() =>
            {
                MenuManager.Instance.ActivateMenu("ShopBuy", null, MenuDeactivationType.None);
                CameraFade.FadeOut();
            });
        }
    }
}
