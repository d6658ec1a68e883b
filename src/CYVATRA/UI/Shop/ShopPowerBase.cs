/*
 * Shop card for one power-up inside a grid. It fills the name, description, price and image from
 * its PowerUpBase and shows either a buy button or its bought state. A click on the buy button
 * starts a parental-gated purchase of the power-up's SKU. ShopPowersGrid binds a power-up with
 * UpdateValues, which runs UpdateData and then Initialize. Later, OnBought removes the matching
 * card and repositions its grid. The card comes from an object pool, so OnReturnedToPool and
 * OnDisable clear per-use state.
 */
namespace CYVATRA.UI.Shop
{
    using elbeRo.Pooling;
    using UnityEngine;
    using CYVATRA.Legacy;
    using elbeRo.Localization;
    using elbeRo.Legacy.NGUIExtensions.Extension;
    using CYVATRA.PowerUp;
    using CYVATRA.Platform.IAP;
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.General.CachedObjectExtension;
    using elbeRo.Extensions;

    [AddComponentMenu("CYVATRA/UI/Shop Power Base")]
    public class ShopPowerBase : UIGridItem
    {
        [SerializeField, VerifyNotNull]
        protected UILabel labelPrice;

        [SerializeField, VerifyNotNull]
        protected UILabel originalPriceLabel;

        [SerializeField, VerifyNotNull]
        protected UILabel labelName;

        [SerializeField, VerifyNotNull]
        protected UILabel labelDescription;

        [SerializeField, VerifyNotNull]
        protected UISprite image;

        [SerializeField, VerifyNotNull]
        protected UISprite backgroundDisabled;

        [SerializeField, VerifyNotNull]
        protected GameObject buyButton;

        [SerializeField, VerifyNotNull]
        private GameObject noAdsLabel;

        public PowerUpBase PowerUp { get; private set; }

        public ShopPowersGrid grid { get; set; }

        protected bool bought;
        private Collider cachedCollider;

        /// <summary>
        /// Looked up lazily as well as in Awake, so a read before Awake still finds the collider.
        /// </summary>
        protected Collider CachedCollider
        {
            get
            {
                if (cachedCollider == null)
                {
                    cachedCollider = this.GetComponent<Collider>();
                }

                return cachedCollider;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Assigning onClick replaces any earlier handler rather than adding to it.
            UIEventListener.Get(this.buyButton).onClick = HandleBuyButtonClickEvent;
            cachedCollider = this.GetComponent<Collider>();
        }

        /// <summary>
        /// Saturation is reset to 1 here and on return to the pool, so no desaturation carries over
        /// to the card's next use.
        /// </summary>
        protected override void OnDisable()
        {
            base.OnDisable();

            this.gameObject.SetSaturation(1.0f);
        }

        /// <summary>
        /// Clears the index, power-up and grid links so a reused card starts unbound.
        /// </summary>
        private void OnReturnedToPool()
        {
            Index = -1;
            PowerUp = null;

            this.Grid = null;

            this.gameObject.SetSaturation(1.0f);
        }

        public virtual void UpdateLabels()
        {
            this.labelName.text = Localizer.Get(PowerUp.Name);
            this.labelDescription.text = Localizer.Get(PowerUp.Description);

            string price;
            IAPManager.Instance.GetPrice(PowerUp.IapItem.Sku, out price);
            // An owned power-up shows no price; otherwise the label shows the price string
            // returned for its SKU.
            this.labelPrice.text = PowerUpManager.Instance.OwnsPowerUp(PowerUp.Id) ? string.Empty : price;
            this.labelPrice.color = Color.yellow;

            string original;
            IAPManager.Instance.GetPrice(PowerUp.IapItem.OriginalPriceSku, out original);
            // The original price shows only for a discounted item whose original-price SKU
            // returned a non-empty price.
            this.originalPriceLabel.gameObject.SetActive(PowerUp.IapItem.HasDiscount && !string.IsNullOrEmpty(original));
            this.originalPriceLabel.text = original;
        }

        public void UpdateValues(PowerUpBase powerUp)
        {
            this.PowerUp = powerUp;

            UpdateData();
        }

        public override void UpdateData()
        {
            base.UpdateData();

            Initialize();

            // This could be also got over an UI Event, for example when changing resolutions while in the Shop menu
            NGUITools.SetActive(this.noAdsLabel, !AdsManager.AllAdsDisabled && GameLogic.GameSettings.EnableRemoveAds);
        }

        protected virtual void Initialize()
        {
            if (CachedCollider)
            {
                CachedCollider.enabled = true;
            }

            // Without a power-up only the collider is re-enabled, and the rest of the card keeps
            // its earlier state.
            if (PowerUp)
            {
                this.bought = PowerUp.Bought;

                // bought ends true when either the power-up's own flag or the manager's ownership
                // is set. When only the flag is set, BuyPowerUp is called so the manager records
                // ownership too.
                if (PowerUp.Bought)
                {
                    if (!PowerUpManager.Instance.OwnsPowerUp(PowerUp.Id))
                    {
                        PowerUpManager.Instance.BuyPowerUp(PowerUp.Id);
                    }
                }
                else
                {
                    this.bought = PowerUpManager.Instance.OwnsPowerUp(PowerUp.Id);
                }

                NGUITools.SetActive(this.backgroundDisabled.gameObject, !bought);

                NGUITools.SetActive(this.buyButton, !this.bought);

                this.clickSelection = this.bought;

                UpdateLabels();

                if (PowerUp.Image != null)
                {
                    image.ApplySerializedSprite(PowerUp.Image, false, true);
                }
            }
        }

        /// <summary>
        /// Receives the message that ShopPowersGrid.Buy broadcasts. The card for the bought
        /// power-up destroys itself and repositions the grid, and every card running this version
        /// refreshes the no-ads label.
        /// </summary>
        protected virtual void OnBought(PowerUpBase powerUp)
        {
            if (powerUp == PowerUp)
			{
                this.gameObject.Destroy();

				Grid.Grid.Reposition();
            }

            // This could be also got over an UI Event, for example when changing resolutions while in the Shop menu
            NGUITools.SetActive(this.noAdsLabel, !AdsManager.AllAdsDisabled && GameLogic.GameSettings.EnableRemoveAds);

        }

        protected virtual void HandleBuyButtonClickEvent(GameObject go)
        {
            // Starts the purchase behind a parental gate; this handler does not change the card
            // itself.
            IAPManager.Instance.PurchaseItemParentalGate(PowerUp.IapItem.Sku);
        }
    }
}
