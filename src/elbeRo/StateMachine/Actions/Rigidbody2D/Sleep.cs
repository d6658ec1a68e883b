/*
 * Puts the body to sleep when the state is entered, so physics stops simulating it until something
 * wakes it.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbod.Sleep.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Sleep")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.Sleep.html")]
    public sealed class Sleep : AbstractRigidbody2DAction
    {
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // Skipped silently when no body is present.
                Rigidbody2D.Sleep();
            }
        }
    }
}
