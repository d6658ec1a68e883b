/*
 * Base of the actions that live as components beside their state; its callbacks do nothing, so an
 * action overrides only those it needs.
 */
using UnityEngine;

namespace elbeRo.StateMachine
{
    public abstract class SerializedAction : MonoBehaviour, IStateMachineAction
    {
        public virtual void OnStateEnter()
        {
        }

        public virtual void OnStateUpdated()
        {
        }

        public virtual void OnStateLateUpdated()
        {
        }
    }
}
