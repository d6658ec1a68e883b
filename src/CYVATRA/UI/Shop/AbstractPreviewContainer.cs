/*
 * Base for the preview panel that shows one unlockable shop item with buy and cancel buttons.
 * UpdateData stores the item and the given menu name, then runs InitializeItem, UpdateMenuModeData
 * and UpdateBuffDisplay in that order; derived classes supply item setup, button handling and
 * scrolling. While enabled, the panel listens to the IAP manager's purchase-finished event. When
 * a paid event names this item's SKU, it fades the camera, returns to the shop and scrolls to the
 * item.
 */
using elbeRo.General;
using elbeRo.Localization;
using CYVATRA.LevelEditor.UI;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Buffs;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.Shop.Packages.Unlockables.PowerPacks;
using CYVATRA.UI.Menu;
using elbeRo.Singleton;
using elbeRo.UI;
using elbeRo.UI.Transition;
using elbeRo.UI.Window;
using UnityEngine;
using elbeRo.AssetVerifier.Attributes;

namespace CYVATRA.UI.Shop
{
    public abstract class AbstractPreviewContainer : CachedMonoBehaviour, ITransitionContainer
    {
		[SerializeField, VerifyNotNull]
		private GameObject buyButton;
		[SerializeField, VerifyNotNull]
		protected GameObject cancelButton;
		[SerializeField, VerifyNotNull]
		protected GameObject removesAdsLabel;
		[SerializeField, VerifyNotNull, Header("Top Container")]
		protected UILabel speedLabel;
		[SerializeField, VerifyNotNull]
		protected UILabel airtimeLabel;
		[SerializeField, VerifyNotNull]
		protected GameObject buffsDisplay;
		[SerializeField, VerifyNotNull, Header("Bottom Container")]
		protected UILabel buyButtonLabel;
		[SerializeField]
		protected LocalizationSelector buyButtonLoca;

		protected AbstractUnlockable item;
        protected string nextMenu;

        /// <summary>
        /// Filled on the first access of Transitions and not reset afterwards.
        /// </summary>
        private AbstractTransition[] transitionsDoNotUseDirectly;

        public virtual AbstractTransition[] Transitions
        {
            get
            {
                if (transitionsDoNotUseDirectly == null)
                {
                    // true includes inactive children, so transitions on hidden objects are found
                    // too. Because the result is cached, children added later are not picked up.
                    transitionsDoNotUseDirectly = GetComponentsInChildren<AbstractTransition>(true);
                }

                return transitionsDoNotUseDirectly;
            }
        }

		public GameObject BuyButton
		{
			get { return buyButton; }
		}

        protected override void Awake()
        {
            base.Awake();

	        UIEventListener.Get(BuyButton).onClick = HandleBuyButtonClick;
	        UIEventListener.Get(cancelButton).onClick = HandleCancelButtonClick;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Subscribed only while enabled; OnDisable removes the same handler.
            IAPManager.Instance.OnPurchaseFinished += HandlePurchaseFinishedEvent;
        }

        protected virtual void OnDisable()
        {
            IAPManager.Instance.OnPurchaseFinished -= HandlePurchaseFinishedEvent;
        }

        public virtual void UpdateData(AbstractUnlockable newItem, string nextMenu)
		{
		    item = newItem;
			this.nextMenu = nextMenu;

			// item and nextMenu are set before the hooks run, so the derived InitializeItem and
			// UpdateMenuModeData can read them.
			InitializeItem();
			UpdateMenuModeData();
            UpdateBuffDisplay();
		}

		protected abstract void InitializeItem();

        public virtual void NavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            // Back navigation takes the same path as pressing cancel, via the button's OnClick
            // message.
            cancelButton.SendMessage("OnClick");
        }

        protected abstract void HandleBuyButtonClick(GameObject go);
        protected abstract void HandleCancelButtonClick(GameObject go);

        protected virtual void UpdateMenuModeData()
        {
        }

        protected virtual void UpdateBuffDisplay()
        {
			// By default the buff display is shown whenever one is assigned; derived classes may
			// override this.
			if (buffsDisplay)
			{
                buffsDisplay.SetActive(true);
            }
        }

        protected void OpenMoreCoinsMenu()
        {
            CameraFade.FadeIn(() =>
            {
                MenuManager.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), null, MenuDeactivationType.None);
                CameraFade.FadeOut();
            });
        }

        protected virtual void HandleAddCoinsClickEvent(GameObject go)
        {
            OpenMoreCoinsMenu();
        }

        protected virtual void HandlePurchaseFinishedEvent(bool success, string sku, bool restored)
        {
            // Reacts to a successful purchase of this item's SKU, whether bought or restored;
            // unpaid answers and purchases of other SKUs are ignored.
            if (success && item && item.IapItem && sku == item.IapItem.Sku)
            {
                CameraFade.FadeIn();
                var shopMenu = MenuManager.Instance.GetMenu("Shop");

                // If the shop is already active, only ShopBuy is closed and the shop is
                // reactivated with deactivation type None; otherwise the shop is activated with
                // Deactivate. Either way, ScrollToItem and the fade-out run after the swap, under
                // the fade started above.
                if (shopMenu && shopMenu.IsActive)
                {
                    MenuManager.Instance.DeactivateMenu("ShopBuy", () =>
                    {
                        MenuManager.Instance.ActivateMenu(shopMenu, null, MenuDeactivationType.None);
                        ScrollToItem();
                        CameraFade.FadeOut();
                    });
                }
                else
                {
                    MenuManager.Instance.ActivateMenu(shopMenu, () =>
                    {
                        ScrollToItem();
                        CameraFade.FadeOut();
                    }, MenuDeactivationType.Deactivate);
                }
            }
        }

        protected abstract void ScrollToItem();
		
        protected virtual void OnReturnedToPool()
        {
        }
    }
}
