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
