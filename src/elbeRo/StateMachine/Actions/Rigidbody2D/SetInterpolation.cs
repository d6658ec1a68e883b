/*
 * Sets how the body's rendered pose is smoothed between physics steps, applying the configured
 * mode on state entry.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-interpolation.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Interpolation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-interpolation.html")]
    public sealed class SetInterpolation : AbstractRigidbody2DAction
    {
        /// <summary>
        /// A plain enum chosen in the inspector, initialized to Interpolate; it is not a parameter
        /// and cannot be bound.
        /// </summary>
        [SerializeField]
        private RigidbodyInterpolation2D interpolation = RigidbodyInterpolation2D.Interpolate;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                Rigidbody2D.interpolation = interpolation;
            }
        }
    }
}
