/*
 * Copies the body's mass into a float parameter on state entry; with no body present the parameter
 * is left as it was.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-mass.html")]
    public sealed class GetMass : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Output that receives Rigidbody2D.mass.
        /// </summary>
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Parameters.FloatParameter mass;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                mass.Value = Rigidbody2D.mass;
            }
        }
    }
}
