/*
 * The two skills of a costume that coins or a rewarded video upgrade, and why an upgrade failed.
 */
using System;

namespace CYVATRA.Game.Costumes
{
    public enum Skill
    {
        None,
        Speed,
        Airtime,
    }

    [Flags]
    public enum UpgradeError
    {
        None = 0,
        NotEnoughCredits = 1,
        MaxReached = 2,
    }
}
