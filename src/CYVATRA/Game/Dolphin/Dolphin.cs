/*
 * The player's dolphin: the agent whose controls, bend and costume sit on it or its children; its
 * player wears the current costume.
 */
using CYVATRA.Shop;
using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
    /// <summary>
    /// The singleton agent whose parts are found by component lookups on each read.
    /// </summary>
    public sealed class Dolphin : MonoBehaviourSingleton<Dolphin>, IPlayerAgent
    {
        /// <summary>
        /// Builds a new PlayerData on every read, so it follows the current costume.
        /// </summary>
        public PlayerData Player
        {
            get { return new PlayerData(CostumeManager.CurrentCostume); }
        }

        public Transform CachedTransform { get { return cachedTransform; } }

        public GameObject CachedGameObject { get { return cachedGameObject; } }

        /// <summary>
        /// GetComponent runs on every read.
        /// </summary>
        public Rigidbody CachedRigidbody { get { return GetComponent<Rigidbody>(); } }

        public IPlayerControls Controls
        {
            // false skips inactive objects; the search includes the dolphin itself.
            get { return GetComponentInChildren<IPlayerControls>(false); }
        }

        public IPlayerSpawner Spawner
        {
            // Searched upward from the dolphin through its parents.
            get { return GetComponentInParent<IPlayerSpawner>(); }
        }

        public DolphinBend Bend
        {
            get { return GetComponentInChildren<DolphinBend>(false); }
        }

        public DolphinCostume Costume
        {
            get { return GetComponentInChildren<DolphinCostume>(false); }
        }
    }
}
