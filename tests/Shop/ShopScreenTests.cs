// The shop screens as the scene holds them: the outfit menu with its three tabs, the buy menu with
// its previews, the powers grid, package and limited-offer tiles and the upgrade menu. The store
// answers unpaid unless a test puts a paid answer in its place.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVATRA.Events.Costumes;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.PowerUp;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.UI.Menu;
using CYVATRA.UI.Shop;
using elbeRo.Database;
using elbeRo.EventSystems;
using elbeRo.UI.Window;
using UnityEngine;
using Xunit;

namespace Tests.Shop
{
    /// <summary>
    /// The constructor resets the static shop and level state and wears costume 0. Dispose drops
    /// any test databases, so every test begins from the shipped data.
    /// </summary>
    public class ShopScreenTests : Host, System.IDisposable
    {
        public ShopScreenTests()
        {
            ShopManager.CurrentTryOutCostume = null;
            ShopManager.TemptBuyOfferMode = false;
            LevelManager.CurrentSelectedLevel = null;
            // Every checkout is declined until a test puts its own function in place.
            AppStore.Checkout = sku => false;
            // The platform is fixed to the Linux player for every test.
            Application.platform = RuntimePlatform.LinuxPlayer;
            CostumeManager.SetCostume(0);
        }

        /// <summary>The databases a test put in place are dropped; the next use loads them again.</summary>
        public void Dispose() => Databases().Clear();

        private static CostumeItem Costume(int id) => CostumeDatabase.GetCostumeItem(id);

        /// <summary>
        /// Clicks are simulated by sending OnClick, the message the UI buttons handle.
        /// </summary>
        private static void Click(GameObject button) => button.SendMessage("OnClick");

        /// <summary>A wired T below parent, or a root object when parent is null.</summary>
        private static T Part<T>(GameObject parent, params (string field, object value)[] fields) where T : Component, new()
        {
            var go = new GameObject(typeof(T).Name);
            // Unity's bool conversion on a GameObject treats a destroyed parent as null as well.
            go.transform.parent = parent ? parent.transform : null;
            return Wire(go.AddComponent<T>(), fields);
        }

        /// <summary>A template the pools copy: inactive, so it is never woken itself.</summary>
        private static GameObject Prefab<T>() where T : Component, new()
        {
            GameObject prefab = Part<T>(null).gameObject;
            prefab.SetActive(false);
            return prefab;
        }

        /// <summary>The runtime database of T holding items, as Resources would load it.</summary>
        private static void Database<TDatabase, T>(params T[] items) where TDatabase : AbstractGenericObjectDatabase<T> where T : IdAsset
        {
            // This replaces whatever RuntimeDatabaseManager holds for item type T, keyed by that
            // type. Dispose clears the entries.
            Databases()[typeof(T)] = Asset<TDatabase>(typeof(T).Name, ("items", items.ToList()));
        }

        /// <summary>
        /// Reflection reads the private static dictionary itself, so writes through it reach the
        /// manager.
        /// </summary>
        private static Dictionary<System.Type, object> Databases() =>
            (Dictionary<System.Type, object>)typeof(RuntimeDatabaseManager).GetField("databases", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        private static T Menu<T>(string name, params (string field, object value)[] fields) where T : elbeRo.UI.Window.Menu, new()
        {
            T menu = Part<T>(null, fields);
            // The tests open and check menus by this name, such as "ShopBuy".
            menu.gameObject.name = name;
            return menu;
        }

        /// <summary>
        /// The shop tree is built inactive, so the grids, prefabs and three categories are all
        /// wired before activation runs the menu's handlers.
        /// </summary>
        private static UIShopOutfitMenu Shop(out ShopGrid outfits, out ShopPowersGrid powers)
        {
            var shop = new GameObject("Shop");
            shop.SetActive(false);
            outfits = Part<ShopGrid>(shop, ("itemPrefab", Prefab<ShopItem>()));
            powers = Part<ShopPowersGrid>(shop, ("gridPowerPrefab", Prefab<ShopPowerItem>()), ("gridPowerDealPrefab", Prefab<ShopPowerBase>()));
            var sales = Part<SalesGrid>(shop, ("packItemPrefab", Prefab<UIShopPackItem>()));
            var segment = new GameObject("Segment");
            segment.AddComponent<UISprite>();
            segment.transform.parent = shop.transform;
            // Each category wraps its own grid; the outfit menu also takes an upgrade-bar segment
            // with a UISprite.
            UIShopOutfitMenu menu = Wire(shop.AddComponent<UIShopOutfitMenu>(), ("upgradeBarSegment", segment),
                ("outfits", Part<ShopCategory>(shop, ("categoryGrid", outfits))), ("powers", Part<ShopCategory>(shop, ("categoryGrid", powers))),
                ("sales", Part<ShopCategory>(shop, ("categoryGrid", sales))));
            shop.SetActive(true);
            return menu;
        }

        /// <summary>The shop buy menu with its costume preview, closed.</summary>
        private static SingleCostumePreview BuyMenu()
        {
            // The preview is created at the root and parented only after the menu is wired.
            var preview = Part<SingleCostumePreview>(null);
            var menu = Menu<UIShopBuyMenu>("ShopBuy", ("costumePreview", preview));
            preview.transform.parent = menu.transform;
            // Toggling off, on and off runs the enable and disable handlers once with the preview
            // in place and leaves the menu closed.
            menu.gameObject.SetActive(false);
            menu.gameObject.SetActive(true);
            menu.gameObject.SetActive(false);
            return preview;
        }

        private static T Field<T>(Object owner, string field) => (T)Get(owner, field);

        [Fact]
        public void ShopOpensOnTheAskedTabSwitchesTabsAndGoesBackToTheLevelSelection()
        {
            Shop(out ShopGrid outfits, out ShopPowersGrid powers);
            // The level select is opened first, so it is the menu the shop's back button returns
            // to.
            MenuManager.Instance.ActivateMenu(Menu<UILevelSelectMenu>("LevelSelect"));

            // Opening on the Powers category shows the powers grid and hides the outfits grid.
            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Powers);
            Assert.True(powers.gameObject.activeSelf);
            Assert.False(outfits.gameObject.activeSelf);

            AbstractShopMenu shop = outfits.GetComponentInParent<AbstractShopMenu>();
            // Clicking the outfits category's button switches the tab back.
            Click(Field<ShopCategory>(shop, "outfits").Button.gameObject);
            Assert.True(outfits.gameObject.activeSelf);
            Assert.False(powers.gameObject.activeSelf);
            // The grid lists the four shipped costumes in this order.
            Assert.Equal(new[] { "Classic", "Pirate", "Diver", "Astronaut" }, outfits.GetComponentsInChildren<ShopItem>().Select(i => i.Costume.name));

            // Back returns to the level select and closes the shop.
            Click(Field<GameObject>(shop, "backButton"));
            Assert.Equal("LevelSelect", MenuManager.Instance.CurrentMenu.name);
            Assert.False(shop.gameObject.activeSelf);
        }

        [Fact]
        public void TilesShowPriceAndStateOwnedCostumesAreWornAndLockedOnesAreBoughtWithCoinsInTheirPreview()
        {
            // The test starts with 300 coins and owns costume 2 besides the worn costume 0.
            PlayerPrefs.SetInt("CreditsCoin", 300);
            Costume(2).IsUnlocked = true;
            Shop(out ShopGrid outfits, out _);
            SingleCostumePreview preview = BuyMenu();
            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Outfits);
            ShopItem Tile(int id) => outfits.GetItem(id);

            // The worn costume has no price and shows its worn state; the locked costume 1 shows
            // 200 and its locked state.
            Assert.Equal("", Field<UILabel>(Tile(0), "priceLabel").text);
            Assert.True(Field<GameObject>(Tile(0), "wornState").activeSelf);
            Assert.Equal("200", Field<UILabel>(Tile(1), "priceLabel").text);
            Assert.True(Field<GameObject>(Tile(1), "lockedState").activeSelf);

            // Clicking an owned tile wears that costume at once.
            Click(Tile(2).gameObject);
            Assert.Same(Costume(2), CostumeManager.CurrentCostume);
            Assert.True(Field<GameObject>(Tile(2), "wornState").activeSelf);

            // A locked tile opens the ShopBuy preview at its price. Buying pays 200 of the 300
            // coins, leaving 100, unlocks and wears costume 1, and returns to Shop.
            Click(Tile(1).gameObject);
            Assert.Equal("ShopBuy", MenuManager.Instance.CurrentMenu.name);
            Assert.Equal("200", Field<UILabel>(preview, "costsLabel").text);
            Click(preview.BuyButton);

            Assert.Equal("Shop", MenuManager.Instance.CurrentMenu.name);
            Assert.True(Costume(1).IsUnlocked);
            Assert.Same(Costume(1), CostumeManager.CurrentCostume);
            Assert.Equal(100, LocalPlayer.GetCredits(MoneyType.Coin));
        }

        [Fact]
        public void TooFewCoinsOpenTheCoinsMenuAndCancelGoesBackToTheShop()
        {
            PlayerPrefs.SetInt("CreditsCoin", 300);
            Shop(out ShopGrid outfits, out _);
            SingleCostumePreview preview = BuyMenu();
            // The coins menu is registered but left closed until the shop asks for it.
            Menu<UIMDSMenu>("PurchaseCredits").gameObject.SetActive(false);
            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Outfits);

            // Costume 3 costs more than 300, so buying opens PurchaseCredits and spends and
            // unlocks nothing.
            Click(outfits.GetItem(3).gameObject);
            Click(preview.BuyButton);
            Assert.Equal("PurchaseCredits", MenuManager.Instance.CurrentMenu.name);
            Assert.False(Costume(3).IsUnlocked);
            Assert.Equal(300, LocalPlayer.GetCredits(MoneyType.Coin));

            // After backing out of the coins menu, Cancel in the preview returns to the shop.
            MenuManager.Instance.NavigateBack();
            Click(Field<GameObject>(preview, "cancelButton"));
            Assert.Equal("Shop", MenuManager.Instance.CurrentMenu.name);
        }

        /// <summary>The upgrade menu, woken and enabled.</summary>
        private static UpgradeCostumeMenu UpgradeMenu()
        {
            // The menu stays inactive until its segment is wired.
            var go = new GameObject("Upgrade");
            go.SetActive(false);
            var segment = new GameObject("Segment");
            segment.AddComponent<UISprite>();
            var menu = Wire(go.AddComponent<UpgradeCostumeMenu>(), ("upgradeBarSegment", segment));
            go.SetActive(true);
            return menu;
        }

        [Fact]
        public void UpgradeMenuUpgradesForCoinsUntilTheyRunShortAndComparesWithTheLevel()
        {
            // The level recommends speed 0.3 and airtime 0.1.
            LevelManager.CurrentSelectedLevel = Asset<RegularLevelData>("Reef 1", ("recommendedSpeed", 0.3f), ("recommendedAirtime", 0.1f));
            PlayerPrefs.SetInt("CreditsCoin", 350);
            var coinsMenu = Menu<UIMDSMenu>("PurchaseCredits");
            var upgrades = new List<CostumeUpgradeEvent>();
            EventSystem.Instance.AddListener<CostumeUpgradeEvent>(upgrades.Add);
            UpgradeCostumeMenu menu = UpgradeMenu();
            MenuManager.Instance.ActivateMenu(menu);
            // Costume 0 is below the recommended speed, so the speed label is red; the next step
            // costs 200.
            Assert.Equal(Color.red, Field<UILabel>(menu, "recommendedSpeedLabel").color);
            Assert.Equal("200", Field<UILabel>(menu, "speedCostsLabel").text);

            // One upgrade pays 200 of the 350 coins, leaving 150, raises speed one step to 0.2,
            // raises one Speed event, and prices the next step at 300.
            Click(Field<GameObject>(menu, "upgradeSpeedButton"));
            Assert.Equal(0.2f, Costume(0).Speed);
            Assert.Equal(Skill.Speed, upgrades.Single().Skill);
            Assert.Equal(150, LocalPlayer.GetCredits(MoneyType.Coin));
            Assert.Equal("300", Field<UILabel>(menu, "speedCostsLabel").text);

            // 150 coins are short of 300, so speed stays put, no event is raised, and the coins
            // menu opens.
            Click(Field<GameObject>(menu, "upgradeSpeedButton"));
            Assert.Equal(0.2f, Costume(0).Speed);
            Assert.Single(upgrades);
            Assert.Same(coinsMenu, MenuManager.Instance.CurrentMenu);
            EventSystem.Instance.RemoveListener<CostumeUpgradeEvent>(upgrades.Add);
        }

        [Fact]
        public void FreeUpgradesAfterAWatchedVideoTakeTurnsBetweenAirTimeAndSpeed()
        {
            // The shipped switch is kept and restored in finally, so later tests see it even if an
            // assert fails.
            object shipped = Get(GameSettings.Instance, "allowFreeSkillUpgrades");
            Set(GameSettings.Instance, "allowFreeSkillUpgrades", new FeatureSwitch { android = true });
            try
            {
                LevelManager.CurrentSelectedLevel = Asset<RegularLevelData>("Reef 1");
                Part<CYVATRA.UI.Dialogues.UIParentalGate>(null);
                // A video is ready before the menu opens, so a free button can show; at first only
                // airtime is offered.
                AdNetwork.MakeVideoReady();
                UpgradeCostumeMenu menu = UpgradeMenu();
                GameObject freeAirTime = Field<GameObject>(menu, "freeAirTimeButton"), freeSpeed = Field<GameObject>(menu, "freeSpeedButton");
                Assert.True(freeAirTime.activeSelf && !freeSpeed.activeSelf);

                // Clicking, then closing a ready video as watched, grants one free airtime step to
                // 0.2 and hands the turn to speed.
                Click(freeAirTime);
                AdNetwork.MakeVideoReady();
                AdNetwork.CloseVideo(true);
                Assert.Equal(0.2f, Costume(0).AirTime);
                Assert.True(freeSpeed.activeSelf && !freeAirTime.activeSelf);

                // The speed turn grants speed 0.2 and gives the turn back to airtime.
                Click(freeSpeed);
                AdNetwork.MakeVideoReady();
                AdNetwork.CloseVideo(true);
                Assert.Equal(0.2f, Costume(0).Speed);
                Assert.True(freeAirTime.activeSelf && !freeSpeed.activeSelf);
            }
            finally
            {
                Set(GameSettings.Instance, "allowFreeSkillUpgrades", shipped);
            }
        }

        [Fact]
        public void CostumeAtTheTopSkillHasNoUpgradeLeft()
        {
            // 100000 coins cover every step. Twelve attempts are enough to reach airtime 1, after
            // which the answer is MaxReached and the next cost reads 0.
            PlayerPrefs.SetInt("CreditsCoin", 100000);
            for (int i = 0; i < 12; i++)
                LocalPlayer.TryUpgradeAirTime(Costume(0));
            Assert.Equal(1f, Costume(0).AirTime);
            Assert.Equal(UpgradeError.MaxReached, LocalPlayer.TryUpgradeAirTime(Costume(0)));
            Assert.Equal(0, Costume(0).GetNextAirTimeUpgradeCosts());
        }

        private static PowerUpItem DoubleJump() => Resources.Load<PowerUpItem>("PowerUps/DoubleJump");

        /// <summary>
        /// Packages are found by asset name.
        /// </summary>
        private static BasicPackage Package(string name) => PackageDatabase.FindPackage(p => p.name == name);

        [Fact]
        public void PowersGridListsThePowerUpsAndOnlyAPaidPurchaseOwnsAndSwitchesOnThePower()
        {
            var manager = Part<PowerUpManager>(null);
            // The manager holds only the double jump, so the grid has a single power card.
            Set(manager, "powerUps", new List<PowerUpBase> { DoubleJump() });
            Shop(out _, out ShopPowersGrid powers);
            Part<CYVATRA.UI.Dialogues.UIParentalGate>(null);
            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Powers);
            ShopPowerItem card = powers.GetItem(PowerUpType.DoubleJump);
            Assert.Equal("Double Jump", Field<UILabel>(card, "labelName").text);

            // The store declines, so the power is not owned.
            Click(Field<GameObject>(card, "buyButton"));
            Assert.False(PowerUpManager.Instance.OwnsPowerUp(PowerUpType.DoubleJump));

            // Only the double_jump SKU is paid. Buying then owns and switches on the power and
            // shows the toggler.
            AppStore.Checkout = sku => sku == "double_jump";
            Click(Field<GameObject>(card, "buyButton"));
            Assert.True(PowerUpManager.Instance.PowerUpEnabled(PowerUpType.DoubleJump));
            Assert.True(Field<GameObject>(card, "toggler").activeSelf);

            // The toggler switches the owned power off again.
            Click(Field<GameObject>(card, "toggler"));
            Assert.False(PowerUpManager.Instance.PowerUpEnabled(PowerUpType.DoubleJump));
        }

        [Fact]
        public void PowerOfferCardShowsTheOfferNameAndItsBackButtonStartsTheNextLevel()
        {
            var level = Asset<RegularLevelData>("Reef 2", ("levelId", 2));
            // The level is put in the runtime LevelDatabase before the offer card uses it.
            Database<LevelDatabase, PlayableLevelData>(level);
            var offer = Part<ShopPowerItemOffer>(null, ("shopGrid", Part<ShopPowersGrid>(null)));
            // Toggling runs the card's handlers after its grid is wired.
            offer.gameObject.SetActive(false);
            offer.gameObject.SetActive(true);
            offer.UpdateValues(DoubleJump());
            Assert.Equal("Try the double jump!", Field<UILabel>(offer, "labelName").text);

            // Back starts NextLevel and does not return to a menu.
            offer.NextLevel = level;
            Click(Field<GameObject>(offer, "backButton"));
            Assert.Same(level, LevelManager.CurrentLevelController.Level);
        }

        [Fact]
        public void SalesTabListsTheOutfitPackWhosePreviewStaysOpenOnAnUnpaidAnswerAndGoesBackToTheShopOncePaid()
        {
            UIShopOutfitMenu shop = Shop(out _, out _);
            SingleCostumePreview costumePreview = BuyMenu();
            Part<CYVATRA.UI.Dialogues.UIParentalGate>(null);
            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Sale);
            // The sales tab holds exactly one pack tile, the explorer pack, with its airtime text.
            UIShopPackItem tile = shop.GetComponentInChildren<SalesGrid>().GetComponentsInChildren<UIShopPackItem>().Single();
            Assert.Equal("Explorer Pack", Field<UILabel>(tile, "packName").text);
            Assert.Equal("100%[-] Airtime", Field<UILabel>(tile, "airtime").text);
            Click(Field<GameObject>(tile, "previewButton"));

            // The pack preview opens in place of the single-costume preview and dresses a clone of
            // the diver model.
            var preview = MenuManager.Instance.CurrentMenu.GetComponentInChildren<CostumePackPreview>();
            Assert.False(costumePreview.gameObject.activeSelf);
            Assert.Equal("Explorer Pack", Field<UILabel>(preview, "packageNameLabel").text);
            Assert.Equal("Diver model(Clone)", preview.GetComponentInChildren<CYVATRA.Game.Dolphin.DolphinCostume>().name);
            var finished = new List<(bool, string)>();
            // The handler records success and SKU for every finished purchase.
            IAPManager.Instance.OnPurchaseFinished += (success, sku, restored) => finished.Add((success, sku));
            Click(preview.BuyButton);
            // An unpaid answer reports failure for explorers_pack, leaves the pack locked, and
            // stays on ShopBuy.
            Assert.Equal(new[] { (false, "explorers_pack") }, finished);
            Assert.False(tile.Package.IsUnlocked);
            Assert.Equal("ShopBuy", MenuManager.Instance.CurrentMenu.name);

            // A paid answer unlocks the pack and returns to Shop.
            AppStore.Checkout = sku => true;
            Click(preview.BuyButton);
            Assert.True(tile.Package.IsUnlocked);
            Assert.Equal("Shop", MenuManager.Instance.CurrentMenu.name);
        }

        [Fact]
        public void StarterPackPreviewShowsTheBonusCoins()
        {
            ShopManager.CurrentShopItem = Package("StarterPack");
            BuyMenu();
            MenuManager.Instance.ActivateMenu("ShopBuy");
            // "n0" formatting makes the expected text follow the current culture's group
            // separator.
            Assert.Equal(1500.ToString("n0"), Field<UILabel>(MenuManager.Instance.CurrentMenu.GetComponentInChildren<StarterPackPreview>(), "coinsLabel").text);
        }

        [Fact]
        public void SelectingAnOwnedCostumeFliesItsTrailToTheShopPreviewWhichWearsIt()
        {
            // The trail template was set playing before being made inactive, and the model is
            // woken only after its ShopPreview is wired.
            Costume(2).IsUnlocked = true;
            var trail = new GameObject("Trail");
            trail.AddComponent<ParticleSystem>().Play();
            trail.SetActive(false);
            var model = Part<CYVATRA.Game.Dolphin.DolphinSpawner>(null).gameObject;
            model.SetActive(false);
            Wire(model.AddComponent<ShopPreview>(), ("Trail", trail));
            model.SetActive(true);
            Shop(out ShopGrid outfits, out _);
            AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Outfits);

            // Selecting owned costume 2 wears it and dresses the preview as the diver. No particle
            // system under the shop is still playing afterwards.
            Click(outfits.GetItem(2).gameObject);
            Assert.Same(Costume(2), CostumeManager.CurrentCostume);
            Assert.Equal("Diver model(Clone)", model.GetComponentInChildren<CYVATRA.Game.Dolphin.DolphinCostume>(false).name);
            Assert.False(outfits.GetComponentInParent<AbstractShopMenu>().GetComponentInChildren<ParticleSystem>().isPlaying);
        }

        [Fact]
        public void SwimmingPackPreviewSendsThePackCostumesSwimmingInTurn()
        {
            var swimmer = Part<CYVATRA.Game.Dolphin.DolphinSpawner>(null).gameObject;
            var previewPrefab = new GameObject("SwimPreview");
            Wire(previewPrefab.AddComponent<SwimmingPackPreview>(), ("swimPreviewPrefab", swimmer), ("costumeRoots", new CYVATRA.Game.Dolphin.DolphinSpawner[0]));
            // The preview object is kept inactive as a template for the buy menu.
            previewPrefab.SetActive(false);
            // A pack with no store item of its own, as packs may be.
            ShopManager.CurrentShopItem = Asset<OutfitPack>("Sailors", ("packageName", "Sailors"), ("hideOnAmountOfCostumesUnlocked", 2), ("shopPreviewPrefab", previewPrefab),
                ("unlockables", new List<AbstractUnlockable> { Costume(1), Costume(3) }));
            BuyMenu();
            MenuManager.Instance.ActivateMenu("ShopBuy");

            var dressed = new List<string>();
            // Each frame finds the one spawned swimmer among the root objects, records its
            // costume, then advances 0.5 seconds by broadcasting Update. The result, Pirate then
            // Astronaut then Pirate, shows the pack's two costumes taking turns and wrapping
            // around.
            for (int frame = 0; frame < 3; frame++)
            {
                GameObject swimming = UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().Single(g => g.name == "DolphinSpawner(Clone)");
                dressed.Add(swimming.GetComponentInChildren<CYVATRA.Game.Dolphin.DolphinCostume>(true).name);
                Time.deltaTime = 0.5f;
                foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                    root.BroadcastMessage("Update");
            }
            Assert.Equal(new[] { "Pirate model(Clone)", "Astronaut model(Clone)", "Pirate model(Clone)" }, dressed);
            // The pack has no store item, and Buy leaves the player on ShopBuy.
            Click(MenuManager.Instance.CurrentMenu.GetComponentInChildren<SwimmingPackPreview>().BuyButton);
            Assert.Equal("ShopBuy", MenuManager.Instance.CurrentMenu.name);
        }

        private static CYVATRA.UI.Dialogues.UISpecialOfferDialog OfferDialog()
        {
            var dialog = Part<CYVATRA.UI.Dialogues.UISpecialOfferDialog>(null);
            // Toggling runs the dialog's handlers once it exists in the scene.
            dialog.gameObject.SetActive(false);
            dialog.gameObject.SetActive(true);
            return dialog;
        }

        [Fact]
        public void AfterItsLevelTheOutfitPackIsOfferedOnceAndTheStarterPackEveryFifthLevel()
        {
            var offerMenu = Menu<UIMDSMenu>("ShopOutfitBuy");
            var sprite = new GameObject("Sprite").AddComponent<UISprite>();
            // The tile sits in a menu named ShopOutfitBuy and holds one costume sprite.
            var tile = Part<OfferShopPackItem>(offerMenu.gameObject, ("uiCostumes", new List<UISprite> { sprite }));
            var dialog = OfferDialog();
            var level = Asset<RegularLevelData>("Reef 3", ("indexInWorld", 3));

            // After its level the explorers pack is offered: the next menu becomes ShopOutfitBuy
            // and the sprite shows the diver. A second call for the same level is refused.
            string next = "LevelSelect";
            Assert.True(PackageDatabase.TryShowOfferForOutfitPacks(level, ref next));
            Assert.Equal("ShopOutfitBuy", next);
            Assert.Same(Package("Explorers"), tile.Package);
            Assert.Equal("Diver", sprite.spriteName);
            Assert.Equal("Get the most airtime!", Field<UILabel>(tile, "airtime").text);
            Assert.False(PackageDatabase.TryShowOfferForOutfitPacks(level, ref next));

            // The starter offer is refused after level 4 and shown after level 5 in the
            // special-offer dialog.
            Assert.False(PackageDatabase.TryShowStarterPackOffer(4, null));
            Assert.True(PackageDatabase.TryShowStarterPackOffer(5, null));
            Assert.True(dialog.gameObject.activeSelf);
            Assert.Equal("Starter Pack", Field<UILabel>(dialog, "packNameLabel").text);
        }

        [Fact]
        public void APaidPurchaseOfTheOfferedStarterPackGrantsItsCostumesAndBonusCoinsOnce()
        {
            var dialog = OfferDialog();
            Part<CYVATRA.UI.Dialogues.UIParentalGate>(null);
            // Only starter_pack is paid. Buying from the dialog unlocks the pack with costumes 1
            // and 2 and pays its 1500 bonus coins.
            AppStore.Checkout = sku => sku == "starter_pack";
            Assert.True(PackageDatabase.TryShowStarterPackOffer(5, null));
            Click(Field<GameObject>(dialog, "buyButton"));

            Assert.True(Package("StarterPack").IsUnlocked);
            Assert.True(Costume(1).IsUnlocked && Costume(2).IsUnlocked);
            Assert.Equal(1500, LocalPlayer.GetCredits(MoneyType.Coin));
            // Once the pack is owned, the offer is not shown again, even after level 10.
            Assert.False(PackageDatabase.TryShowStarterPackOffer(10, null));
        }

        [Fact]
        public void LimitedOfferTileGoesBackToTheShopOnceItsTimeIsUp()
        {
            // The shop menu exists, so the tile has a menu to return to.
            var shop = Menu<UIMDSMenu>("Shop");
            var offerMenu = Menu<UIMDSMenu>("ShopOffer");
            MenuManager.Instance.ActivateMenu(offerMenu);
            var tile = Wire(offerMenu.gameObject.AddComponent<OfferShopLimitedItem>());
            // A duration of 0.2 seconds keeps the wait short.
            var offer = Asset<ShopLimitedItem>("Deal", ("id", 7), ("costume", Costume(3)), ("duration", 0.2f));
            tile.UpdateLabels(offer);
            tile.StartDeal();

            // The first Update comes before time is up, so the offer menu stays open.
            tile.Update();
            Assert.Same(offerMenu, MenuManager.Instance.CurrentMenu);
            // Sleeping 250 ms passes the 0.2-second deal, so the next Update returns to the shop.
            System.Threading.Thread.Sleep(250);
            tile.Update();
            Assert.Same(shop, MenuManager.Instance.CurrentMenu);
        }
    }
}
