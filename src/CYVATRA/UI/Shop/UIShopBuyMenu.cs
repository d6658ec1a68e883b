/*
 * The menu that shows the current shop item for buying. Opening it fills the costume preview with
 * a costume, or puts the package's own preview in place of it for a package; cancel in tempt-buy
 * mode goes on to the menu that was open before. Closing it hands a package's preview back and
 * ends tempt-buy mode.
 */
using System;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using elbeRo.Pooling;
using elbeRo.UI.Window;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
    public class UIShopBuyMenu : elbeRo.UI.Window.Menu
    {
        [SerializeField]
        private SingleCostumePreview costumePreview;

        private AbstractPreviewContainer packagePreview;

        public override void Activate(Action onComplete)
        {
            elbeRo.UI.Window.Menu previous = MenuManager.Instance.GetPreviousMenu(this);
            string nextMenu = previous ? previous.name : "LevelSelect";
            BasicPackage package = ShopManager.CurrentShopItem as BasicPackage;
            costumePreview.gameObject.SetActive(!package);
            if (package)
            {
                packagePreview = GameObjectPool.Instantiate(package.ShopPreviewPrefab, transform).GetComponent<AbstractPreviewContainer>();
                packagePreview.UpdateData(package, nextMenu);
            }
            else
            {
                costumePreview.UpdateData(ShopManager.CurrentShopItem, nextMenu);
            }
            base.Activate(onComplete);
        }

        public override void Deactivate(Action onComplete)
        {
            if (packagePreview)
            {
                GameObjectPool.ReturnToPool(packagePreview.gameObject);
                packagePreview = null;
            }
            ShopManager.TemptBuyOfferMode = false;
            base.Deactivate(onComplete);
        }
    }

    /// <summary>An item the shop can show in a preview.</summary>
    public interface IPreviewItem
    {
    }
}
