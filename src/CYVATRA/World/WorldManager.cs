/*
 * The worlds of levels: the one being played, and whether a newly unlocked world still waits to be
 * shown on the world selection.
 */
using elbeRo.Database;
using UnityEngine;

namespace CYVATRA.World
{
    public abstract class AbstractWorld : IdAsset
    {
        public int WorldId { get { return Id; } }
    }

    public static class WorldManager
    {
        public static AbstractWorld CurrentWorld { get; set; }

        public static bool HasPendingUnlockWorld { get; set; }
    }
}
