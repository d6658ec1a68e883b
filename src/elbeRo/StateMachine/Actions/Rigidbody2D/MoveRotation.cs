/*
 * Turns the body to a target angle through MoveRotation, on the first state update after entry and
 * then on every update if everyFrame is set.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbod.MoveRotation.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Move Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.MoveRotation.html")]
    public sealed class MoveRotation : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.FloatParameter rotation;
        [SerializeField]
        private bool everyFrame;

        /// <summary>
        /// Cleared on each entry, so the single rotation runs again each time the state is entered.
        /// </summary>
        private bool wasExecuted = false;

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
                wasExecuted = true;
                if (Rigidbody2D)
                {
                    // The float parameter converts implicitly to the angle in degrees that is
                    // handed to MoveRotation.
                    Rigidbody2D.MoveRotation(rotation);
                }
            }
        }
    }
}
