/*
 * The saved state of a quest the player has started: which quest, its progress, when it started
 * and which goal prizes were collected. Its goals carry their prizes; a goal is finished once the
 * progress reaches its target, and collecting it unlocks its prize. The quest is successful at its
 * main goal's target and has failed when its time limit ran out first. Its controller counts the
 * time left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using CYVATRA.Game.Costumes;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages.Unlockables;
using elbeRo.Database;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;

namespace CYVATRA.Game.Missions.Records
{
    public class SubGoalRecord
    {
        public SubGoalRecord(SubGoal goal)
        {
            TargetValue = goal.TargetValue;
            Prize = goal.Prize;
        }

        public int TargetValue { get; private set; }
        public AbstractPrizeItem Prize { get; set; }
        public bool PrizeCollected { get; set; }

        public bool GetIsFinished(int value)
        {
            return value >= TargetValue;
        }
    }

    public class QuestRecord
    {
        private AbstractQuestSettings settings;
        private List<SubGoalRecord> goals;
        private SubGoalRecord mainGoal;
        private QuestController controller;

        public int QuestId { get; set; }
        public int Progress { get; set; }
        public DateTime StartTime { get; set; }
        public List<bool> CollectedGoals { get; set; } = new List<bool>();

        [JsonIgnore]
        public AbstractQuestSettings Settings
        {
            get
            {
                AbstractGenericObjectDatabase<AbstractQuestSettings> database;
                return settings ?? (settings = RuntimeDatabaseManager.TryGetDatabase(out database) ? database.GetById(QuestId) : null);
            }
        }

        [JsonIgnore]
        public List<SubGoalRecord> QuestGoals
        {
            get
            {
                if (goals == null)
                {
                    goals = Settings.Goals.Select(g => new SubGoalRecord(g)).ToList();
                    for (int i = 0; i < goals.Count && i < CollectedGoals.Count; i++)
                        goals[i].PrizeCollected = CollectedGoals[i];
                }
                return goals;
            }
        }

        [JsonIgnore]
        public SubGoalRecord MainGoal
        {
            get { return mainGoal ?? (mainGoal = new SubGoalRecord(Settings.MainGoal) { PrizeCollected = CollectedGoals.Count > Settings.Goals.Count && CollectedGoals.Last() }); }
        }

        [JsonIgnore]
        public int TargetValue { get { return Settings.TargetValue; } }

        [JsonIgnore]
        public float ProgressPercentage { get { return Math.Min(1f, (float)Progress / TargetValue); } }

        [JsonIgnore]
        public QuestState QuestState
        {
            get
            {
                if (Progress >= TargetValue)
                    return QuestState.Successful;
                return Controller.GetRemainingTime() <= TimeSpan.Zero ? QuestState.Failed : QuestState.Running;
            }
        }

        [JsonIgnore]
        public QuestController Controller { get { return controller ?? (controller = new QuestController(this)); } }

        public string GetLocalizedDescription()
        {
            return Localizer.Get(Settings.Description).Replace("{VALUE}", TargetValue.ToString());
        }

        /// <summary>Marks the goal's prize collected, unlocks it and keeps the mark.</summary>
        public void CollectPrize(SubGoalRecord goal)
        {
            goal.PrizeCollected = true;
            goal.Prize.UnlockPrizeItem(1);
            CollectedGoals = QuestGoals.Select(g => g.PrizeCollected).Concat(new[] { MainGoal.PrizeCollected }).ToList();
        }
    }

    public class QuestController
    {
        private readonly QuestRecord quest;
        private TimeTracker timer;

        public QuestController(QuestRecord quest)
        {
            this.quest = quest;
        }

        public TimeTracker Timer { get { return timer ?? (timer = new TimeTracker(quest.StartTime, 1)); } }

        public TimeSpan GetRemainingTime()
        {
            return quest.StartTime + quest.Settings.TimeLimit - DateTime.Now;
        }

        public string GetRemainingTimeString()
        {
            TimeSpan remaining = GetRemainingTime();
            return (remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero).ToDayTimeString();
        }

        /// <summary>A goal whose costume the player owns already offers the next costume to buy instead.</summary>
        public void ReplaceOwnedRewards()
        {
            foreach (SubGoalRecord goal in quest.QuestGoals.Concat(new[] { quest.MainGoal }))
            {
                CostumeItem replacement;
                if (!goal.PrizeCollected && goal.Prize is CostumeItem && goal.Prize.IsUnlocked && (replacement = CostumeManager.GetNewCostume()) != null)
                    goal.Prize = replacement;
            }
        }
    }
}
