/*
 * A package for a costume outfit. It carries airtime and speed values, horizontal flip flags, and
 * the level index within a world after which its offer pops up. Like MultiPack, it leaves sale
 * once enough of its costumes are owned. OfferShownAlready is a plain property with no persistence
 * in this class; PackageDatabase sets it so the offer appears only once while it holds.
 */
using System;
using System.Collections.Generic;

using CYVATRA.Game.Costumes;

using UnityEngine;

namespace CYVATRA.Shop.Packages
{
	/// <summary>
	/// Package suited for costume having special properties. 
	/// Extension: can have an optional time window when it is available and needs to be bought, 
	///			   and will be shown in the level at a location (finish)
	/// </summary>
	[Serializable]
	public sealed class OutfitPack : BasicPackage
	{
		[SerializeField]
		private int airTime;
		/// <summary>
		/// Gets the air time.
		/// </summary>
		/// <value>The air time.</value>
		public int AirTime { get { return airTime; } }

		[SerializeField]
		private int speed;
		/// <summary>
		/// Gets the speed.
		/// </summary>
		/// <value>The speed.</value>
		public int Speed { get { return speed; } }

        [SerializeField]
        private int showOnLevelFinished = -1;

        [SerializeField]
        private List<bool> flipHorizontally = new List<bool>() {false,false,false,false};

        [SerializeField]
        private int hideOnAmountOfCostumesUnlocked;
        /// <summary>
        /// Gets a value indicating whether the offer for this pack is shown already.
        /// </summary>
        /// <value><c>true</c> if offer shown already; otherwise, <c>false</c>.</value>
        public bool OfferShownAlready{ get; set; }

        public int ShowOnLevelFinished
		{
            get
			{
                return showOnLevelFinished;
			}
		}

		public List<bool> FlipHorizontally
		{
            get
			{
                return flipHorizontally;
			}
		}

        /// <summary>
        /// Returns a value indicating whether you can buy or not the costume pack.
        /// </summary>
        /// <value><c>true</c> if can be purchased; otherwise, <c>false</c>.</value>
        public override bool CanBePurchased
        {
            get
            {
                return base.CanBePurchased && !TooManyUnlockedCostumes;
            }
        }

        private bool TooManyUnlockedCostumes
        {
            get
            {
                List<CostumeItem> costumes = GetCostumesFromUnlockables();
                int numUnlocked = 0;
                for (int i = 0; i < costumes.Count; i++)
                {
                    if (costumes[i].IsUnlocked)
                    {
                        numUnlocked++;
                    }
                }
                // Example: with hideOnAmountOfCostumesUnlocked 1, owning any one of its costumes
                // hides the pack.
                return numUnlocked >= hideOnAmountOfCostumesUnlocked;
            }
        }

		#region implemented abstract members of BasicPackage

		public override void UnlockByPackage(bool restored)
		{
			// When another package contains this one, the pack marks itself owned and unlocks its
			// own contents.
			Buy(restored);
		}

		#endregion
	}
}
