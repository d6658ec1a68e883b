/*
 * Replaces the global 2D gravity vector once on entering the state.
 */
namespace elbeRo.StateMachine.Actions.Physics2D
{
    using elbeRo.Attributes;
    using elbeRo.StateMachine;
    using elbeRo.StateMachine.Parameters;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Custom 2D gravity that affects all 2D rigidbodies. Default is (0,-9.81). This global setting affects all rigidbodies. For custom gravity per rigidbody, see Rigidbody2D.gravityScale and Rigidbody.useGravity.
    /// </summary>
	[UnityEngine.HelpURLAttribute("https://docs.unity3d.com/ScriptReference/Physics2D-gravity.html")]
    [UnityEngine.AddComponentMenu("Physics2D/Physics2D: Set Gravity")]
    public sealed class SetGravity : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter gravity;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The new gravity stays in effect for all 2D rigidbodies after the state exits,
            // because nothing here restores the old value.
            Physics2D.gravity = gravity;
        }
    }
}
