/*
 * A state of the state machine: on its GameObject it enters every action once when it starts, then
 * updates them each Update and late-updates them each LateUpdate.
 */
using UnityEngine;

namespace elbeRo.StateMachine
{
    public class State : MonoBehaviour
    {
        private IStateMachineAction[] actions = new IStateMachineAction[0];

        private void Start()
        {
            actions = GetComponents<IStateMachineAction>();
            foreach (IStateMachineAction action in actions)
                action.OnStateEnter();
        }

        private void Update()
        {
            foreach (IStateMachineAction action in actions)
                action.OnStateUpdated();
        }

        private void LateUpdate()
        {
            foreach (IStateMachineAction action in actions)
                action.OnStateLateUpdated();
        }
    }
}
