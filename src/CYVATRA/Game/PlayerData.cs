/*
 * A player in a level, the local one or a ghost: the costume it wears. CYVATRAGame knows whether
 * the game is paused; a change of it raises GamePauseEvent.
 */
using CYVATRA.Events;
using CYVATRA.Game.Costumes;
using elbeRo.EventSystems;

namespace CYVATRA.Game
{
    public class PlayerData
    {
        public PlayerData(CostumeItem costume)
        {
            PlayerCostume = costume;
        }

        public CostumeItem PlayerCostume { get; private set; }
    }

    public static class CYVATRAGame
    {
        private static bool paused;

        public static bool Paused
        {
            get { return paused; }
            set
            {
                if (paused == value)
                    return;
                paused = value;
                EventSystem.Instance.Raise(new GamePauseEvent { Paused = value });
            }
        }
    }
}
