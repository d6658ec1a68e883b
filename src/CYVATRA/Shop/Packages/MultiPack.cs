/*
 * A package that unlocks several unlockables and also grants bonus coins on a new purchase. It is
 * withdrawn from sale once a set number of its costumes are owned. Its description shows the coin
 * bonus when there is one. When it is unlocked as part of another package, it runs its own full
 * Buy.
 */
using System.Collections.Generic;

using CYVATRA.Game.Costumes;

using SpilGames.Unity.Helpers.PlayerData;

using UnityEngine;

using elbeRo.Extensions;

namespace CYVATRA.Shop.Packages
{
	/// <summary>
	/// Generic package that can unlock a multiple costumes and coins.
	/// </summary>
	public sealed class MultiPack : BasicPackage
	{
		[SerializeField]
		private int bonusCoins;
		public int BonusCoins { get { return bonusCoins; } }

		public override string AdditionalDescription
		{
			get
			{
				if (bonusCoins > 0)
				{
					// Example: bonusCoins 500 gives "[COIN] " followed by 500 formatted for the
					// current culture.
					return "[COIN] " + bonusCoins.IntToStringCulture();
				}
				return base.AdditionalDescription;
			}
		}

        [SerializeField]
        private int hideOnAmountOfCostumesUnlocked;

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
                // Example: hideOnAmountOfCostumesUnlocked 2 with 2 of 3 costumes owned gives true,
                // and the pack can't be bought. A value of 0 makes this always true.
                return numUnlocked >= hideOnAmountOfCostumesUnlocked;
            }
        }

        public override void Buy(bool restored)
		{
			base.Buy(restored);
			// Restored purchases skip the coins, so a restore doesn't pay the bonus again.
			if (!restored)
			{
				LocalPlayer.AddCredits(BonusCoins, MoneyType.Coin, PlayerDataUpdateReasons.IAP, IapItem.Sku);
			}
		}

        /// <summary>
        /// Counts every owned unlockable, costumes or not.
        /// </summary>
        public int GetNumberOfOwnedUnlockables()
        {
            int numOwnedUnlockables = 0;
            for (int i = 0; i < this.Unlockables.Count; i++)
            {
                if (this.Unlockables[i].IsUnlocked)
                {
                    numOwnedUnlockables++;
                }
            }
            return numOwnedUnlockables;
        }

        public override void UnlockByPackage(bool restored)
		{
			Buy(restored);
		}
	}
}
