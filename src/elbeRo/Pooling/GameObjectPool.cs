/*
 * Reuses GameObjects made from a prefab: Instantiate hands back a returned copy when there is one
 * and makes a new copy otherwise; ReturnToPool tells the object's components (OnReturnedToPool),
 * deactivates it and keeps it for the next Instantiate of the same prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Pooling
{
    public static class GameObjectPool
    {
        private static readonly Dictionary<GameObject, Stack<GameObject>> returned = new Dictionary<GameObject, Stack<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> prefabOfInstance = new Dictionary<GameObject, GameObject>();

        public static GameObject Instantiate(GameObject prefab)
        {
            return Instantiate(prefab, null, prefab.transform.position);
        }

        public static GameObject Instantiate(GameObject prefab, Transform parent)
        {
            return Instantiate(prefab, parent, parent.position + prefab.transform.position);
        }

        public static GameObject Instantiate(GameObject prefab, Transform parent, Vector3 position)
        {
            Stack<GameObject> free;
            GameObject instance = returned.TryGetValue(prefab, out free) && free.Count > 0 ? free.Pop() : Object.Instantiate(prefab);
            prefabOfInstance[instance] = prefab;
            instance.transform.parent = parent;
            instance.transform.position = position;
            instance.SetActive(true);
            return instance;
        }

        /// <summary>Objects that did not come from the pool are only deactivated.</summary>
        public static void ReturnToPool(GameObject instance)
        {
            instance.BroadcastMessage("OnReturnedToPool");
            instance.SetActive(false);
            instance.transform.parent = null;
            GameObject prefab;
            if (prefabOfInstance.Remove(instance, out prefab))
            {
                if (!returned.ContainsKey(prefab))
                    returned[prefab] = new Stack<GameObject>();
                returned[prefab].Push(instance);
            }
        }
    }
}
