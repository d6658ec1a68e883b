/*
 * A range of floats set in the inspector, and a random value within it. GameObject.Destroy hands a
 * pooled object back to its pool.
 */
using System;
using UnityEngine;

namespace elbeRo.General
{
    [Serializable]
    public struct MinMaxFloat
    {
        public float min;
        public float max;

        public float RandomRange()
        {
            return UnityEngine.Random.Range(min, max);
        }
    }
}

namespace elbeRo.General.CachedObjectExtension
{
    public static class GameObjectExtension
    {
        public static void Destroy(this GameObject gameObject)
        {
            elbeRo.Pooling.GameObjectPool.ReturnToPool(gameObject);
        }
    }
}
