/*
 * Samples the linear velocity of the body at a given world point on state entry and stores it in
 * veloctiy.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetPointVelocity.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Point Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetPointVelocity.html")]
    public sealed class GetPointVelocity : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.Vector2Parameter worldPoint;
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.Vector2Parameter veloctiy;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // The result includes the spin contribution, so on a rotating body, points away
                // from the center of mass report different velocities even when the body's linear
                // velocity is zero.
                veloctiy.Value = Rigidbody2D.GetPointVelocity(worldPoint);
            }
        }
    }
}
