/*
 * Sets the body's rotation angle from a float parameter on state entry, and on every update when
 * everyFrame is set.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-rotation.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-rotation.html")]
    public sealed class SetRotation : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.FloatParameter rotation;
        /// <summary>
        /// When false, the angle is applied only once per entry.
        /// </summary>
        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                Rigidbody2D.rotation = rotation;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame && Rigidbody2D)
            {
                // Each update reapplies the parameter's current value, overriding any rotation
                // physics produced since the last frame.
                Rigidbody2D.rotation = rotation;
            }
        }
    }
}
