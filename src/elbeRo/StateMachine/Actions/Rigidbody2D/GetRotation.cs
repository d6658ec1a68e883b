/*
 * Copies the body's rotation angle, in degrees, into a float parameter on entry and, optionally,
 * on every state update.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-rotation.html")]
    public sealed class GetRotation : AbstractRigidbody2DAction
    {
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.FloatParameter rotation;
        /// <summary>
        /// Initialized to false, giving a single read per state entry unless turned on.
        /// </summary>
        [SerializeField]
        private bool everyFrame = false;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                rotation.Value = Rigidbody2D.rotation;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Per-frame reads make the parameter follow the body for as long as the state stays
            // active.
            if (everyFrame && Rigidbody2D)
            {
                rotation.Value = Rigidbody2D.rotation;
            }
        }
    }
}
