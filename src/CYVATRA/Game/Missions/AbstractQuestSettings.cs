/*
 * Base asset for a quest: a localized description, a main goal holding the target value and prize,
 * sub goals, tokens and a time limit stored as seconds. Subclasses choose which game events
 * advance the quest by implementing the handler pair: one attaches a progress callback and the
 * other later detaches it.
 */
using System;
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using elbeRo.EventSystems;
using CYVATRA.Game.Missions.Tokens;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.Game.Missions
{
    public abstract class AbstractQuestSettings : IdAsset
    {
        #region Fields

        [HideInInspector]
        [LocalizedString]
        [VerifyLocalizationAvailable]
        [SerializeField]
        private string questDescription;

        [HideInInspector]
        [SerializeField]
        private SubGoal mainGoal;

        [HideInInspector]
        [VerifyNotNull]
        [VerifyContiguous]
        [SerializeField]
        private List<SubGoal> goals;

        [HideInInspector]
        [SerializeField]
        private List<AbstractToken> tokens;

        [TimeSpan]
        [HideInInspector]
        [SerializeField]
        private float timeLimit;

        #endregion

        #region Properties

        public string Description
        {
            get { return questDescription; }
        }

        public List<SubGoal> Goals
        {
            get { return goals; }
        }

        public SubGoal MainGoal
        {
            get { return mainGoal; }
        }

        public List<AbstractToken> Tokens
        {
            get { return tokens; }
        }

        public int TargetValue
        {
            get { return MainGoal.TargetValue; }
        }

        public AbstractPrizeItem MainReward
        {
            get { return MainGoal.Prize; }
        }

        /// <summary>
        /// Stored in seconds; for example, 90 becomes a TimeSpan of 1 minute 30 seconds.
        /// </summary>
        public System.TimeSpan TimeLimit
        {
            get { return System.TimeSpan.FromSeconds(timeLimit); }
        }

        #endregion

        #region Functions

        public abstract void AddQuestProgressHandler(Action eventHandler);

        public abstract void RemoveQuestProgressHandler();

        /// <summary>
        /// Replaces null serialized fields when the asset is enabled. This keeps Goals, Tokens and
        /// MainGoal non-null for a fresh asset, and with them TargetValue and MainReward, which
        /// read through MainGoal.
        /// </summary>
        private void OnEnable()
        {
            if (mainGoal == null)
            {
                mainGoal = new SubGoal(null);
            }

            if (goals == null)
                goals = new List<SubGoal>();

            if (tokens == null)
                tokens = new List<AbstractToken>();
        }

        #endregion
    }
}
