/*
 * Gives the velocity of a point expressed in the body's local space, sampled once on state entry
 * into veloctiy.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetRelativePointVelocity.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Relative Point Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetRelativePointVelocity.html")]
    public sealed class GetRelativePointVelocity : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Input point in the body's local coordinates, unlike GetPointVelocity, which takes a
        /// world point.
        /// </summary>
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.Vector2Parameter relativePoint;
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.Vector2Parameter veloctiy;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // A local point of (0, 0) yields the velocity at the body's origin; offsets from
                // the center of mass add the rotational component on a spinning body.
                veloctiy.Value = Rigidbody2D.GetRelativePointVelocity(relativePoint);
            }
        }
    }
}
