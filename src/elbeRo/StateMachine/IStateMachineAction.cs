/*
 * An action that a state runs: entered once when the state starts, then updated and late-updated
 * each frame while the state stays active.
 */
namespace elbeRo.StateMachine
{
    public interface IStateMachineAction
    {
        void OnStateEnter();

        void OnStateUpdated();

        void OnStateLateUpdated();
    }
}
