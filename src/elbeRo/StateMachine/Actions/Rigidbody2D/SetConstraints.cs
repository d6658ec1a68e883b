/*
 * Replaces the body's full set of constraint flags with the configured value on state entry.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-constraints.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Constraints")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-constraints.html")]
    public sealed class SetConstraints : AbstractRigidbody2DAction
    {
        [SerializeField]
        private RigidbodyConstraints2D constraints;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // The assignment overwrites every flag at once, so any freeze flag not set here is
                // cleared on the body.
                Rigidbody2D.constraints = constraints;
            }
        }
    }
}
