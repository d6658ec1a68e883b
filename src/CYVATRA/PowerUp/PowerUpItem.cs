/*
 * A single power-up, as opposed to a deal of several.
 */

namespace CYVATRA.PowerUp
{
    public abstract class PowerUpItem : PowerUpBase
    {
        public bool LostControl
        {
            get;
            set;
        }
    }
}
