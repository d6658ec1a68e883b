/*
 * Writes a float parameter into the body's angular drag once, when the state is entered.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-angularDrag.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Sets Angular Drag")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-angularDrag.html")]
    public sealed class SetAngularDrag : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.FloatParameter angularDrag;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // The parameter converts implicitly to float; the value is applied only on entry,
                // so later changes to the parameter do not reach the body.
                Rigidbody2D.angularDrag = angularDrag;
            }
        }
    }
}
