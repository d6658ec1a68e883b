/*
 * Singletons among the scene's components. MonoBehaviourSingleton finds the instance in the scene
 * and creates it on a new GameObject when there is none; WeakMonoBehaviourSingleton only finds
 * it, so it is null until the scene holds one.
 */
using System.Linq;

using UnityEngine;

namespace elbeRo.Singleton
{
    public interface ISingleton
    {
    }

    public abstract class MonoBehaviourSingleton<T> : elbeRo.General.CachedMonoBehaviour, ISingleton where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (!instance || !GameObject.All.Contains(instance.gameObject))
                {
                    instance = WeakMonoBehaviourSingleton<T>.Find();
                    if (!instance)
                    {
                        instance = (T)new GameObject(typeof(T).Name).AddComponent(typeof(T));
                    }
                }
                return instance;
            }
        }
    }

    public abstract class WeakMonoBehaviourSingleton<T> : elbeRo.General.CachedMonoBehaviour, ISingleton where T : MonoBehaviour
    {
        public static T Instance
        {
            get { return Find(); }
        }

        internal static T Find()
        {
            return GameObject.All.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }
}
