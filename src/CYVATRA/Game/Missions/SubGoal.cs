/*
 * One goal of a quest: the value to reach and the prize for reaching it.
 */
using System;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.Game.Missions
{
    [Serializable]
    public class SubGoal
    {
        [SerializeField]
        private int targetValue;
        [SerializeField]
        private AbstractPrizeItem prize;

        public SubGoal(AbstractPrizeItem prize)
        {
            this.prize = prize;
        }

        public int TargetValue
        {
            get { return targetValue; }
        }

        public AbstractPrizeItem Prize
        {
            get { return prize; }
        }
    }
}
