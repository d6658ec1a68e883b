/*
 * The outfit grid lists the costumes of the shop list, each tile with its price and whether it is
 * owned and worn. Selecting an owned costume wears it (the shop preview flies its trail first);
 * selecting a locked one opens its preview. Buying with coins takes the price and wears the
 * costume, or warns that the money is short. The sale grid lists the outfit packs on sale, whose
 * tiles show their costumes and bonuses, and hands out what a limited deal bought.
 */
using System.Collections.Generic;
using System.Linq;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.UI.Dialogues;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
    public class ShopItem : UIGridItem
    {
        [SerializeField]
        private UILabel priceLabel;
        [SerializeField]
        private GameObject lockedState;
        [SerializeField]
        private GameObject wornState;

        public CostumeItem Costume { get; private set; }

        public void SetCostume(CostumeItem costume)
        {
            Costume = costume;
            UpdateData();
        }

        public override void UpdateData()
        {
            base.UpdateData();
            priceLabel.text = Costume.IsUnlocked ? string.Empty : Costume.CoinPrice.IntToStringCulture();
            lockedState.SetActive(!Costume.IsUnlocked);
            wornState.SetActive(Costume == CostumeManager.CurrentCostume);
        }

        private void OnClick()
        {
            ((ShopGrid)Grid).SelectItem(this);
        }
    }

    public class ShopGrid : UIGridExtended
    {
        [SerializeField]
        private GameObject itemPrefab;

        public override void FillGrid()
        {
            Grid.ClearItems<ShopItem>();
            List<CostumeItem> costumes;
            GameSettings.TryGetList("CostumeShop", out costumes);
            foreach (CostumeItem costume in costumes.Where(c => c.IsVisible))
            {
                ShopItem item = GameObjectPool.Instantiate(itemPrefab, Grid.transform).GetComponent<ShopItem>();
                item.Grid = this;
                item.Index = costume.CostumeId;
                item.SetCostume(costume);
            }
            Grid.Reposition();
        }

        public ShopItem GetItem(int costumeId)
        {
            return GetComponentsInChildren<ShopItem>().FirstOrDefault(i => i.Costume.CostumeId == costumeId);
        }

        /// <summary>Moves the grid so that the item stands at its origin.</summary>
        public void ScrollTo(ShopItem item, bool immediately)
        {
            Grid.transform.localPosition = Vector3.zero - item.cachedTransform.localPosition;
        }

        public void SelectItem(ShopItem item)
        {
            if (!item.Costume.IsUnlocked)
            {
                ShopManager.CurrentShopItem = item.Costume;
                MenuManager.Instance.ActivateMenu("ShopBuy", null, MenuDeactivationType.None);
            }
            else if (ShopPreview.Current)
            {
                ShopPreview.Current.OnSelectItem(item, _ => CostumeManager.SetCostume(item.Costume));
            }
            else
            {
                CostumeManager.SetCostume(item.Costume);
            }
        }

        public void Buy(CostumeItem costume)
        {
            if (!costume.CanAfford)
            {
                MoneyWarningDialogue.Instance.Show();
                return;
            }
            LocalPlayer.AddCredits(-costume.CoinPrice, MoneyType.Coin, PlayerDataUpdateReasons.ItemBought, costume.name);
            costume.IsUnlocked = true;
            CostumeManager.SetCostume(costume);
            UpdateData();
        }

        /// <summary>The pack's costumes are owned now, so the tiles are drawn again.</summary>
        public void OnPackItemBought(BasicPackage package)
        {
            UpdateData();
        }
    }

    public class SalesGrid : UIGridExtended
    {
        [SerializeField]
        private GameObject packItemPrefab;

        public override void FillGrid()
        {
            Grid.ClearItems<AbstractPackageItem>();
            foreach (BasicPackage package in PackageDatabase.GetPackagesByType<OutfitPack>().Where(p => p.IsVisible && p.CanBePurchased))
            {
                AbstractPackageItem item = GameObjectPool.Instantiate(packItemPrefab, Grid.transform).GetComponent<AbstractPackageItem>();
                item.Grid = this;
                item.UpdatePackageData(package);
            }
            Grid.Reposition();
        }

        public void OnPackItemBought(BasicPackage package)
        {
            foreach (AbstractPackageItem item in GetComponentsInChildren<AbstractPackageItem>())
                item.OnPackItemBought(package);
        }

        /// <summary>Hands out what a limited deal bought: its costume, worn, and its coins.</summary>
        public void BuyLimitedItem(CostumeItem costume, int coinGift)
        {
            costume.IsUnlocked = true;
            LocalPlayer.AddCredits(coinGift, MoneyType.Coin, PlayerDataUpdateReasons.IAP, costume.name);
            CostumeManager.SetCostume(costume);
            UpdateData();
        }
    }
}
