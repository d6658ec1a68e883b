/*
 * Shows one costume with its stats and price, and offers three ways to get it: an IAP purchase,
 * coins, or a free try-out after a rewarded video. InitializeItem dresses the spawner in the
 * costume. UpdateData then fills the try-out panel and the price when the item is a costume. In
 * tempt-buy offer mode the preview instead shows the try-out discount, hides the video and
 * add-coins buttons, and makes cancel go to nextMenu. Disabling the preview in that mode ends the
 * current try-out.
 */
using elbeRo;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.Localization;
using elbeRo.Singleton;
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
using CYVATRA.UI.Dialogues;
using CYVATRA.World;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
    using Menu = elbeRo.UI.Window.Menu;

	public class SingleCostumePreview : AbstractPreviewContainer
	{
		[VerifyNotNull]
		[SerializeField]
		private UILabel costsLabel;
		[SerializeField]
		[VerifyNotNull]
		private DolphinSpawner costumeRoot;
		[VerifyNotNull]
		[SerializeField]
		protected GameObject addCoinsButton;
		[VerifyNotNull]
		[SerializeField]
		protected GameObject rewardedVideoButton;

		[Header("Try Out Data")]
		[SerializeField]
		[VerifyNotNull]
		private GameObject tryOutButton;
		[VerifyNotNull]
		[SerializeField]
		private UILabel tryOutDiscountLabel;
		[VerifyNotNull]
		[SerializeField]
		private UILabel tryOutDiscountPriceLabel;
		[SerializeField]
		[VerifyNotNull]
		private GameObject tryOutDiscountStroke;
		[SerializeField]
		[VerifyNotNull]
		private GameObject tryOutMessageLabel;

		private Animator cachedAnimator;
		/// <summary>
		/// Set only when the item is a CostumeItem; null-checked before most uses.
		/// </summary>
		private CostumeItem costume;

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

		protected override void Awake()
		{
			base.Awake();

			// The try-out and add-coins buttons are wired here; buy and cancel come through the
			// base class overrides.
			UIEventListener.Get(tryOutButton).onClick = HandleTryOutButtonClickEvent;
			UIEventListener.Get(addCoinsButton).onClick = HandleAddCoinsClickEvent;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			// Runs however the preview closes, so the try-out ends even without a purchase.
			if (ShopManager.TemptBuyOfferMode)
			{
				ShopManager.FinishTryOutCostume();
			}
		}

		public override void UpdateData(AbstractUnlockable newItem, string nextMenu)
		{
			base.UpdateData(newItem, nextMenu);

			if (costume)
			{
				UpdateTryOutData();
				UpdatePriceData();
			}
		}

		protected override void InitializeItem()
		{
			if (item is CostumeItem)
			{
				costume = item as CostumeItem;
				costumeRoot.SetCostume(costume.CostumeId);
			}
		}

		private void UpdatePriceData()
		{
			string text = string.Empty;

			// The store price is shown only while the store is connected; otherwise the button
			// keeps the localized buy text. The coin cost label is hidden for IAP costumes.
			if (costume.UnlockedByIAP && IAPManager.Instance.IsConnected)
			{
				IAPManager.Instance.GetPrice(costume.IapItem.Sku, out text);
				buyButtonLabel.text = text;
			}
			else
			{
				buyButtonLabel.text = string.IsNullOrEmpty(buyButtonLoca.LocaID) ? Localizer.Get("Buy") : buyButtonLoca.LocalizedString;
			}

			costsLabel.text = costume.CoinPrice.ToString();
			NGUITools.SetActive(costsLabel.gameObject, !costume.UnlockedByIAP);

			// Also hidden in tempt-buy offer mode.
			NGUITools.SetActive(removesAdsLabel.gameObject, costume.UnlockedByIAP && !AdsManager.AllAdsDisabled && !ShopManager.TemptBuyOfferMode && GameSettings.EnableRemoveAds);
		}

		protected override void UpdateBuffDisplay()
		{
			base.UpdateBuffDisplay();

			if (costume)
			{
				// Both labels take the costume's values, formatted as whole percentages, and both
				// use GetSpeedLabelColor.
				airtimeLabel.text = string.Format("{0:P0}", costume.AirTime);
				airtimeLabel.color = costume.GetSpeedLabelColor;

				speedLabel.text = string.Format("{0:P0}", costume.Speed);
				speedLabel.color = costume.GetSpeedLabelColor;
			}
		}

		protected override void UpdateMenuModeData()
		{
			base.UpdateMenuModeData();

			NGUITools.SetActive(rewardedVideoButton, !ShopManager.TemptBuyOfferMode);
			NGUITools.SetActive(addCoinsButton, !ShopManager.TemptBuyOfferMode);
		}

		private void UpdateTryOutData()
		{
			// A missing try-out level hides the try-out button.
			RegularLevelData lvl = LevelManager.GetTryOutLevel();

			// Needs a current try-out costume, but does not compare it with this costume.
			bool temptModeActive = ShopManager.TemptBuyOfferMode && costume && ShopManager.CurrentTryOutCostume;

			// The button needs an unused, eligible try-out, a rewarded video ready, and normal
			// shop mode.
			bool showTryOut = costume && !costume.UsedTryOut &&
				costume.CanTryOut &&
				AdsManager.HasRewardedVideo() &&
				!ShopManager.TemptBuyOfferMode;
			showTryOut = showTryOut && lvl != null;

			NGUITools.SetActive(tryOutButton, showTryOut);

			NGUITools.SetActive(tryOutDiscountLabel.gameObject, temptModeActive);
			NGUITools.SetActive(tryOutDiscountPriceLabel.gameObject, temptModeActive);
			NGUITools.SetActive(tryOutDiscountStroke, temptModeActive);
			NGUITools.SetActive(tryOutMessageLabel, temptModeActive);

			if (ShopManager.TemptBuyOfferMode && costume && ShopManager.CurrentTryOutCostume)
			{
				tryOutDiscountLabel.text = string.Format("-{0:P0}", GameSettings.TryOutCostumeDiscount);
				// For example, a 1000-coin costume with a discount of 0.25 shows "-25%" and 750. A
				// price of 999 gives 749.25, which is rounded to 749.
				tryOutDiscountPriceLabel.text = Mathf.RoundToInt(costume.CoinPrice * (1.0f - GameSettings.TryOutCostumeDiscount)).ToString();
			}
		}

		private void BuyWithCoins()
		{
			if (costume)
			{
				// The try-out costume is flagged for the discount before the affordability check
				// and the buy.
				if (ShopManager.TemptBuyOfferMode && ShopManager.CurrentTryOutCostume != null)
				{
					ShopManager.CurrentTryOutCostume.UseTryOutDiscount = true;
				}

				if (!costume.CanAfford)
				{
					// When coins fall short, an active deal promotion is offered first; otherwise
					// the more-coins menu opens.
					if (LocalPlayer.DealPromotionActive)
					{
						ShopManager.ShowPromotionDealPreview();
					}
					else
					{
						OpenMoreCoinsMenu();
					}
				}
				else
				{
					CameraFade.FadeIn();

					// The purchase itself is delegated to the ShopGrid of the reactivated shop,
					// found among inactive children too. FadeOut is called right after the
					// activation request, not in its callback.
					MenuManager.Instance.DeactivateMenu("ShopBuy", () =>
					{
						MenuManager.Instance.ActivateMenu("Shop", () =>
						{
							if (MenuManager.Instance.CurrentMenu)
							{
								ShopGrid shopGrid = MenuManager.Instance.CurrentMenu.GetComponentsInChildren<ShopGrid>(true).FirstOrDefault();

								if (shopGrid && costume)
								{
									shopGrid.Buy(costume);
								}
							}
						}, MenuDeactivationType.Deactivate);

						CameraFade.FadeOut();
					});
				}
			}
		}

		private void HandleTryOutButtonClickEvent(GameObject go)
		{
			// Nothing happens if no rewarded video is available at click time.
			if (AdsManager.HasRewardedVideo())
			{
				// Show a parental gate if needed
				UIParentalGate.Instance.ShowIOS("TryOutfitVideo", onSuccess: () =>
				{
					Action<bool> onVideoAdCompleted = success =>
					{
						if (success)
						{
							// The costume is recorded as the try-out costume before the level
							// starts, so it is set when the level begins.
							ShopManager.CurrentTryOutCostume = costume;

							RegularLevelData levelData = LevelManager.GetTryOutLevel();

							Debug.Log("Start Try Out. Costume: " + costume.CostumeName + " Level: " + levelData.name);

							// Closes the shop and switches to the try-out level's world before
							// starting that level.
							MenuManager.Instance.DeactivateMenu("Shop");
							WorldManager.CurrentWorld = levelData.World;
							LevelManager.StartLevel(levelData);
						}
					};

					Dictionary<string, object> paramDict = new Dictionary<string, object>();
					paramDict.Add("location", "Try Out Costume");

					// The completion callback receives whether the video succeeded; only success
					// starts the try-out.
					AdsManager.ShowRewardedVideo(onVideoAdCompleted, AdLocation.General, overrideParentalGate: false, paramDict: paramDict, chargeItAnyway: true); 
				});
			}
		}

		protected override void HandleBuyButtonClick(GameObject go)
		{
			// IAP costumes go through the parental gate; all others are paid in coins.
			if (costume.UnlockedByIAP)
			{
				IAPManager.Instance.PurchaseItemParentalGate(costume.IapItem.Sku);
			}
			else
			{
				BuyWithCoins();
			}
		}

		protected override void HandleCancelButtonClick(GameObject go)
		{
			// Unlike the pack preview, no tween-out is started here.
			if (ShopManager.TemptBuyOfferMode)
			{
				MenuManager.Instance.ActivateMenu(nextMenu);
			}
			else
			{
				MenuManager.Instance.NavigateBack();
			}
		}

		protected override void ScrollToItem()
		{
			Menu shopMenu = MenuManager.Instance.GetMenu("Shop");
			ShopGrid shopGrid = shopMenu.GetComponentInChildren<ShopGrid>();

			if (shopGrid != null)
			{
				ShopItem shopItem = null;

				// The grid item is looked up by CostumeId. It is scrolled to and selected only if
				// found.
				shopItem = shopGrid.GetItem(costume.CostumeId);
				
				if (shopItem)
				{
					shopGrid.ScrollTo(shopItem, true);
					shopGrid.SelectItem(shopItem);
				}
			}
		}
	}
}
