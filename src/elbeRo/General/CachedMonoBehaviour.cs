/*
 * Base for components that read their GameObject and Transform often: both are looked up once and
 * kept. Awake hands on to OnAwake, and IsApplicationShuttingDown tells OnDisable handlers whether
 * the application is quitting.
 */
using UnityEngine;

namespace elbeRo.General
{
    public abstract class CachedMonoBehaviour : MonoBehaviour
    {
        private GameObject cachedGameObjectValue;
        private Transform cachedTransformValue;

        protected static bool IsApplicationShuttingDown { get; private set; }

        public GameObject cachedGameObject
        {
            get { return cachedGameObjectValue ?? (cachedGameObjectValue = gameObject); }
        }

        public Transform cachedTransform
        {
            get { return cachedTransformValue ?? (cachedTransformValue = transform); }
        }

        protected virtual void Awake()
        {
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        private void OnApplicationQuit()
        {
            IsApplicationShuttingDown = true;
        }
    }
}
