/*
 * One slot of the prize wheel as the game settings list it.
 */
using System;

namespace CYVATRA.UI.Dialogues.PrizeWheel
{
    [Serializable]
    public class PrizeWheelRewardSlot
    {
    }
}
