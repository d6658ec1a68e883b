/*
 * Sets the body's angular velocity, in degrees per second, from a float parameter when the state
 * is entered.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-angularVelocity.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Angular Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-angularVelocity.html")]
    public sealed class SetAngularVelocity : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.FloatParameter angularVelocity;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D) 
            {
                // This is a single write on entry; physics may change the spin afterwards, and
                // this action does not reapply it.
                Rigidbody2D.angularVelocity = angularVelocity;
            }
        }
    }
}
