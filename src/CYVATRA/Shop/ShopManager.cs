/*
 * Keeps static shop state shared across menus: the item meant for the ShopBuy menu, whether it is
 * shown as a tempt-to-buy offer, and the costume being tried out. Each Try... method picks an
 * item: a promotion deal, the next previewable pack, the most expensive tempt offer or the current
 * try-out. It stores that item in CurrentShopItem, turns on TemptBuyOfferMode, writes "ShopBuy"
 * into nextMenu and returns true; when nothing fits it returns false and leaves nextMenu
 * untouched. Try-outs are counted per calendar day in PlayerPrefs, and FinishTryOutCostume ends
 * the active one.
 */
namespace CYVATRA.Shop
{
    using elbeRo;
    using elbeRo.UI.Window;
    using CYVATRA;
    using CYVATRA.Game;
    using CYVATRA.Game.Costumes;
    using CYVATRA.GameLogic;
    using CYVATRA.Platform.IAP.Components;
    using CYVATRA.Shop.Packages;
    using CYVATRA.Shop.Packages.Unlockables;
    using CYVATRA.Show;
    using CYVATRA.UI;
    using CYVATRA.UI.Shop;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public static class ShopManager
    {
        private static CostumeItem currentTryOutCostume;

        public static AbstractUnlockable CurrentShopItem { get; set; }

        public static bool TemptBuyOfferMode { get; set; }

        /// <summary>
        /// Assigning a non-null costume counts one try-out and stamps the time; assigning null only
        /// clears it, so ending a try-out does not use up another.
        /// </summary>
        public static CostumeItem CurrentTryOutCostume
        {
            get
            {
                return currentTryOutCostume;
            }
            set
            {
                if (value != null)
                {
                    UsedTryOutAmount++;

                    LastTryOutTime = DateTime.Now;
                }

                currentTryOutCostume = value;
            }
        }

        /// <summary>
        /// Reading this resets the stored count to zero when the last try-out fell on an earlier
        /// day, so the getter writes PlayerPrefs as a side effect. Example: a try-out on day 365
        /// read on day 1 of the next year fails the day test but passes the year test, so the count
        /// resets.
        /// </summary>
        public static int UsedTryOutAmount
        {
            get
            {
                if (LastTryOutTime.DayOfYear < DateTime.Now.DayOfYear || LastTryOutTime.Year < DateTime.Now.Year)
                {
                    UsedTryOutAmount = 0;
                }

                return PlayerPrefs.GetInt("TryOutCount", 0);
            }

            set
            {
                PlayerPrefs.SetInt("TryOutCount", value);
            }
        }

        public static DateTime LastTryOutTime
        {
            get
            {
                // With nothing saved this parses DateTime.MinValue, whose year is earlier than any
                // current year, so the first read of the count always starts at zero.
                return DateTime.Parse(PlayerPrefs.GetString("LastTryOutTime", DateTime.MinValue.ToString()));
            }

            set
            {
                PlayerPrefs.SetString("LastTryOutTime", value.ToString());
            }
        }

        public static bool CanUseTryOut
        {
            get
            {
                // A TryOutsPerDay of -1 means unlimited; with a limit of 3, counts 0 to 2 allow
                // another try-out and 3 does not.
                return (UsedTryOutAmount < GameSettings.TryOutsPerDay) || (GameSettings.TryOutsPerDay == -1);
            }
        }

        /// <summary>
        /// Returns a costume the player does not own that beats the worn costume by the configured
        /// speed and air-time margins, or null when none qualifies.
        /// </summary>
        public static CostumeItem GetTryOutCostume(bool random = true, bool getRecommended = false)
        {
            float speed = CostumeManager.CurrentCostume.Speed;
            float airTime = CostumeManager.CurrentCostume.AirTime;

            List<CostumeItem> list;
            GameSettings.TryGetList("CostumeShop", out list);

            // Filter the list so we only have Costumes we can Try Out
            list.RemoveAll((c) => {
                // A costume is dropped when any one test holds: already shown as recommended (only
                // when getRecommended), not try-out capable, already tried, owned in any way,
                // being tried now, too slow or too low in air time. Example: worn speed 5 with a
                // speed threshold of 1 drops every costume slower than 6.
                return (getRecommended && c.WasShownAsRecommendedCostume) ||
                            (
                            (!c.CanTryOut || c.UsedTryOut || c.IsUnlocked || c.UnlockedByIAP || c.UnlockedExclusive ||
                            c == CurrentTryOutCostume ||
                            c.Speed < (speed + GameSettings.TryOutSpeedThreshold)) ||
                            c.AirTime < (airTime + GameSettings.TryOutAirtimeThreshold));
            });

            // While a try-out is active, candidates must also beat the tried costume strictly on
            // both speed and air time.
            if (CurrentTryOutCostume)
            {
                list.RemoveAll((c) => { return c.Speed <= CurrentTryOutCostume.Speed || c.AirTime <= CurrentTryOutCostume.AirTime; });
            }

            // Sort for speed so we have the best costume on top
            list.Sort((a, b) => { return (b.Speed).CompareTo(a.Speed); });

            if (list.Count > 0)
            {
                if (random)
                {
                    return list[UnityEngine.Random.Range(0, list.Count)];
                }
                else
                {
                    // The sort is descending, so index 0 holds the fastest candidate that passed
                    // the filters.
                    return list[0];
                }
            }

            return null;
        }

        /// <summary>
        /// A pending deal promotion takes precedence; if its deal has no target unlockable the
        /// method returns false without trying the pack rotation.
        /// </summary>
        public static bool TryShowPackPromotion(ref string nextMenu)
        {
            if (LocalPlayer.ShouldShowDealPromotion)
            {
                PromotionDealComponent dealComponent = LocalPlayer.CurrentDealPromotion.GetComponent<PromotionDealComponent>();
                AbstractUnlockable unlockable = dealComponent.TargetUnlockable;
                if (unlockable)
                {
                    nextMenu = "ShopBuy";

                    CurrentShopItem = unlockable;
                    TemptBuyOfferMode = true;

                    return true;
                }
            }
            else if (!GameSettings.AnyPromotionBought && LocalPlayer.ShouldShowPackPromotion)
            {

                List<BasicPackage> orderedItems = GameSettings.OrderedPromotionItems;

                // Walks the packs cyclically from the one after the last shown, checking Count - 1
                // entries, so the last-shown pack is skipped. Example: 4 packs and last index 2
                // give i = 3, 4, 5, which is indices 3, 0, 1. A single pack means the loop never
                // runs.
                for (int i = LocalPlayer.LastShownPromotionIndex + 1; i < LocalPlayer.LastShownPromotionIndex + orderedItems.Count; i++)
                {
                    int index = i % orderedItems.Count;

                    if (orderedItems[index].AllowPreview)
                    {
                        nextMenu = "ShopBuy";

                        CurrentShopItem = orderedItems[index];
                        TemptBuyOfferMode = true;

                        LocalPlayer.LastShownPromotionIndex = index;

                        return true;
                    }
                }
            }

            return false;
        }

        public static bool TryShowTemptBuy(ref string nextMenu)
        {
            List<CostumeItem> list;
            GameSettings.TryGetList("CostumeShop", out list);

            List<CostumeItem> offerList = list.FindAll((c) => { return c.CanBeTemptOffer; });

            if (offerList.Count > 0)
            {
                // Sorted ascending by coin price, so the last element taken below is the most
                // expensive tempt offer.
                offerList.Sort((a, b) => a.CoinPrice.CompareTo(b.CoinPrice));

                nextMenu = "ShopBuy";

                CurrentShopItem = offerList[offerList.Count - 1];
                (CurrentShopItem as CostumeItem).TemptBuyOfferShown = true;

                TemptBuyOfferMode = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the Try... methods, this opens ShopBuy itself behind a camera fade, and the fade
        /// back out waits until ShopBuy has finished activating.
        /// </summary>
        public static void ShowPromotionDealPreview()
        {
            PromotionDealComponent dealComponent = LocalPlayer.CurrentDealPromotion.GetComponent<PromotionDealComponent>();
            AbstractUnlockable unlockable = dealComponent.TargetUnlockable;
            if (unlockable)
            {
                CurrentShopItem = unlockable;
                TemptBuyOfferMode = true;

                CameraFade.FadeIn(() =>
                {
                    // An already open buy menu is closed at once so the activation below opens it
                    // afresh; the mode flag is set again after that close.
                    if (MenuManager.Instance.CurrentMenu is UIShopBuyMenu)
                    {
                        MenuManager.Instance.DeactivateMenuImmediately(MenuManager.Instance.CurrentMenu);

                        TemptBuyOfferMode = true;
                    }

                    MenuManager.Instance.ActivateMenu("ShopBuy", () => { CameraFade.FadeOut(); });
                });
            }
            else
            {
                Debug.LogWarning("Trying to open an incompatible IAP item as a promotion deal: " + dealComponent.DealItem.name);
            }
        }

        public static bool TryShowTryOutDiscount(ref string nextMenu)
        {
            if (CurrentTryOutCostume != null)
            {
                nextMenu = "ShopBuy";

                CurrentShopItem = CurrentTryOutCostume;
                TemptBuyOfferMode = true;

                return true;
            }

            return false;
        }

        public static void FinishTryOutCostume()
        {
            if (CurrentTryOutCostume)
            {
                // Marking the costume used before the reference is cleared keeps GetTryOutCostume
                // from offering it again. Clearing through the setter does not count a try-out.
                CurrentTryOutCostume.UsedTryOut = true;
                CurrentTryOutCostume = null;

                CostumeManager.SetCostume(CostumeManager.CurrentCostume);
            }
        }
    }
}
