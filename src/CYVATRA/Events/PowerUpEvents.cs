/*
 * Raised by the power-up manager when a power-up becomes active or stops being active.
 */
using CYVATRA.PowerUp;
using elbeRo.EventSystems.Events;

namespace CYVATRA.Events
{
    public sealed class PowerUpActivated : GameEvent
    {
        public PowerUpBase PowerUp { get; set; }
    }

    public sealed class PowerUpDeactivated : GameEvent
    {
        public PowerUpBase PowerUp { get; set; }
    }
}
