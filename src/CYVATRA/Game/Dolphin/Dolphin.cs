/*
 * The player's dolphin: the agent whose controls, bend and costume sit on it or its children.
 */
using elbeRo.Singleton;

namespace CYVATRA.Game.Dolphin
{
    public sealed class Dolphin : MonoBehaviourSingleton<Dolphin>, IPlayerAgent
    {
        public IPlayerControls Controls
        {
            get { return GetComponentInChildren<IPlayerControls>(false); }
        }

        public IPlayerSpawner Spawner
        {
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
