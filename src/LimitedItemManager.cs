/*
 * Holds the list of time-limited costume offers and picks one to show after a level, or one that
 * is about to run out. TryShowOffer scans the offers in list order. It takes the first offer tied
 * to the finished level's index in its world that is still within its duration and whose costume
 * isn't owned. It then fills in and starts the ShopLimitedBuy menu and passes that menu name back
 * through nextMenu. No offer is shown while a try-out costume is active.
 */
using System.Collections.Generic;

using elbeRo.Singleton;
using elbeRo.UI.Window;

using CYVATRA.Level;

using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Limited item manager.
/// </summary>
public sealed class LimitedItemManager: MonoBehaviourSingleton<LimitedItemManager>
{
	[SerializeField]
	[FormerlySerializedAs("specialOffers")]
	private List<ShopLimitedItem> limitedOffers;
	/// <summary>
	/// Gets the offers.
	/// </summary>
	/// <value>The offers.</value>
	public List<ShopLimitedItem> LimitedOffers
	{
		get
		{
            return limitedOffers;
		}
		set
		{
            limitedOffers = value;
		}
	}
	/// <summary>
	/// Gets the offer by identifier.
	/// </summary>
	/// <returns>The offer by identifier.</returns>
	/// <param name="limitedItemId">Offer identifier.</param>
	public ShopLimitedItem GetItemById (int limitedItemId)
	{
        for (int i = 0; i < limitedOffers.Count; i++)
		{
            if (limitedOffers[i].Id == limitedItemId)
			{
                return limitedOffers[i];
			}
		}
		return null;
	}

    /// <summary>
    /// Tries the show offer for the given level.
    /// </summary>
    /// <returns><c>true</c>, if show offer was tried, <c>false</c> otherwise.</returns>
    /// <param name="level">Level.</param>
    /// <param name="nextMenu">Next menu.</param>
    public bool TryShowOffer(RegularLevelData level, ref string nextMenu)
	{
		if (!CYVATRA.Shop.ShopManager.CurrentTryOutCostume)
		{
            for (int i = 0; i < limitedOffers.Count; i++)
			{
                var limitedOffer = limitedOffers[i];
                if (level.IndexInWorld == limitedOffer.ShowOnLevelFinished)
				{
					// Example: with ShowOnLevelFinished 5, a level whose IndexInWorld is 5 and
					// whose LevelId is also 5 is skipped unless ShowInFirstWorldToo is set. A
					// level with IndexInWorld 5 and LevelId 25 goes through.
					if (!limitedOffer.ShowInFirstWorldToo && level.LevelId == limitedOffer.ShowOnLevelFinished)
					{
						continue;
					}

                    if (limitedOffer.IsDurationExceeded())
					{
						continue;
					}

                    if (!limitedOffer.OwnsCostumeAlready)
					{
                        // nextMenu is set before the lookup, so the caller gets the menu name and
                        // true even if no such menu is found.
                        nextMenu = "ShopLimitedBuy";
                        var shopOfferMenu = MenuManager.Instance.GetMenu(nextMenu);
                        if (shopOfferMenu)
						{
                            var offerItem = shopOfferMenu.GetComponentInChildren<OfferShopLimitedItem>(true);
                            offerItem.SetCostume(limitedOffer.Costume);
                            offerItem.UpdateLabels(limitedOffer);
                            offerItem.StartDeal();
						}
						return true;
					}
				}
			}
		}
		return false;
	}

    public ShopLimitedItem TryFindExpiringOffer()
    {
        for (int i = 0; i < limitedOffers.Count; i++)
        {
            var limitedOffer = limitedOffers[i];
            // Returns the first offer in list order for which IsTimeLeft(300) holds and whose
            // costume isn't owned, or null.
            if (limitedOffer.IsTimeLeft(300) && !limitedOffer.OwnsCostumeAlready)
            {
                return limitedOffer;
            }
        }
        return null;
    }
}
