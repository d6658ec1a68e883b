/*
 * Base for the shop menu, which shows one of three categories (outfits, powers, sales) at a time
 * and tracks the shown one in currentCategory. Activate clears every category and switches
 * straight to ActiveCategory; once the base activation completes, it may open the prize wheel
 * dialog. The back button picks a destination from the type of the previous menu, and system back
 * is routed through that same handler. While enabled, the menu listens for successful purchases,
 * which derived classes handle. ActivateMenuWithCategory sets ActiveCategory before activating, so
 * Activate opens on it.
 */
using System;
using elbeRo.Platform;
using CYVATRA.Events.IAP;
using CYVATRA.Game.Costumes;
using CYVATRA.Platform.IAP;
using CYVATRA.Level;
using CYVATRA.Shop.Packages;
using CYVATRA.UI.Dialogues.PrizeWheel;
using CYVATRA.UI.Menu;
using elbeRo.EventSystems;
using elbeRo.Localization;
using elbeRo.Singleton;
using elbeRo.UI;
using CYVATRA.Shop;
using CYVATRA.World;
using CYVATRA.Platform;
using elbeRo.UI.Window;
using UnityEngine;
using elbeRo.AssetVerifier.Attributes;

namespace CYVATRA.UI.Shop
{
    using Menu = elbeRo.UI.Window.Menu;

    public abstract class AbstractShopMenu : UIMDSMenu
    {
        [SerializeField, VerifyNotNull, Header("Buttons")]
		private GameObject backButton;
		[SerializeField, VerifyNotNull]
		private GameObject addCoinsButton;

        [SerializeField, VerifyNotNull]
        protected ShopCategory outfits;
		[SerializeField, VerifyNotNull]
		protected ShopCategory powers;
		[SerializeField, VerifyNotNull]
		protected ShopCategory sales;
        
	    private ShopCategory currentCategory;

		/// <summary>
		/// Read by Activate, so it must be set before activation to choose the opening tab; Awake
		/// sets Outfits as the default.
		/// </summary>
		public ShopCategoryType ActiveCategory { get; set; }

        #region Awake, OnEnable, OnDisable

        protected override void Awake()
        {
            base.Awake();

			UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
			UIEventListener.Get(addCoinsButton).onClick = HandleAddCoinsClickEvent;

			UIEventListener.Get(outfits.Button.gameObject).onClick = HandleOutfitsButtonClickEvent;
			UIEventListener.Get(powers.Button.gameObject).onClick = HandlePowersButtonClickEvent;
			UIEventListener.Get(sales.Button.gameObject).onClick = HandleSalesButtonClickEvent;

			ActiveCategory = ShopCategoryType.Outfits;
        }

		public override void Activate(Action onComplete)
		{
            // DeactivateCategories clears currentCategory, so the following switch always
            // activates the target, even if it was the previous tab; true makes the switch
            // immediate.
            DeactivateCategories();
			SwitchToCategory(ActiveCategory, true);

			base.Activate(() =>
			{
                if (onComplete != null)
                {
                    onComplete();
                }

			    // The wheel is offered when it is available, or when a free spin is flagged and
			    // the bundle version differs from the last stored one. In either case it is shown
			    // only if costume item 5 is unlocked.
			    var isOutfitUnlocked = CostumeDatabase.GetCostumeItem(5).IsUnlocked;
			    var isEnableGame = CheckIfUpdated();

			    if (UIPrizeWheelDialog.IsWheelAvailable() || (PlayerPrefsManager.GetBool(PrizeWheelReward.FreeSpinAvailableKey) && isEnableGame))
			    {
                    if (isOutfitUnlocked)
                    {
                        // Storing the current version makes CheckIfUpdated false until the version
                        // changes, so the free-spin route fires at most once per version. The
                        // dialog receives the stored login bonus day, or 1 if none is stored.
                        PlayerPrefsManager.SetString("PrizeWheel.LastVersion", RuntimePlayerSettings.BundleVersion);
                        PlayerPrefsManager.SetBool(PrizeWheelReward.FreeSpinButtonActiveKey, true);
                        var day = PlayerPrefsManager.GetInt("DailyLoginBonus.Day", 1);
                        UIPrizeWheelDialog.Instance.Show(day);
                    }
			    }
			});
		}

		protected override void OnEnable()
		{
			base.OnEnable();
            // The listener added here is removed in OnDisable, so the subscription lasts only
            // while the menu is enabled.
            EventSystem.Instance.AddListener<PurchaseSucceededEvent>(HandlePurchaseSucceeded);
		}

		protected virtual void OnDisable()
		{
			DeactivateCategories();
            EventSystem.Instance.RemoveListener<PurchaseSucceededEvent>(HandlePurchaseSucceeded);
		}

        #endregion Awake, OnEnable, OnDisable

        #region UI Events

        private void HandleBackButtonClickEvent(GameObject go)
        {
            var previousMenu = MenuManager.Instance.GetPreviousMenu(this);
            var backToMenu = string.Empty;
            
            // From world select, level select or the main menu, the menu returns there, addressed
            // by that menu's object name.
            if (previousMenu is UIWorldSelectionMenu || previousMenu is UILevelSelectMenu || previousMenu is UIMainMenu)
            {
                backToMenu = previousMenu.name;
            }
            else if (previousMenu is CYVATRA.LevelEditor.UI.ListingsMenu)
            {
                // From the listings menu, back leads to the LevelEditorCreate menu.
                backToMenu = "LevelEditorCreate";
            }
            else if ((previousMenu is AbstractShopMenu) || (previousMenu is CYVATRA.Game.DressUp.UI.DressUpMenu))
            {
                // From another shop or the dress-up menu, history is walked back to the nearest
                // level, world or listings menu instead of returning to that menu.
                backToMenu = GetPreviousLevelOrWorldMenu(this).name;
            }
            else	
            {
                // Otherwise, a pending world unlock or a just-finished level leads to world
                // selection and clears the finished flag, so it is consumed once; anything else
                // leads to level select.
                if(WorldManager.HasPendingUnlockWorld || LevelManager.LastLevelFinished)
                {
                    LevelManager.LastLevelFinished = false;
                    backToMenu = "WorldSelection";
                }
                else
                {
                	backToMenu = "LevelSelect";
                }
            }

            MenuManager.Instance.ActivateMenu(backToMenu);
        }

        /// <summary>
        /// Walks back through menu history recursively, starting from the given menu itself. It
        /// stops at the first level select, world select or listings menu, or at a null menu, and
        /// then falls back to the WorldSelection menu. E.g. for the history LevelSelect, DressUp,
        /// Shop: Shop and DressUp don't match, so LevelSelect is returned.
        /// </summary>
        private Menu GetPreviousLevelOrWorldMenu(Menu menu)
        {
            Menu res = null;

            if (menu is UILevelSelectMenu || menu is UIWorldSelectionMenu || menu is CYVATRA.LevelEditor.UI.ListingsMenu)
            {
                return menu;
            }

            if (menu != null)
            {
                res = GetPreviousLevelOrWorldMenu(MenuManager.Instance.GetPreviousMenu(menu));
            }

            return res != null ? res : MenuManager.Instance.GetMenu("WorldSelection");
        }

        private void HandleAddCoinsClickEvent(GameObject go)
        {
            OpenMoreCoinsMenu();
        }

        protected void OpenMoreCoinsMenu()
        {
            CameraFade.FadeIn(() =>
            {
                MenuManager.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu(), null, MenuDeactivationType.None);
                CameraFade.FadeOut();
            });
        }

        #endregion UI Events

        private void HandleOutfitsButtonClickEvent(GameObject go)
        {
            SwitchToCategory(ShopCategoryType.Outfits);
        }

        private void HandlePowersButtonClickEvent(GameObject go)
        {
            SwitchToCategory(ShopCategoryType.Powers);
        }

        private void HandleSalesButtonClickEvent(GameObject go)
        {
			SwitchToCategory(ShopCategoryType.Sale);
        }

        protected void DeactivateCategories()
        {
            // All three categories are hidden immediately and currentCategory is cleared, so the
            // next SwitchToCategory treats any target as new.
            outfits.Deactivate(null, true);
            powers.Deactivate(null, true);
            sales.Deactivate(null, true);
            currentCategory = null;
        }

        protected void UpdateCategories()
        {
            outfits.CategoryGrid.UpdateData();
            powers.CategoryGrid.UpdateData();
            sales.CategoryGrid.UpdateData();
        }

        protected void SwitchToCategory(ShopCategoryType categoryType, bool immediately = false)
        {
            ShopCategory newCategory = null;

            // An unrecognised type leaves newCategory null, so the current category is deactivated
            // and none is shown.
            switch (categoryType)
            {
                case ShopCategoryType.Outfits:
                    newCategory = outfits;
                    break;
                case ShopCategoryType.Powers:
                    newCategory = powers;
                    break;
                case ShopCategoryType.Sale:
                    newCategory = sales;
                    break;
            }

            // The cast to object makes this a plain reference comparison; selecting the
            // already-current category does nothing.
            if ((object)currentCategory != newCategory)
            {
                if (currentCategory != null)
                {
                    currentCategory.Deactivate(null, immediately);
                }

                currentCategory = newCategory;

                if (currentCategory != null)
                {
                    currentCategory.Activate(null, immediately);
                }
            }
        }

        private bool CheckIfUpdated()
        {
            // True when the running bundle version differs from the stored one; with nothing
            // stored, the comparison is against "1.0.0".
            return RuntimePlayerSettings.BundleVersion != PlayerPrefsManager.GetString("PrizeWheel.LastVersion", "1.0.0");
        }

        protected virtual void HandlePurchaseSucceeded(PurchaseSucceededEvent @event)
        {
        }
        
	    protected override void HandleNavigateBack(Menu previousMenu)
        {
            // Sends OnClick to the back button, so system back reaches HandleBackButtonClickEvent
            // through the button's UIEventListener.
            backButton.SendMessage("OnClick");
        }

		public static void ActivateMenuWithCategory(ShopCategoryType categoryType, System.Action completed = null)
		{
            // The menu registered as Shop must be an AbstractShopMenu, otherwise the as-cast
            // yields null. ActiveCategory is set before activation so that Activate opens that
            // tab.
            var shopMenu = MenuManager.Instance.GetMenu("Shop") as AbstractShopMenu;
            shopMenu.ActiveCategory = categoryType;
			MenuManager.Instance.ActivateMenu(shopMenu, () =>
			{
				if (completed != null)
				{
					completed();
				}
			}, MenuDeactivationType.Deactivate);
		}
    }
}
