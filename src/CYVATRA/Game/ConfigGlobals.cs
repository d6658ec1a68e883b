/*
 * The game's tuning values, read from the ConfigGlobals settings by name. Init loads them once;
 * the first read loads them too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Game
{
    /// <summary>
    /// Each member's name is the key it looks up, so SwipePower reads the global whose key is
    /// "SwipePower".
    /// </summary>
    public enum ControlGlobals
    {
        SwipePower,
        SwipeLength,
        AirForce,
        AirDrag,
        WaterForce,
        WaterDrag,
        ForceModifier,
        BuffsAirTimeRange,
        BuffsAirTimeMultiplier,
        BuffsSpeedRange,
        BuffsSpeedMultiplier
    }

    public sealed class ConfigGlobals : ScriptableObject
    {
        [Serializable]
        public class Global
        {
            public string key;
            public float value;
        }

        [SerializeField]
        private List<Global> globals = new List<Global>();

        /// <summary>
        /// The cached settings asset, shared by every read.
        /// </summary>
        private static ConfigGlobals loaded;

        /// <summary>
        /// Loads only while nothing is cached; Unity's bool test also treats a destroyed asset as
        /// empty, so that reloads it.
        /// </summary>
        public static void Init()
        {
            if (!loaded)
                loaded = Resources.Load<ConfigGlobals>("ConfigGlobals");
        }

        public static float GetFloat(ControlGlobals key)
        {
            Init();
            // Compares the member's name with each entry's key; if keys repeat, the first entry
            // wins.
            return loaded.globals.Find(g => g.key == key.ToString()).value;
        }
    }
}
