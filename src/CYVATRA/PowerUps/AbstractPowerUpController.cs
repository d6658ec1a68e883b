/*
 * Base for power-up components on the dolphin that must react when the player loses control; it
 * only stores a lost-control flag that subclasses may override.
 */
using CYVATRA.PowerUp;
using UnityEngine;

namespace CYVATRA.PowerUps
{
    // hide this class from Unity's component menu, it is not meant to be added directly
    [AddComponentMenu("")]
    public abstract class AbstractPowerUpController : elbeRo.General.CachedMonoBehaviour
    {
        /// <summary>
        /// Written every frame by the dolphin's power-up controller; false until then.
        /// </summary>
        private bool lostControl = false;

        // add a public, virtual property to implement it in all classes inheriting from AbstractPowerupController
        public virtual bool LostControl
        {
            get
            {
                return this.lostControl;
            }
            set
            {
                this.lostControl = value;
            }
        }
    }
}
