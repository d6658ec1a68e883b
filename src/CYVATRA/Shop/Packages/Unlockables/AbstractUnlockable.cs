/*
 * Anything the shop can unlock: costumes and packages. It is visible unless hidden in the
 * inspector, has an optional IAP item, and unlocking it as part of a package marks it owned.
 */
using CYVATRA.Platform.IAP;

using elbeRo.Database;

using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public abstract class AbstractUnlockable : IdAsset
    {
        [SerializeField]
        protected bool isVisible = true;

        [SerializeField]
        private IAPItemSettings iapItem;

        public virtual bool IsVisible { get { return isVisible; } }

        public abstract bool IsUnlocked { get; set; }

        public virtual IAPItemSettings IapItem { get { return iapItem; } }

        public virtual void UnlockByPackage(bool restored)
        {
            IsUnlocked = true;
        }
    }
}
