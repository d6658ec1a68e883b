/*
 * The worlds of levels: the one being played, and whether a newly unlocked world still waits to be
 * shown on the world selection. A world is unlocked once its requirement is met; interacting with
 * it tells whether it is. A world of regular levels holds an arena (prefab and music) per show
 * type. The world database holds every world; the world camera films the world.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using elbeRo.Audio;
using elbeRo.Database;
using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.World
{
    public enum ShowType
    {
        NormalShow,
        EventShow,
    }

    public abstract class AbstractWorld : IdAsset
    {
        public int WorldId { get { return Id; } }

        public abstract bool UnlockRequirementsFulfilled { get; }

        public bool IsUnlocked { get { return UnlockRequirementsFulfilled; } }

        public virtual string UnlockWorldLoca { get { return string.Empty; } }

        public virtual void TryInteraction(Action<bool> onInteraction = null)
        {
            if (onInteraction != null)
                onInteraction(IsUnlocked);
        }
    }

    [Serializable]
    public class ArenaSettings
    {
        public ShowType showType;
        public GameObject arenaPrefab;
        public AudioObject music;
    }

    public class LevelWorld : AbstractWorld
    {
        [SerializeField]
        private List<ArenaSettings> arenas = new List<ArenaSettings>();

        public override bool UnlockRequirementsFulfilled { get { return true; } }

        public ArenaSettings GetArenaByType(ShowType showType)
        {
            return arenas.FirstOrDefault(a => a.showType == showType);
        }
    }

    public class WorldDatabase : AbstractGenericObjectDatabase<AbstractWorld>
    {
        public static IEnumerable<T> GetWorldsOfType<T>() where T : AbstractWorld
        {
            AbstractGenericObjectDatabase<AbstractWorld> database;
            return RuntimeDatabaseManager.TryGetDatabase(out database) ? database.Items.OfType<T>() : Enumerable.Empty<T>();
        }

        public static AbstractWorld GetWorld(int id)
        {
            return GetWorldsOfType<AbstractWorld>().FirstOrDefault(w => w.WorldId == id);
        }
    }

    public class WorldCamera : MonoBehaviourSingleton<WorldCamera>
    {
    }

    public static class WorldManager
    {
        public static AbstractWorld CurrentWorld { get; set; }

        public static bool HasPendingUnlockWorld { get; set; }
    }
}
