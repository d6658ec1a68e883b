/*
 * Raised when the store has sold an item, and when a costume's skill has been upgraded for coins.
 */
using CYVATRA.Game.Costumes;
using CYVATRA.Platform.IAP;
using elbeRo.EventSystems.Events;

namespace CYVATRA.Events.IAP
{
    public sealed class PurchaseSucceededEvent : GameEvent
    {
        public IAPItemSettings Item { get; set; }
        public bool Restored { get; set; }
    }
}

namespace CYVATRA.Events.Costumes
{
    public sealed class CostumeUpgradeEvent : GameEvent
    {
        public CostumeItem Costume { get; set; }
        public Skill Skill { get; set; }
    }
}
