/*
 * Converts a world-space direction into the body's local space on state entry, reading worldVector
 * and writing localVector.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetVector.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Vector")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetVector.html")]
    public sealed class GetVector : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Input direction in world space; converts implicitly to Vector2.
        /// </summary>
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.Vector2Parameter worldVector;
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.Vector2Parameter localVector;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // Only rotation is applied, not position: a body rotated 90 degrees turns world
                // vector (0, 1) into local vector (1, 0).
                localVector.Value = Rigidbody2D.GetVector(worldVector);
            }
        }
    }
}
