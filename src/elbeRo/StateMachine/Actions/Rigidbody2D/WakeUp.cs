/*
 * Wakes the body when the state is entered so that the physics simulation processes it again.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbod.WakeUp.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: WakeUp")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.WakeUp.html")]
    public sealed class WakeUp : AbstractRigidbody2DAction
    {
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // Skipped silently when no body is present; the body may still fall asleep again
                // later on its own.
                Rigidbody2D.WakeUp();
            }
        }
    }
}
