/*
 * Game-wide events by type: listeners are added and removed per event type, and Raise hands an
 * event to every listener of its type, then returns it to the pool.
 */
using System;
using System.Collections.Generic;
using elbeRo.EventSystems.Events;
using elbeRo.Singleton;

namespace elbeRo.EventSystems
{
    public sealed class EventSystem : AbstractSingleton<EventSystem>
    {
        private readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

        public void AddListener<T>(Action<T> listener) where T : GameEvent
        {
            Delegate current;
            listeners.TryGetValue(typeof(T), out current);
            listeners[typeof(T)] = Delegate.Combine(current, listener);
        }

        public void RemoveListener<T>(Action<T> listener) where T : GameEvent
        {
            Delegate current;
            if (listeners.TryGetValue(typeof(T), out current))
                listeners[typeof(T)] = Delegate.Remove(current, listener);
        }

        public void Raise<T>(T gameEvent) where T : GameEvent
        {
            Delegate current;
            if (listeners.TryGetValue(typeof(T), out current) && current != null)
                ((Action<T>)current)(gameEvent);
            gameEvent.OnReturnedToPool();
        }
    }
}

namespace elbeRo.EventSystems.Events
{
    /// <summary>Base of every event; OnReturnedToPool clears what a reused event must not keep.</summary>
    public abstract class GameEvent
    {
        public virtual void OnReturnedToPool()
        {
        }
    }
}
