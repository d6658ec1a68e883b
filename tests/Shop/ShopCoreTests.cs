// The shop core through the shipped settings (Resources/GameSettings.json and its costume list):
// costumes, try-outs, tempt offers, packages, limited offers, money names and settings lookups.
using System;
using System.Collections.Generic;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using elbeRo.Database;
using elbeRo.Platform;
using elbeRo.UI.Window;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;
using Xunit;

namespace Tests.Shop
{
    /// <summary>
    /// There is no Dispose; the constructor resets the static costume and shop state and wipes
    /// PlayerPrefs before each test.
    /// </summary>
    public class ShopCoreTests : Host
    {
        private static CostumeItem Costume(int id) => CostumeDatabase.GetCostumeItem(id);

        public ShopCoreTests()
        {
            // Reflection clears the private static cached costume, so CurrentCostume reloads from
            // prefs in every test.
            typeof(CostumeManager).GetField("currentCostume", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            ShopManager.CurrentTryOutCostume = null;
            PlayerPrefs.DeleteAll();
        }

        [Fact]
        public void CurrentCostumeLoadsTheSavedIdAndSetCostumeSavesAndRaisesTheChange()
        {
            // The cache was cleared, so the first access reads the saved id 2.
            PlayerPrefs.SetInt("SelectedCostume", 2);
            Assert.Same(Costume(2), CostumeManager.CurrentCostume);

            CostumeItem changed = null;
            // The handler is detached right after SetCostume, so only this call's change is
            // caught.
            Action<CostumeItem> handler = c => changed = c;
            CostumeManager.OnCostumeChanged += handler;
            CostumeManager.SetCostume(1);
            CostumeManager.OnCostumeChanged -= handler;

            Assert.Same(Costume(1), changed);
            Assert.Equal(1, PlayerPrefs.GetInt("SelectedCostume"));
        }

        [Fact]
        public void BoughtCostumesLeaveOutTheInitiallyOwnedOne()
        {
            // With prefs wiped, nothing counts as bought; unlocking costume 1 makes the count 1.
            Assert.Equal(0, CostumeManager.NumBoughtCostumes);
            Costume(1).IsUnlocked = true;
            Assert.Equal(1, CostumeManager.NumBoughtCostumes);
        }

        [Fact]
        public void NewCostumeIsThePriciestAffordableLockedOneOrNull()
        {
            // With no coins nothing is affordable, so the answer is null. With 500 coins costume 2
            // wins over costume 1, and once 2 is owned costume 1 is next.
            Assert.Null(CostumeManager.GetNewCostume());
            LocalPlayer.AddCredits(500, MoneyType.Coin, PlayerDataUpdateReasons.IAP, "test");
            Assert.Same(Costume(2), CostumeManager.GetNewCostume());
            Costume(2).IsUnlocked = true;
            Assert.Same(Costume(1), CostumeManager.GetNewCostume());
        }

        [Fact]
        public void TryOutPicksTheFastestBetterCostumeCountsTheDayAndEnds()
        {
            // While wearing costume 0, the non-random pick is costume 2.
            CostumeManager.SetCostume(0);
            CostumeItem tryOut = ShopManager.GetTryOutCostume(random: false);
            Assert.Same(Costume(2), tryOut);

            // Setting a try-out counts one use for the day, still within the limit. The discount
            // step then changes the next menu from Level to ShopBuy.
            ShopManager.CurrentTryOutCostume = tryOut;
            Assert.Equal(1, ShopManager.UsedTryOutAmount);
            Assert.True(ShopManager.CanUseTryOut);
            string nextMenu = "Level";
            Assert.True(ShopManager.TryShowTryOutDiscount(ref nextMenu));
            Assert.Equal("ShopBuy", nextMenu);

            // While a try-out is running, no other one is offered.
            Assert.Null(ShopManager.GetTryOutCostume(random: false));
            // Finishing marks costume 2 as tried and clears the current try-out, so the next pick
            // falls to costume 1.
            ShopManager.FinishTryOutCostume();
            Assert.True(tryOut.UsedTryOut);
            Assert.Null(ShopManager.CurrentTryOutCostume);
            Assert.Same(Costume(1), ShopManager.GetTryOutCostume(random: false));
        }

        [Fact]
        public void TryOutsRunOutAtTheDailyLimitAndResetOnALaterDay()
        {
            // The count at the daily limit blocks further try-outs only while the last use is
            // today. Moving it to yesterday allows them again without touching the count.
            PlayerPrefs.SetInt("TryOutCount", GameSettings.TryOutsPerDay);
            ShopManager.LastTryOutTime = DateTime.Now;
            Assert.False(ShopManager.CanUseTryOut);
            ShopManager.LastTryOutTime = DateTime.Now.AddDays(-1);
            Assert.True(ShopManager.CanUseTryOut);
        }

        [Fact]
        public void TemptBuyOffersThePriciestMarkedCostumeOnce()
        {
            string nextMenu = "Level";
            // The first tempt offer is costume 3 and turns on offer mode. The second one moves to
            // costume 2, so costume 3 is offered only once.
            Assert.True(ShopManager.TryShowTemptBuy(ref nextMenu));
            Assert.Equal("ShopBuy", nextMenu);
            Assert.Same(Costume(3), ShopManager.CurrentShopItem);
            Assert.True(ShopManager.TemptBuyOfferMode);
            Assert.True(ShopManager.TryShowTemptBuy(ref nextMenu));
            Assert.Same(Costume(2), ShopManager.CurrentShopItem);
        }

        [Fact]
        public void PromotionTakesTurnsThroughThePromotedPacksUntilADealRunsWhichOffersItsTarget()
        {
            string nextMenu = "Level";
            // Without a deal, successive calls alternate between the explorers pack and the
            // starter pack.
            Assert.True(ShopManager.TryShowPackPromotion(ref nextMenu));
            Assert.Equal("pack_explorers_txt", ((BasicPackage)ShopManager.CurrentShopItem).PackageName);
            Assert.True(ShopManager.TryShowPackPromotion(ref nextMenu));
            Assert.Equal("pack_starter_txt", ((BasicPackage)ShopManager.CurrentShopItem).PackageName);

            // Once a deal promotion is set, the promotion shows its target, the explorers_pack
            // SKU.
            LocalPlayer.CurrentDealPromotion = GameSettings.OrderedPromotionDeals[0];
            Assert.True(LocalPlayer.DealPromotionActive);
            Assert.True(ShopManager.TryShowPackPromotion(ref nextMenu));
            Assert.Equal("pack_explorers_txt", ((BasicPackage)ShopManager.CurrentShopItem).PackageName);
            Assert.Equal("explorers_pack", LocalPlayer.CurrentDealPromotionTarget.Sku);
        }

        [Fact]
        public void MultiPackUnlocksItsOutfitPackAndCostumesAndPaysBonusCoinsUnlessRestored()
        {
            // The outfit pack is nested inside the multi pack, so a single purchase must unlock
            // through two levels.
            var outfit = Asset<OutfitPack>("Outfit", ("packageName", "Outfit"), ("hideOnAmountOfCostumesUnlocked", 1),
                ("unlockables", new List<AbstractUnlockable> { Costume(3) }));
            var multi = Asset<MultiPack>("Multi", ("packageName", "Multi"), ("bonusCoins", 300), ("hideOnAmountOfCostumesUnlocked", 2),
                ("iapItem", Asset<IAPItemSettings>("MultiItem", ("sku", "multi"))),
                ("unlockables", new List<AbstractUnlockable> { Costume(1), outfit }));
            Assert.True(multi.CanBePurchased);

            // Buy(false) is a fresh purchase, not a restore.
            multi.Buy(false);

            // The multi pack, its nested pack and the costumes of both unlock, 300 bonus coins are
            // paid, and the pack leaves sale.
            Assert.True(multi.IsUnlocked && outfit.IsUnlocked && Costume(1).IsUnlocked && Costume(3).IsUnlocked);
            Assert.Equal(300, LocalPlayer.GetCredits(MoneyType.Coin));
            Assert.False(multi.CanBePurchased);
            // A restored purchase pays no further bonus coins.
            multi.Buy(true);
            Assert.Equal(300, LocalPlayer.GetCredits(MoneyType.Coin));
        }

        [Fact]
        public void RemoveAdsPackageTurnsAdsOffAndLeavesSale()
        {
            var removeAds = Asset<RemoveAdsPackage>("RemoveAds", ("packageName", "RemoveAds"), ("unlockables", new List<AbstractUnlockable>()));
            Assert.True(removeAds.IsVisible);
            // The purchase also disables all ads, and the package can no longer be bought.
            removeAds.Buy(false);
            Assert.True(AdsManager.AllAdsDisabled);
            Assert.False(removeAds.CanBePurchased);
        }

        [Fact]
        public void TimedPackageStaysValidUntilItsSavedEndTime()
        {
            // A duration of 3600 seconds is set, and the offer has not started.
            var sale = Asset<OutfitPack>("Sale", ("packageName", "Sale"), ("duration", 3600f), ("hideOnAmountOfCostumesUnlocked", 1),
                ("unlockables", new List<AbstractUnlockable>()));
            Assert.True(sale.IsValid && !sale.IsOfferStarted);
            // The first call starts the timer and reports between 3590 and 3600 seconds left.
            Assert.True(sale.TryGetDurationLeftOrStartTimer(out TimeSpan left));
            Assert.InRange(left.TotalSeconds, 3590, 3600);

            // The end time is saved under "Offer.EndTime_" followed by the package name. Five
            // seconds in the past, it makes the package invalid and hidden.
            PlayerPrefsManager.SetObject("Offer.EndTime_Sale", DateTime.Now.AddSeconds(-5));
            Assert.False(sale.TryGetDurationLeftOrStartTimer(out left));
            Assert.False(sale.IsValid);
            Assert.False(sale.IsVisible);
        }

        [Fact]
        public void SettingsListsFilterByTypeAndMissingNamesGiveAnEmptyList()
        {
            // The list holds four costumes and no BasicPackage. A missing name answers false yet
            // still gives an empty list, not null.
            Assert.True(GameSettings.TryGetList("costumeshop", out List<CostumeItem> costumes));
            Assert.Equal(4, costumes.Count);
            Assert.True(GameSettings.TryGetList("CostumeShop", out List<BasicPackage> packages));
            Assert.Empty(packages);
            Assert.False(GameSettings.TryGetList("Nothing", out List<IdAsset> none));
            Assert.Empty(none);
        }

        [Fact]
        public void SettingsTablesMapValuesToCostsStarsAndCoins()
        {
            // The table maps 0.1 to 100 and 0.7 to 700. A value with no entry, such as 0.05, gives
            // -1.
            Assert.Equal(100, GameSettings.GetUpgradeCosts(0.1f));
            Assert.Equal(700, GameSettings.GetUpgradeCosts(0.7f));
            Assert.Equal(-1, GameSettings.GetUpgradeCosts(0.05f));
            // Satisfaction 85 gives 2 stars, and 2 stars give 15 coins; 9 stars give 0.
            Assert.Equal(2, GameSettings.GetStarsBySatisfaction(85));
            Assert.Equal(15, GameSettings.GetLevelStarCoins(2));
            Assert.Equal(0, GameSettings.GetLevelStarCoins(9));
        }

        [Fact]
        public void MoneyTypesHaveTheirPrefNames()
        {
            // Pref names are "Credits" followed by the money type, so stars are stored under
            // CreditsStar.
            Assert.Equal("CreditsBill", CurrencyUtils.GetMoneyPlayerPrefName(MoneyType.Bill));
            LocalPlayer.AddCredits(3, MoneyType.Star, PlayerDataUpdateReasons.IAP, "test");
            Assert.Equal(3, PlayerPrefs.GetInt("CreditsStar"));
        }

        [Fact]
        public void LimitedOfferStartsWhenShownAndExpiresByTime()
        {
            // The menu's name matches the nextMenu value the offer asks for.
            var menu = new GameObject("ShopLimitedBuy");
            menu.AddComponent<Menu>();
            var tile = Wire(menu.AddComponent<OfferShopLimitedItem>());
            // Offer 7 is for costume 3, on levels at index 5, for 600 seconds.
            var offer = Asset<ShopLimitedItem>("Offer", ("id", 7), ("costume", Costume(3)), ("showOnLevelFinished", 5), ("duration", 600f));
            var manager = new GameObject("Offers").AddComponent<LimitedItemManager>();
            manager.LimitedOffers = new List<ShopLimitedItem> { offer };
            var firstWorld = Asset<RegularLevelData>("1-5", ("levelId", 5), ("indexInWorld", 5));
            var secondWorld = Asset<RegularLevelData>("2-5", ("levelId", 25), ("indexInWorld", 5));

            string nextMenu = "Level";
            // Both levels are at index 5. The one with id 5 is refused and the one with id 25
            // starts the offer.
            Assert.False(manager.TryShowOffer(firstWorld, ref nextMenu));
            Assert.True(manager.TryShowOffer(secondWorld, ref nextMenu));
            Assert.Equal("ShopLimitedBuy", nextMenu);
            Assert.True(offer.IsStarted);
            Assert.Equal("Astronaut", ((UILabel)Get(tile, "costumeLabel")).text);
            // Either text is accepted, because a second may tick between starting the offer and
            // reading the label.
            Assert.Matches("^(09m 59s|10m 00s)$", ((UILabel)Get(tile, "timeLeftLabel")).text);
            // With about 600 seconds left, the offer does not count as expiring.
            Assert.Null(manager.TryFindExpiringOffer());

            // The saved end time is keyed "LimitedItem.EndTime_" followed by the id. 100 seconds
            // ahead makes offer 7 expiring.
            PlayerPrefsManager.SetObject("LimitedItem.EndTime_7", DateTime.Now.AddSeconds(100));
            Assert.Same(offer, manager.TryFindExpiringOffer());
            // Once the end time is past, the offer is not shown again.
            PlayerPrefsManager.SetObject("LimitedItem.EndTime_7", DateTime.Now.AddSeconds(-1));
            Assert.False(manager.TryShowOffer(secondWorld, ref nextMenu));
        }
    }
}
