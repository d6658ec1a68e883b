/*
 * Tests on state entry whether a world point lies inside any collider attached to the body, and
 * stores the answer in overlaps.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D.OverlapPoint.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: OverlapPoint")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.OverlapPoint.html")]
    public sealed class OverlapPoint : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Input point in world coordinates, read through its implicit Vector2 conversion.
        /// </summary>
        [SerializeField]
        private Parameters.Vector2Parameter worldPoint;

        /// <summary>
        /// Result.
        /// </summary>
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.BoolParameter overlaps;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // Without a body, overlaps keeps its earlier value instead of becoming false.
                overlaps.Value = Rigidbody2D.OverlapPoint(worldPoint);
            }
        }
    }
}
