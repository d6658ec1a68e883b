/*
 * Reads whether the body's rotation is frozen and writes that flag into a bool parameter when the
 * state is entered.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-freezeRotation.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Freeze Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-freezeRotation.html")]
    public sealed class GetFreezeRotation : AbstractRigidbody2DAction
    {
        /// <summary>
        /// If rigidbody is rotationally frozen or not.
        /// </summary>
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.BoolParameter freezeRotation = true;

        /// <summary>
        /// The Rigidbody2D check treats a missing or destroyed body as false, so in that case the
        /// parameter is left untouched instead of being overwritten.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                freezeRotation.Value = Rigidbody2D.freezeRotation;
            }
        }
    }
}
