/*
 * Assigns a local-space center of mass to the body from a Vector2 parameter on state entry.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-centerOfMass.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Center Of Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-centerOfMass.html")]
    public sealed class SetCenterOfMass : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.Vector2Parameter centerOfMass;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // The value is relative to the body's own origin, so (0, 0) puts the center of
                // mass at the body's position.
                Rigidbody2D.centerOfMass = centerOfMass;
            }
        }
    }
}
