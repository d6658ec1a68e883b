/*
 * Sets the body's linear velocity from a Vector2 parameter on state entry, and again on each
 * update when everyFrame is set.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-velocity.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-velocity.html")]
    public sealed class SetVelocity : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.Vector2Parameter velocity;
        /// <summary>
        /// When false, the velocity is set only at entry and afterwards evolves under physics.
        /// </summary>
        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                Rigidbody2D.velocity = velocity;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame && Rigidbody2D)
            {
                // Reapplying every frame holds the velocity at the parameter value, cancelling
                // drag and gravity between frames.
                Rigidbody2D.velocity = velocity;
            }
        }
    }
}
