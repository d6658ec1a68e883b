/*
 * Copies the body's position into a Vector2 parameter on state entry and, when everyFrame is set,
 * again on every state update.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-position.html")]
    public sealed class GetPosition : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameters.Parameter(AllowedType = Parameters.ParameterAttribute.Type.ParameterReference)]
        private Parameters.Vector2Parameter position;
        /// <summary>
        /// When false, only the entry read happens and the parameter keeps that snapshot.
        /// </summary>
        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                position.Value = Rigidbody2D.position;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // everyFrame is tested first, so the body check is only reached when per-frame reads
            // are wanted.
            if (everyFrame && Rigidbody2D)
            {
                position.Value = Rigidbody2D.position;
            }
        }
    }
}
