/*
 * An in-app purchase item: its store SKU, the SKU that shows the original price of a discount,
 * and the components that say what the item hands out. IAPItemDatabase holds every item.
 */
using System.Collections.Generic;
using System.Linq;

using CYVATRA.Platform.IAP.Components;

using elbeRo.Database;

using UnityEngine;

namespace CYVATRA.Platform.IAP
{
    public class IAPItemSettings : IdAsset
    {
        [SerializeField]
        private string sku;
        [SerializeField]
        private string originalPriceSku;
        [SerializeField]
        private List<IAPItemComponent> components = new List<IAPItemComponent>();

        public string Sku { get { return sku; } }
        public string OriginalPriceSku { get { return originalPriceSku; } }
        public bool HasDiscount { get { return !string.IsNullOrEmpty(originalPriceSku); } }

        public T GetComponent<T>() where T : IAPItemComponent
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal IEnumerable<IAPItemComponent> Components { get { return components; } }

        protected void OnEnable()
        {
            components.ForEach(c => c.Item = this);
        }
    }

    public class IAPItemDatabase : AbstractGenericObjectDatabase<IAPItemSettings>
    {
        /// <summary>The components of type T of every item, or null when there is no database.</summary>
        public static List<T> GetListOfItemsWithComponent<T>() where T : IAPItemComponent
        {
            AbstractGenericObjectDatabase<IAPItemSettings> database;
            if (!RuntimeDatabaseManager.TryGetDatabase(out database))
            {
                return null;
            }
            return database.Items.SelectMany(i => i.Components.OfType<T>()).ToList();
        }
    }
}
