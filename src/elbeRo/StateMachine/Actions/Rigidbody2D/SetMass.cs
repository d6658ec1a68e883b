/*
 * Writes a float parameter into the body's mass once, on state entry.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-mass.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-mass.html")]
    public sealed class SetMass : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.FloatParameter mass;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // Applied only when a body is present; the value is not reapplied while the state
                // stays active.
                Rigidbody2D.mass = mass;
            }
        }
    }
}
