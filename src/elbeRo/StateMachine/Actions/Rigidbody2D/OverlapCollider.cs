/*
 * Collects the colliders overlapping the body, filtered by contactFilter, when the state is
 * entered, and publishes both the list of colliders and their count.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D.OverlapCollider.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: OverlapCollider")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.OverlapCollider.html")]
    public sealed class OverlapCollider : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Capacity of the results buffer; any overlaps beyond this count are not reported.
        /// </summary>
        private const int MaxResults = 64;

        [SerializeField]
        private ContactFilter2D contactFilter;

        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference, Optional = Parameters.ParameterAttribute.OptionalType.Optional)]
        [Tooltip("The result is an array of Collider2D")]
        private Parameters.InstanceParameter overlappedColliders;

        /// <summary>
        /// Receives the overlap count, stored as a float.
        /// </summary>
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference, Optional = Parameters.ParameterAttribute.OptionalType.Optional)]
        private Parameters.FloatParameter numOverlaps = float.PositiveInfinity;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // A new buffer is allocated on every entry, so each published array belongs to
                // that entry alone.
                Collider2D[] results = new Collider2D[MaxResults];
                int count = Rigidbody2D.OverlapCollider(contactFilter, results);
                // Trims the buffer to the actual count: 3 overlaps give an array of length 3, and
                // no overlaps give an empty array rather than null.
                System.Array.Resize(ref results, count);
                numOverlaps.Value = count;
                overlappedColliders.Value = results;
            }
        }
    }
}
