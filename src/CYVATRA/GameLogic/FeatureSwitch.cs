/*
 * A build feature that is switched on or off per platform, and the kinds of promotion shown
 * between levels.
 */
using System;

namespace CYVATRA.GameLogic
{
    [Serializable]
    public class FeatureSwitch
    {
        public bool android;
    }

    public enum LevelCompletePromotion
    {
        None,
    }
}
