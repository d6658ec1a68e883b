/*
 * Static queries over the runtime package database. They fetch packages by type, find one by
 * predicate, and decide after a level whether to show an outfit pack offer or the starter pack
 * dialog. Both offer checks return false while a try-out costume is active.
 */
using System.Collections.Generic;

using elbeRo.Database;
using elbeRo.Singleton;
using elbeRo.UI.Window;

using CYVATRA.Level;
using CYVATRA.UI.Dialogues;

using UnityEngine;

using elbeRo.Extensions;

namespace CYVATRA.Shop.Packages
{
	/// <summary>
	/// Package database.
	/// </summary>
	public class PackageDatabase : AbstractGenericObjectDatabase<BasicPackage>
	{
		public static List<T> GetPackagesByType<T>() where T : BasicPackage
		{
			List<T> result = new List<T>();
			AbstractGenericObjectDatabase<BasicPackage> database;
			if (RuntimeDatabaseManager.TryGetDatabase(out database))
			{
				// Returns an empty list when the database isn't found.
				result.AddRange( database.FindAll(p => p is T).ConvertAll(p => p as T) );
			}
			return result;
		}

		public static bool TryShowOfferForOutfitPacks(RegularLevelData level, ref string nextMenu)
		{
			if (ShopManager.CurrentTryOutCostume)
			{
				return false;
			}

			List<OutfitPack> outfitPacks = GetPackagesByType<OutfitPack>();
			for (int i = 0; i < outfitPacks.Count; i++)
			{
				// The first visible, matching pack in database order wins.
				if (level.IndexInWorld == outfitPacks[i].ShowOnLevelFinished && outfitPacks[i].IsVisible)
				{
					OutfitPack package = outfitPacks[i];
					if (package.CanBePurchased && !package.OfferShownAlready)
					{
						nextMenu = "ShopOutfitBuy";
						package.OfferShownAlready = true;
						var offerMenu = MenuManager.Instance.GetMenu(nextMenu);
						if(offerMenu)
						{
							var offerItem = offerMenu.GetComponent<OfferShopPackItem>(true);
							offerItem.UpdatePackageData(package);
						}
						return true;
					}
				}
			}
			return false;
		}

        public static bool TryShowStarterPackOffer(int numLevelsPlayed, System.Action onCompleted)
        {
            if (ShopManager.CurrentTryOutCostume)
            {
                return false;
            }

            // Example: numLevelsPlayed of 0, 5 or 10 passes this check, while 7 does not.
            if (numLevelsPlayed % 5 == 0)
            {
                AbstractGenericObjectDatabase<BasicPackage> database;
                if (!RuntimeDatabaseManager.TryGetDatabase(out database))
                {
                    return false;
                }

                // Looked up by asset name; the cast gives null if that asset isn't a MultiPack,
                // and the check below then fails.
                MultiPack starterPack = database.FindFirst((IIdAsset p) => ((p as BasicPackage).name.Equals("StarterPack"))) as MultiPack;

                // Shown only while the pack is not owned, is within its offer window, and has at
                // most one of its unlockables owned.
                if (starterPack && !starterPack.IsUnlocked && starterPack.IsValid && starterPack.GetNumberOfOwnedUnlockables() <= 1)
                {
                    UISpecialOfferDialog.Instance.Show(starterPack, onCompleted);
                    return true;
                }
            }
            return false;
        }

        public static BasicPackage FindPackage(System.Predicate<BasicPackage> predicate)
		{
			AbstractGenericObjectDatabase<BasicPackage> database;
			if (RuntimeDatabaseManager.TryGetDatabase(out database))
			{
				// Returns null when the database is missing or nothing matches.
				return database.FindFirst(p => predicate(p as BasicPackage)) as BasicPackage;
			}
			return null;
		}
	}
}
