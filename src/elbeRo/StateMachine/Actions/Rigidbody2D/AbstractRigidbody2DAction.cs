/*
 * Base of the Rigidbody2D actions: on entry it looks up the body on the action's own GameObject
 * into Rigidbody2D, which stays null when there is none.
 */
namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    public abstract class AbstractRigidbody2DAction : SerializedAction, IStateMachineAction
    {
        protected UnityEngine.Rigidbody2D Rigidbody2D { get; private set; }

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            Rigidbody2D = GetComponent<UnityEngine.Rigidbody2D>();
        }
    }
}
