/*
 * Turns the body kinematic or dynamic on state entry from a bool parameter.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-isKinematic.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Is Kinematic")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-isKinematic.html")]
    public sealed class SetIsKinematic : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.BoolParameter isKinematic = true;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // A kinematic body stops responding to forces and gravity but can still be moved
                // by MovePosition and MoveRotation.
                Rigidbody2D.isKinematic = isKinematic;
            }
        }
    }
}
