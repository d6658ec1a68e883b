/*
 * Fills a shop preview for a costume package, choosing between the package's own price and timer
 * or those of the active deal promotion. InitializeItem keeps the item as a BasicPackage when it
 * is one, and UpdateData does nothing further unless package is set. It then fills the costumes,
 * name, prices and promotion panel, and subscribes HandleTimerUpdate to whichever timer applies.
 * Each tick refreshes the countdown, and when time runs out the preview unsubscribes and clicks
 * its own cancel button. A paid purchase-finished event for the matching SKU returns to the shop
 * and scrolls to the pack, and OnReturnedToPool drops the timer subscriptions.
 */
using elbeRo;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.Transition;
using elbeRo.UI.Window;
using CYVATRA.Ads;
using CYVATRA.Game;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.iOS.Analytics;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages.Unlockables;
using System.Collections.Generic;
using UnityEngine;
using System;
using CYVATRA.Shop.Packages;

namespace CYVATRA.UI.Shop
{
    using Menu = elbeRo.UI.Window.Menu;

	public class CostumePackPreview : AbstractPreviewContainer
	{
		[VerifyNotNull]
		[SerializeField]
		protected DolphinSpawner[] costumeRoots;
		[VerifyNotNull]
		[SerializeField]
		protected UILabel packageNameLabel;

		[VerifyNotNull]
		[SerializeField]
		[Header("Timer Data")]
		protected GameObject durationContainer;
		[VerifyNotNull]
		[SerializeField]
		protected UILabel durationLabel;

		[SerializeField]
		[VerifyNotNull]
		[Header("Price Data")]
		protected GameObject priceContainer;
		[VerifyNotNull]
		[SerializeField]
		protected UILabel originalPriceLabel;
		[VerifyNotNull]
		[SerializeField]
		protected UILabel discountedPriceLabel;

		[SerializeField]
		[Header("Promotion Deal Data")]
		[VerifyNotNull]
		protected GameObject promotionDataContainer;
		[VerifyNotNull]
		[SerializeField]
		protected GameObject promotionTimerContainer;
		[VerifyNotNull]
		[SerializeField]
		protected UILabel promotionTimerLabel;
		[SerializeField]
		[VerifyNotNull]
		protected UILabel promotionOriginalPriceLabel;
		[VerifyNotNull]
		[SerializeField]
		protected UILabel promotionDealPriceLabel;

		/// <summary>
		/// Set only when the item is a BasicPackage; read by every update step below.
		/// </summary>
		protected BasicPackage package;

		/// <summary>
		/// True when the running deal promotion targets this package's SKU. It selects the timer,
		/// the price panel and the SKU that is bought.
		/// </summary>
		protected bool promotionDealMode;

		private Animator cachedAnimator;

		/// <summary>
		/// Looks up the Animator on first read and caches it; the setter replaces the cached one.
		/// </summary>
		protected Animator CachedAnimator
		{
			get
			{
				if (cachedAnimator == null)
				{
					cachedAnimator = GetComponent<Animator>();
				}
				return cachedAnimator;
			}
			set
			{
				cachedAnimator = value;
			}
		}

		public sealed override void UpdateData(AbstractUnlockable newItem, string nextMenu)
		{
			base.UpdateData(newItem, nextMenu);

			if (package)
			{
				// Requires an IAP item on the package, an active promotion and matching SKUs; a
				// package without an IAP item is never in promotion mode.
				promotionDealMode = package.IapItem && LocalPlayer.DealPromotionActive && LocalPlayer.CurrentDealPromotionTarget.Sku == this.package.IapItem.Sku;

				SpawnPackageItems();
				UpdatePackageData();
				UpdatePriceData();
				UpdatePromotionData();

				// The promotion timer takes precedence, so only one timer is ever subscribed. The
				// immediate call fills the label before the first tick.
				if (promotionDealMode)
				{
					LocalPlayer.DealPromotionTimer.OnTimerInterval += HandleTimerUpdate;
					HandleTimerUpdate();
				}
				else if (package.HasDuration)
				{
					// Fills the label first; the subscription happens only if the package has a
					// Timer after that call.
					HandleTimerUpdate();

					if (package.Timer != null)
					{
						package.Timer.OnTimerInterval += HandleTimerUpdate;
					}
				}
			}
		}

		protected override void InitializeItem()
		{
			if (item is BasicPackage)
			{
				package = item as BasicPackage;
			}
		}

		/// <summary>
		/// Routes every tick to the promotion or package countdown; a package with no duration left
		/// is ignored.
		/// </summary>
		private void HandleTimerUpdate()
		{
			if (promotionDealMode)
			{
				UpdatePromotionTimer();
			}
			else
				if (package.HasDurationLeft)
			{
				UpdatePackageTimer();
			}
		}

		protected virtual void UpdatePromotionTimer()
		{
			promotionTimerContainer.SetActive(LocalPlayer.DealPromotionActive);

			promotionTimerLabel.text = LocalPlayer.DealRemainingTime.ToDayTimeString();

			// At zero or less it unsubscribes before closing, so the tick cannot close the preview
			// twice. It then sends OnClick to the cancel button as if the player had pressed it.
			if (LocalPlayer.DealRemainingTime.TotalSeconds <= 0.0)
			{
				LocalPlayer.DealPromotionTimer.OnTimerInterval -= HandleTimerUpdate;
				cancelButton.SendMessage("OnClick");
			}
		}

		protected virtual void UpdatePackageTimer()
		{
			// The container stays visible only while duration remains.
			durationContainer.SetActive(package.HasDurationLeft);

			TimeSpan timeSpan;

			if (package.TryGetDurationLeftOrStartTimer(out timeSpan))
			{
				durationLabel.text = timeSpan.ToDayTimeString();

				// Once the duration is used up, unsubscribe and close, as for the promotion timer.
				if (!package.HasDurationLeft)
				{
					package.Timer.OnTimerInterval -= HandleTimerUpdate;
					cancelButton.SendMessage("OnClick");
				}
			}
		}

		protected virtual void SpawnPackageItems()
		{
			// Costumes are paired with roots by index. With three roots and two costumes, the
			// third root is untouched, and costumes beyond the last root are not shown. Null roots
			// are skipped.
			List<AbstractUnlockable> costumeItems = package.Unlockables.FindAll(u => u is CostumeItem);

			for (int i = 0; i < costumeRoots.Length; i++)
			{
				if (costumeRoots[i] && costumeItems.Count > i)
				{
					costumeRoots[i].SetCostume((costumeItems[i] as CostumeItem).CostumeId);
				}
			}
		}

		protected virtual void UpdatePackageData()
		{
			// PackageName is used as a localization key.
			packageNameLabel.text = Localizer.Get(package.PackageName);

			durationContainer.SetActive(package.HasDuration);
		}

		protected virtual void UpdatePriceData()
		{
			string price = string.Empty;
			// GetPrice writes the store's localized price string into price. The original-price
			// SKU gives the struck price and the package SKU gives the price actually charged. A
			// package without an IAP item has no price to show.
			if (package.IapItem)
			{
				IAPManager.Instance.GetPrice(package.IapItem.OriginalPriceSku, out price);
				originalPriceLabel.text = price;

				IAPManager.Instance.GetPrice(package.IapItem.Sku, out price);
				discountedPriceLabel.text = price;
			}

			// Falls back to the "Buy" key when no localization ID is set on the button.
			buyButtonLabel.text = string.IsNullOrEmpty(buyButtonLoca.LocaID) ? Localizer.Get("Buy") : buyButtonLoca.LocalizedString; 

			// Shown only when ads are not already all disabled and the remove-ads setting is on.
			NGUITools.SetActive(removesAdsLabel, package && !AdsManager.AllAdsDisabled && GameSettings.EnableRemoveAds);
		}

		protected virtual void UpdatePromotionData()
		{
			// The promotion panel and the regular price panel are mutually exclusive. The buy
			// label is hidden in promotion mode because the deal price labels take its place.
			promotionDataContainer.SetActive(promotionDealMode);
			priceContainer.SetActive(!promotionDealMode);

			buyButtonLabel.cachedGameObject.SetActive(!promotionDealMode);

			promotionOriginalPriceLabel.cachedGameObject.SetActive(promotionDealMode);
			promotionDealPriceLabel.cachedGameObject.SetActive(promotionDealMode);

			if (promotionDealMode)
			{
				string text = string.Empty;
				// Promotion prices come from the current deal's SKUs, not the package's IAP item.
				IAPManager.Instance.GetPrice(LocalPlayer.CurrentDealPromotion.OriginalPriceSku, out text);
				promotionOriginalPriceLabel.text = text;

				IAPManager.Instance.GetPrice(LocalPlayer.CurrentDealPromotion.Sku, out text);
				promotionDealPriceLabel.text = text;
			}
		}

		protected override void UpdateBuffDisplay()
		{
			base.UpdateBuffDisplay();

			if (buffsDisplay)
			{
				// Fixed 1.1 for every pack, formatted as a whole percentage such as 110% and
				// highlighted yellow.
				airtimeLabel.text = string.Format("{0:P0}", 1.1f);
				airtimeLabel.color = Color.yellow;

				speedLabel.text = string.Format("{0:P0}", 1.1f);
				speedLabel.color = Color.yellow;
			}
		}

		/// <summary>
		/// In tempt-buy offer mode the preview moves on to nextMenu; otherwise it goes back in the
		/// menu history.
		/// </summary>
		protected override void HandleCancelButtonClick(GameObject go)
		{
			this.TweenOut();

			if (ShopManager.TemptBuyOfferMode)
			{
				MenuManager.Instance.ActivateMenu(nextMenu);
			}
			else
			{
				MenuManager.Instance.NavigateBack();
			}
		}

		protected override void HandleBuyButtonClick(GameObject go)
		{
			// Buys the deal SKU in promotion mode, otherwise the package SKU, both through the
			// parental gate; a package without an IAP item has nothing to buy.
			if (promotionDealMode)
			{
				IAPManager.Instance.PurchaseItemParentalGate(LocalPlayer.CurrentDealPromotion.Sku);
			}
			else if (package.IapItem)
			{
				IAPManager.Instance.PurchaseItemParentalGate(package.IapItem.Sku);
			}
		}

		protected override void HandlePurchaseFinishedEvent(bool success, string sku, bool restored)
		{
			if (item && item.IapItem)
			{
				// Unpaid answers and events for other SKUs are ignored. && binds tighter than ||, so
				// each mode is checked against its own SKU.
				if (success && (!promotionDealMode && sku == item.IapItem.Sku ||
				   promotionDealMode && sku == LocalPlayer.CurrentDealPromotion.Sku))
				{
					CameraFade.FadeIn();

					Menu shopMenu = MenuManager.Instance.GetMenu("Shop");

					// If the shop is open, ShopBuy is closed and the shop is reactivated;
					// otherwise the shop is activated with deactivation of the current menu. In
					// both cases the fade-out waits until the scroll has run.
					if (shopMenu && shopMenu.IsActive)
					{
						MenuManager.Instance.DeactivateMenu("ShopBuy", () =>
						{
							MenuManager.Instance.ActivateMenu(shopMenu);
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
		}

		protected override void ScrollToItem()
		{
			Menu shopMenu = MenuManager.Instance.GetMenu("Shop");
			ShopGrid shopGrid = shopMenu.GetComponentInChildren<ShopGrid>();

			if (shopGrid != null)
			{
				// The grid receives the bought package itself.
				shopGrid.OnPackItemBought(package);
			}
		}

		protected override void OnReturnedToPool()
		{
			base.OnReturnedToPool();

			// Removes both possible subscriptions so a pooled instance stops getting ticks for a
			// package it no longer shows.
			if (package && package.Timer != null)
			{
				package.Timer.OnTimerInterval -= HandleTimerUpdate;
			}

			if (promotionDealMode)
			{
				LocalPlayer.DealPromotionTimer.OnTimerInterval -= HandleTimerUpdate;
			}
		}
	}
}
