/*
 * Anything that can be handed out as a prize: a quest goal's reward or a surprise chest's content.
 */
using UnityEngine;

namespace CYVATRA.Shop.Packages.Unlockables
{
    public abstract class AbstractPrizeItem : ScriptableObject
    {
    }
}
