/*
 * What a dolphin in play offers to the components on it, whether the player steers it or a ghost
 * replays it: its player's data, controls that a bump can knock away, its spawner, body and bend.
 */
using UnityEngine;

namespace CYVATRA.Game.Dolphin
{
    public interface IPlayerAgent
    {
        PlayerData Player { get; }
        IPlayerControls Controls { get; }
        IPlayerSpawner Spawner { get; }
        DolphinBend Bend { get; }
        Transform CachedTransform { get; }
        GameObject CachedGameObject { get; }
        Rigidbody CachedRigidbody { get; }
    }

    public interface IPlayerControls
    {
        bool InputEnabled { get; set; }

        void Bounce(Vector3 force);
    }

    public interface IPlayerSpawner
    {
    }
}
