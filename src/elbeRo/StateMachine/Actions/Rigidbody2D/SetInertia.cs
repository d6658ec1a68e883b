/*
 * Sets the body's rotational inertia from a float parameter once, when the state is entered.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-inertia.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Inertia")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-inertia.html")]
    public sealed class SetInertia : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.FloatParameter inertia;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // The parameter converts implicitly to float; a larger value makes the same torque
                // produce less angular acceleration.
                Rigidbody2D.inertia = inertia;
            }
        }
    }
}
