/*
 * Starts levels: the level being played is held by the current level controller, and restarting
 * starts that level again. Callers get their callback once the level has started. The level picked
 * on the level selection, whether the last level was finished, and the level a try-out costume is
 * played in (the picked one, else the first regular level) are kept here too. Finishing a level
 * raises LevelCompletedEvent. LevelDatabase holds every level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYVATRA.Events.Level;
using elbeRo.Database;
using elbeRo.EventSystems;
using UnityEngine;

namespace CYVATRA.Level
{
    public abstract class PlayableLevelData : IdAsset
    {
        /// <summary>Whether finishing the level counts for quests.</summary>
        public virtual bool IsEligibleForQuests { get { return true; } }
    }

    public class LevelDatabase : AbstractGenericObjectDatabase<PlayableLevelData>
    {
        /// <summary>The regular level with the level id, or null.</summary>
        public static T GetLevel<T>(int levelId) where T : PlayableLevelData
        {
            return RegularLevels().FirstOrDefault(l => l.LevelId == levelId) as T;
        }

        internal static RegularLevelData FirstRegularLevel()
        {
            return RegularLevels().FirstOrDefault();
        }

        /// <summary>The regular levels of the database; none when there is no database.</summary>
        private static IEnumerable<RegularLevelData> RegularLevels()
        {
            AbstractGenericObjectDatabase<PlayableLevelData> database;
            return RuntimeDatabaseManager.TryGetDatabase(out database) ? database.Items.OfType<RegularLevelData>() : Enumerable.Empty<RegularLevelData>();
        }
    }

    public class LevelController
    {
        public LevelController(PlayableLevelData level)
        {
            Level = level;
        }

        public PlayableLevelData Level { get; private set; }
    }

    public static class LevelManager
    {
        public static LevelController CurrentLevelController { get; private set; }

        public static RegularLevelData CurrentSelectedLevel { get; set; }

        public static bool LastLevelFinished { get; set; }

        public static RegularLevelData GetTryOutLevel()
        {
            return CurrentSelectedLevel ?? LevelDatabase.FirstRegularLevel();
        }

        public static void StartLevel(PlayableLevelData level, Action onStarted = null)
        {
            CurrentLevelController = new LevelController(level);
            Debug.Log("level: started " + level.name);
            if (onStarted != null)
                onStarted();
        }

        /// <summary>Ends the level being played and tells whether it was won (LevelCompletedEvent).</summary>
        public static void FinishLevel(bool succeeded)
        {
            LastLevelFinished = succeeded;
            EventSystem.Instance.Raise(new LevelCompletedEvent<PlayableLevelData> { Level = CurrentLevelController.Level, Succeeded = succeeded });
        }

        public static void RestartLevel()
        {
            StartLevel(CurrentLevelController.Level);
        }
    }
}
