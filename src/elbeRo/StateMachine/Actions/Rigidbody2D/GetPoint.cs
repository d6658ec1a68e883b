/*
 * Converts a world-space point into the body's local space on state entry, reading worldPoint and
 * writing localPoint.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetPoint.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Point")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetPoint.html")]
    public sealed class GetPoint : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Input point in world coordinates; it converts implicitly to Vector2 when passed to
        /// GetPoint.
        /// </summary>
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.Vector2Parameter worldPoint;
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.Vector2Parameter localPoint;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // Example: a body at (2, 0) with no rotation turns world point (3, 1) into local
                // point (1, 1).
                localPoint.Value = Rigidbody2D.GetPoint(worldPoint);
            }
        }
    }
}
