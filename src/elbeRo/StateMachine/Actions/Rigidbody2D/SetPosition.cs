/*
 * Places the body directly at a position taken from a Vector2 parameter, on state entry and, if
 * everyFrame is set, on each update.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-position.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-position.html")]
    public sealed class SetPosition : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.Vector2Parameter position;
        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // Assigning position teleports the body rather than moving it through the physics
                // step, as MovePosition does.
                Rigidbody2D.position = position;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            // Each frame re-reads the parameter, so a changing parameter carries the body along
            // with it.
            if (everyFrame && Rigidbody2D)
            {
                Rigidbody2D.position = position;
            }
        }
    }
}
