/*
 * One entry of the rewarded video limits in the game settings: how many videos a day the ad
 * location named by location may show.
 */
using System;

namespace elbeRo.Data
{
    [Serializable]
    public class RewardedVideoLimits
    {
        public string location;
        public int dailyLimit;
    }
}
