/*
 * Sells IAP items through the app store. A purchase passes the parental gate first; when the store
 * answers paid, the item's package is bought and its power-up recorded as bought, and
 * PurchaseSucceededEvent is raised. Every answer, paid or not, is told to OnPurchaseFinished.
 */
using System;
using System.Linq;
using CYVATRA.Events.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.UI.Dialogues;
using elbeRo.Database;
using elbeRo.EventSystems;
using elbeRo.Singleton;

namespace CYVATRA.Platform.IAP
{
    public class IAPManager : AbstractSingleton<IAPManager>
    {
        /// <summary>Success, SKU and whether the purchase was restored.</summary>
        public event Action<bool, string, bool> OnPurchaseFinished;

        public bool IsConnected { get { return AppStore.IsConnected; } }

        /// <summary>The store's price text for the SKU; empty when the store doesn't know it.</summary>
        public bool GetPrice(string sku, out string price)
        {
            return AppStore.TryGetPrice(sku, out price);
        }

        public void PurchaseItemParentalGate(string sku)
        {
            MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("Purchase", false, null, null, () => AppStore.Purchase(sku, paid => FinishPurchase(paid, sku)));
        }

        private void FinishPurchase(bool success, string sku)
        {
            AbstractGenericObjectDatabase<IAPItemSettings> database;
            IAPItemSettings item = RuntimeDatabaseManager.TryGetDatabase(out database) ? database.Items.FirstOrDefault(i => i.Sku == sku) : null;
            if (success && item)
            {
                PackageComponent package = item.GetComponent<PackageComponent>();
                if (package)
                    package.Package.Buy(false);
                PowerUpComponent power = item.GetComponent<PowerUpComponent>();
                if (power)
                    power.Power.Bought = true;
                EventSystem.Instance.Raise(new PurchaseSucceededEvent { Item = item, Restored = false });
            }
            if (OnPurchaseFinished != null)
                OnPurchaseFinished(success, sku, false);
        }
    }
}
