/*
 * Reports on state entry whether the body is kinematic, copying Rigidbody2D.isKinematic into a
 * bool parameter.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Is Kinematic")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-isKinematic.html")]
    public sealed class GetIsKinematic : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Controls whether physics affects the rigidbody.
        /// True: Physics will not affect this rigidbody.
        /// False: Physics will affect this rigidbody.
        /// </summary>
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.BoolParameter isKinematic = true;

        /// <summary>
        /// The flag is read only on entry, so later changes to the body's kinematic setting are not
        /// reflected until the state is entered again.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                isKinematic.Value = Rigidbody2D.isKinematic;
            }
        }
    }
}
