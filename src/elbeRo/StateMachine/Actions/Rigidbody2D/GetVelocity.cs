/*
 * Copies the body's linear velocity into a Vector2 parameter on state entry and, if everyFrame is
 * set, on each state update.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-velocity.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-velocity.html")]
    public sealed class GetVelocity : AbstractRigidbody2DAction
    {
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.Vector2Parameter velocity;
        /// <summary>
        /// Initialized to false; turn it on to keep the parameter tracking the body rather than
        /// holding the entry value.
        /// </summary>
        [SerializeField]
        private bool everyFrame = false;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                velocity.Value = Rigidbody2D.velocity;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // If the body is missing on a frame, that frame's write is skipped and the last value
            // read stays.
            if (everyFrame && Rigidbody2D)
            {
                velocity.Value = Rigidbody2D.velocity;
            }
        }
    }
}
