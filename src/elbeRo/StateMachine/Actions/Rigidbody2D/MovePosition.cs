/*
 * Moves the body toward a target position through the physics step, on the first state update
 * after entry or on every update when everyFrame is set; entry itself moves nothing.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbod.MovePosition.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Move Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.MovePosition.html")]
    public sealed class MovePosition : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.Vector2Parameter position;
        [SerializeField]
        private bool everyFrame;

        /// <summary>
        /// Reset on entry; marks that the one-shot move has already run during this visit to the
        /// state.
        /// </summary>
        private bool wasExecuted;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            wasExecuted = false;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (!wasExecuted || everyFrame)
            {
                // Set before the body check, so a frame with no body still uses up the single
                // move.
                wasExecuted = true;
                if (Rigidbody2D)
                {
                    Rigidbody2D.MovePosition(position);
                }
            }
        }
    }
}
