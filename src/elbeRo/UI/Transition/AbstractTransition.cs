/*
 * A transition moves a part of the user interface in or out. A container names its transitions,
 * and TweenOut moves all of them out.
 */
using UnityEngine;

namespace elbeRo.UI.Transition
{
    public abstract class AbstractTransition : MonoBehaviour
    {
        /// <summary>Moves the part out; it ends hidden.</summary>
        public virtual void TweenOut()
        {
            gameObject.SetActive(false);
        }
    }

    public interface ITransitionContainer
    {
        AbstractTransition[] Transitions { get; }
    }

    public static class ITransitionContainerExtension
    {
        public static void TweenOut(this ITransitionContainer container)
        {
            foreach (AbstractTransition transition in container.Transitions)
                transition.TweenOut();
        }
    }
}
