/*
 * Raised when the global config values change, so their readers copy them again.
 */
using elbeRo.EventSystems.Events;

namespace CYVATRA.Events
{
    public sealed class GlobalsChangedEvent : GameEvent
    {
    }
}

namespace CYVATRA.Events
{
    /// <summary>Raised when the game is paused or goes on.</summary>
    public sealed class GamePauseEvent : elbeRo.EventSystems.Events.GameEvent
    {
        public bool Paused { get; set; }
    }
}
