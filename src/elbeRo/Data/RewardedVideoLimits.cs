/*
 * One entry of the rewarded video limits in the game settings.
 */
using System;

namespace elbeRo.Data
{
    [Serializable]
    public class RewardedVideoLimits
    {
    }
}
