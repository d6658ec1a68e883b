/*
 * Copies the physics body's linear drag into a float parameter once, when the state is entered.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-drag.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Drag")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-drag.html")]
    public sealed class GetDrag : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Output that receives the body's drag; as a parameter reference, the value lands in
        /// whatever parameter this field points to.
        /// </summary>
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.FloatParameter drag;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                drag.Value = Rigidbody2D.drag;
            }
        }
    }
}
