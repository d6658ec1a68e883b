/*
 * Runs the player's timed quests one at a time, in the order of the quest database. Starting a
 * quest saves its record and lets the quest's settings count progress from the game's events;
 * each step is saved, and reaching the target, or the time limit running out, raises
 * QuestFinished. A quest saved before a restart goes on counting once its record is loaded.
 * Finishing the quest stops counting and clears it, so the next one can start.
 */
using System;
using System.Linq;
using CYVATRA.Game.Missions.Events;
using CYVATRA.Game.Missions.Records;
using elbeRo.Database;
using elbeRo.EventSystems;
using elbeRo.Platform;

namespace CYVATRA.Game.Missions
{
    public enum QuestState
    {
        NotStarted,
        Running,
        Successful,
        Failed,
    }

    public class QuestDatabase : AbstractGenericObjectDatabase<AbstractQuestSettings>
    {
    }

    public static class QuestManager
    {
        private const string CurrentQuestKey = "Quest.Current";
        private const string NextQuestKey = "Quest.NextIndex";

        private static QuestRecord currentQuest;

        public static QuestRecord CurrentQuest
        {
            get
            {
                if (currentQuest == null)
                {
                    currentQuest = PlayerPrefsManager.GetObject<QuestRecord>(CurrentQuestKey);
                    if (currentQuest != null)
                        Follow();
                }
                return currentQuest;
            }
        }

        public static QuestState CurrentQuestState
        {
            get { return CurrentQuest == null ? QuestState.NotStarted : CurrentQuest.QuestState; }
        }

        public static void StartNewQuest()
        {
            if (CurrentQuest != null)
                FinishCurrentQuest();
            AbstractGenericObjectDatabase<AbstractQuestSettings> database;
            if (!RuntimeDatabaseManager.TryGetDatabase(out database) || database.Items.Count == 0)
                return;
            int index = PlayerPrefsManager.GetInt(NextQuestKey) % database.Items.Count;
            PlayerPrefsManager.SetInt(NextQuestKey, index + 1);
            currentQuest = new QuestRecord { QuestId = database.Items[index].Id, StartTime = DateTime.Now };
            Save();
            Follow();
        }

        /// <summary>Counts the current quest's progress and checks its time limit.</summary>
        private static void Follow()
        {
            currentQuest.Settings.AddQuestProgressHandler(Advance);
            currentQuest.Controller.Timer.OnTimerInterval += CheckTimeLimit;
        }

        public static void FinishCurrentQuest()
        {
            if (CurrentQuest == null)
                return;
            CurrentQuest.Settings.RemoveQuestProgressHandler();
            CurrentQuest.Controller.Timer.OnTimerInterval -= CheckTimeLimit;
            currentQuest = null;
            PlayerPrefsManager.DeleteKey(CurrentQuestKey);
        }

        /// <summary>Keeps the current quest's record, collected prizes included.</summary>
        public static void Save()
        {
            PlayerPrefsManager.SetObject(CurrentQuestKey, CurrentQuest);
        }

        private static void Advance()
        {
            if (CurrentQuest.QuestState != QuestState.Running)
                return;
            CurrentQuest.Progress++;
            Save();
            if (CurrentQuest.QuestState == QuestState.Successful)
                EventSystem.Instance.Raise(new QuestFinished { Quest = CurrentQuest });
        }

        private static void CheckTimeLimit()
        {
            if (CurrentQuest != null && CurrentQuest.QuestState == QuestState.Failed)
            {
                CurrentQuest.Controller.Timer.OnTimerInterval -= CheckTimeLimit;
                EventSystem.Instance.Raise(new QuestFinished { Quest = CurrentQuest });
            }
        }
    }
}
