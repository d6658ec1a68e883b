/*
 * Anything that can be handed out as a prize: a quest goal's reward or a surprise chest's content.
 * It shows as its icon, or as its UI prefab when it has one, and UnlockPrizeItem gives it to the
 * player.
 */
using CYVATRA.Show;
using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public abstract class AbstractPrizeItem : AbstractUnlockable
    {
        public abstract SerializedSprite PrizeIcon { get; }

        public virtual GameObject PrizeUIPrefab
        {
            get { return null; }
        }

        public bool HasUIPrefab
        {
            get { return PrizeUIPrefab != null; }
        }

        public abstract void UnlockPrizeItem(int amount);
    }
}
