/*
 * Applies a float parameter to the body's linear drag on state entry.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-drag.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Drag")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-drag.html")]
    public sealed class SetDrag : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Initialized to 1; converts implicitly to float when assigned.
        /// </summary>
        [SerializeField]
        private Parameters.FloatParameter drag = 1;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // Applied once per entry; with no body present, nothing is written.
                Rigidbody2D.drag = drag;
            }
        }
    }
}
