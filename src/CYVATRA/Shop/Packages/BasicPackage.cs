/*
 * Describes a shop package: its display data, an optional offer timer, and the unlockables it
 * hands out when bought. Ownership is a cloud-saved flag keyed by the package name. The key is
 * built in OnEnable, and the flag is merged so that once it is true it stays true. A timed offer
 * saves its end time in player prefs on the first call to TryGetDurationLeftOrStartTimer. IsValid,
 * CanBePurchased and IsVisible build on that timer and the owned flag, and subclasses narrow
 * CanBePurchased further. The IAP item is found through the package component that points at this
 * asset.
 */
using System;
using System.Collections.Generic;

using elbeRo.Attributes;
using elbeRo.General;
using elbeRo.Localization;
using elbeRo.Platform;

using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.UI.Shop;
using UnityEngine;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop.Packages.Unlockables;

namespace CYVATRA.Shop.Packages
{
    /// <summary>
    /// Package.
    /// </summary>
    public abstract class BasicPackage : AbstractUnlockable, IPreviewItem
    {
        [SerializeField]
        private string packageName;
        /// <summary>
        /// Gets the name of the package.
        /// </summary>
        /// <value>The name of the package.</value>
        public string PackageName
        {
            get
            {
                return packageName;
            }
        }

        [SerializeField]
        private string additionalInfo = string.Empty;

        [SerializeField]
        private string description;

        [SerializeField]
        [Preview(typeof(Texture))]
        private Texture image;
        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>The image.</value>
        public Texture Image
        {
            get
            {
                return image;
            }
        }

        /// <summary>
        /// GetSize uses this only when forceSize is set; otherwise it returns 256 by 256.
        /// </summary>
        [SerializeField]
        [HideIf("forceSize", false)]
        private Vector2 size = Vector2.zero;
        [SerializeField]
        private bool forceSize;

        /// <summary>
        /// Length in seconds; zero or less means the package has no timer. Example: 86400 gives a
        /// one-day offer.
        /// </summary>
        [SerializeField]
		[TimeSpan]
        private float duration;
        /// <summary>
        /// Gets the duration the package will be available once shown.
        /// </summary>
        /// <value>The duration.</value>
        public TimeSpan Duration
        {
            get { return TimeSpan.FromSeconds(duration); }
        }

        /// <summary>
        /// When set, SavingKey gets the app version appended, so each version keeps its own end
        /// time and a new version starts the timer over.
        /// </summary>
        [SerializeField]
        private bool resetDurationOnPatch;

        [SerializeField]
        private string additionalDescription = string.Empty;
        public virtual string AdditionalDescription
        {
            get
            {
                return Localizer.Get(additionalDescription);
            }
        }
        [SerializeField]
        private string extraDescription = string.Empty;
        public string ExtraDescription
		{
            get
			{
                return Localizer.Get(extraDescription);
			}
		}
        [SerializeField]
        private bool christmasSpecial;
        /// <summary>
        /// Gets a value indicating whether the package is visible or not.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public override bool IsVisible
        {
            get
            {
                // A Christmas-special package appears only while GameSettings.ShowChristmasItems
                // is on, and any package disappears once it can no longer be bought.
                return isVisible && CanBePurchased && (GameSettings.ShowChristmasItems || !christmasSpecial);
            }
        }


        [SerializeField]
        private bool showHighlight;
        /// <summary>
        /// Gets a value indicating whether the package shows the highlight effect.
        /// </summary>
        /// <value><c>true</c> if show highlight; otherwise, <c>false</c>.</value>
        public bool ShowHighlight
        {
            get
            {
                return showHighlight;
            }
        }

        /// <summary>
        /// Determines if the package has a duration.
        /// </summary>
        /// <value><c>true</c> if it has a duration; otherwise, <c>false</c>.</value>
        public bool HasDuration
        {
            get
            {
                return duration > 0;
            }
        }

        /// <summary>
        /// Determines if the there is time left to present the offer or it's duration is exceeded.
        /// </summary>
        /// <value><c>true</c> if has duration left; otherwise, <c>false</c>.</value>
        public bool HasDurationLeft
        {
            get
            {
                // An offer that was never started reports no time left, because GetDurationLeft
                // returns zero in that case.
                return (GetDurationLeft().TotalSeconds > 0);
            }
        }
        /// <summary>
		/// Determines if offer has been started.
        /// </summary>
        /// <value><c>true</c> if is offer started; otherwise, <c>false</c>.</value>
        public bool IsOfferStarted
        {
            get
            {
                DateTime endTime = GetEndDateTime();
                // DateTime.MinValue is the default when no end time is stored, so it marks an
                // offer that was never started.
                return endTime != DateTime.MinValue;
            }
        }

        public bool IsValid
        {
            get
            {
                // Only a timed offer that has started and passed its end time is invalid. Example:
                // Duration 3600, started, with the end already past, gives false.
                return !HasDuration || !IsOfferStarted || HasDurationLeft;
            }
        }

        [SerializeField]
        private bool exclusivePack;
        public bool IsExclusivePack { get { return exclusivePack; } }

        public virtual bool CanBePurchased
        {
            get
            {
                return IsValid && !IsUnlocked;
            }
        }

        /// <summary>
        /// Overwrite to make the easy generic AwesomeCostumePack work. As IAP determines only the bottom subclasses and iterates all components to find the package needed.
        /// </summary>
        /// <value>The iap item.</value>
        public override IAPItemSettings IapItem
        {
            get
            {
                // Searches every IAP item that has a PackageComponent and matches by reference to
                // this asset. It falls back to the base lookup when the list is null or empty or
                // nothing matches.
                var packs = IAPItemDatabase.GetListOfItemsWithComponent<PackageComponent>();
                if (packs != null)
                {
                    if (packs.Count > 0)
                    {
                        PackageComponent packageComponent = packs.Find(i => i.Package == this);
                        if (packageComponent != null)
                        {
							return packageComponent.Item;
						}
					}
                }
                return base.IapItem;
            }
        }

        /// <summary>
        /// Built in OnEnable; IsUnlocked and Buy read and write ownership under this key.
        /// </summary>
        private string packageKey;

        public override bool IsUnlocked
        {
            get
            {
                // The merge ORs local and cloud values, so an unlock on either side counts.
                return CloudSave.GetBool(packageKey, (local, cloud) => (local || cloud));
            }
            set
            {
                // Stores true whatever value is assigned, and the merge ORs with the cloud copy,
                // so ownership cannot be cleared through this property.
                CloudSave.SetBool(packageKey, true, (target, cloud) => (target || cloud));
            }
        }

        private void StartTimer(TimeSpan duration)
        {
            // Stores an absolute end time based on the local clock, not a remaining span.
            PlayerPrefsManager.SetObject(SavingKey, DateTime.Now + duration);
        }

        private System.DateTime GetEndDateTime()
        {
            return PlayerPrefsManager.GetObject<DateTime>(SavingKey, DateTime.MinValue);
        }

        private TimeSpan GetDurationLeft()
        {
            DateTime endTime = GetEndDateTime();
            if (endTime != DateTime.MinValue)
            {
                // Negative once the end time has passed; callers check for more than zero.
                return endTime - DateTime.Now;
            }
            return TimeSpan.FromSeconds(0);
        }

        public TimeTracker Timer { get; private set; }

        public bool TryGetDurationLeftOrStartTimer(out TimeSpan durationLeft)
        {
            // Only the first call starts the timer, and later calls keep the saved end time, so
            // reopening the offer doesn't extend it. Example: with a 2-hour Duration first shown
            // at 10:00, a call at 11:30 returns 30 minutes and true, and one at 12:05 returns
            // minus 5 minutes and false.
            if (!IsOfferStarted)
            {
                StartTimer(Duration);
            }
            if (Timer == null)
            {
                // Created once, on the first call, and kept for later calls.
                Timer = new TimeTracker(DateTime.Now, 1);
            }
            durationLeft = GetDurationLeft();
            return (durationLeft > TimeSpan.FromSeconds(0));
        }

        public bool AllowPreview
        {
            get
            {
                return ShopPreviewPrefab != null;
            }
        }

        [SerializeField]
        private CostumeItem scrollTargetItem;
        public CostumeItem ScrollTarget
        {
            get
            {
                return scrollTargetItem;
            }
        }

        [SerializeField]
        [ReorderableList(true, true, true, true)]
        private List<AbstractUnlockable> unlockables;
        public List<AbstractUnlockable> Unlockables
        {
            get
            {
                return unlockables;
            }
        }

        [SerializeField]
        private GameObject shopPreviewPrefab;
        public GameObject ShopPreviewPrefab
        {
            get
            {
                return shopPreviewPrefab;
            }
        }

        public virtual void Buy(bool restored)
        {
            Debug.Log("[" + packageName + "] was bought.");
            // Marks the package owned first, then unlocks each unlockable in list order, passing
            // the restored flag through.
            IsUnlocked = true;

            for (int i = 0; i < unlockables.Count; i++)
            {
                unlockables[i].UnlockByPackage(restored);
            }
        }

        public virtual string GetLocalizedAdditionalInfo()
        {
            return Localizer.Get(additionalInfo);
        }

        public virtual Vector2 GetSize()
        {
            return forceSize ? size : new Vector2(256, 256);
        }

        #region Get Shop Contents

        public List<CostumeItem> GetCostumesFromUnlockables()
        {
			return GetUnlockablesByType<CostumeItem>();
        }

        /// <summary>
        /// Filters by runtime type and keeps list order; the result is empty when nothing matches.
        /// </summary>
        private List<T> GetUnlockablesByType<T>() where T : AbstractUnlockable
        {
            List<T> result = new List<T>();
            for (int i = 0; i < unlockables.Count; i++)
            {
                if (unlockables[i] is T)
                {
                    result.Add(unlockables[i] as T);
                }
            }
            return result;
        }
        #endregion

        protected void OnEnable()
        {
            // The ownership key uses packageName, while SavingKey uses the asset's object name.
            packageKey = "Shop.Package." + this.packageName;
        }

        private string SavingKey
        {
            get
            {
                // Example: an asset named "Sale" uses "Offer.EndTime_Sale", plus "_" and the
                // version when resetDurationOnPatch is set.
                string key = "Offer.EndTime_" + name;
                if (resetDurationOnPatch)
                {
                    key += "_" + Application.version;
                }
                return key;
            }
        }
    }
}
