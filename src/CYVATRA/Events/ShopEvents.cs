/*
 * Raised when the store has sold an item, when a costume's skill has been upgraded for coins, and
 * when a level ends.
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

namespace CYVATRA.Events.Level
{
    /// <summary>Raised when a level of type T ends, won or lost.</summary>
    public sealed class LevelCompletedEvent<T> : GameEvent where T : CYVATRA.Level.PlayableLevelData
    {
        public T Level { get; set; }
        public bool Succeeded { get; set; }
    }
}
