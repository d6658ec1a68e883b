/*
 * Freezes or unfreezes the body's rotation on state entry from a bool parameter.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// https://docs.unity3d.com/ScriptReference/Rigidbody2D-freezeRotation.html
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Freeze Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-freezeRotation.html")]
    public sealed class SetFreezeRotation : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Parameters.BoolParameter freezeRotation = true;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            if (Rigidbody2D)
            {
                // This flag is the rotation bit of the body's constraints, so SetConstraints and
                // this action overwrite each other's rotation setting.
                Rigidbody2D.freezeRotation = freezeRotation;
            }
        }
    }
}
