/*
 * Writes the body's rotational inertia into a float parameter once, on state entry; nothing is
 * read afterwards.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Inertia")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-inertia.html")]
    public sealed class GetInertia : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Output only; despite its name it holds the single float inertia value of the 2D body.
        /// </summary>
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.FloatParameter inertiaTensor;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                inertiaTensor.Value = Rigidbody2D.inertia;
            }
        }
    }
}
