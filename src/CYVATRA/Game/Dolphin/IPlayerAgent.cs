/*
 * What a dolphin in play offers to the components on it, whether the player steers it or a ghost
 * replays it.
 */
namespace CYVATRA.Game.Dolphin
{
    public interface IPlayerAgent
    {
        IPlayerControls Controls { get; }
        IPlayerSpawner Spawner { get; }
        DolphinBend Bend { get; }
    }

    public interface IPlayerControls
    {
        bool InputEnabled { get; set; }
    }

    public interface IPlayerSpawner
    {
    }
}
