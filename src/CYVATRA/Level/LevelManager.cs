/*
 * Starts levels: the level being played is held by the current level controller, and restarting
 * starts that level again. Callers get their callback once the level has started. The level picked
 * on the level selection, whether the last level was finished, and the level a try-out costume is
 * played in (the picked one, else the first regular level) are kept here too. LevelDatabase holds
 * every level.
 */
using System;
using System.Linq;
using elbeRo.Database;
using UnityEngine;

namespace CYVATRA.Level
{
    public abstract class PlayableLevelData : IdAsset
    {
    }

    public class LevelDatabase : AbstractGenericObjectDatabase<PlayableLevelData>
    {
        /// <summary>The regular level with the level id, or null.</summary>
        public static T GetLevel<T>(int levelId) where T : PlayableLevelData
        {
            AbstractGenericObjectDatabase<PlayableLevelData> database;
            if (!RuntimeDatabaseManager.TryGetDatabase(out database))
                return null;
            return database.Items.OfType<RegularLevelData>().FirstOrDefault(l => l.LevelId == levelId) as T;
        }

        internal static RegularLevelData FirstRegularLevel()
        {
            AbstractGenericObjectDatabase<PlayableLevelData> database;
            return RuntimeDatabaseManager.TryGetDatabase(out database) ? database.Items.OfType<RegularLevelData>().FirstOrDefault() : null;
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

        public static PlayableLevelData CurrentSelectedLevel { get; set; }

        public static bool LastLevelFinished { get; set; }

        public static RegularLevelData GetTryOutLevel()
        {
            return CurrentSelectedLevel as RegularLevelData ?? LevelDatabase.FirstRegularLevel();
        }

        public static void StartLevel(PlayableLevelData level, Action onStarted = null)
        {
            CurrentLevelController = new LevelController(level);
            Debug.Log("level: started " + level.name);
            if (onStarted != null)
                onStarted();
        }

        public static void RestartLevel()
        {
            StartLevel(CurrentLevelController.Level);
        }
    }
}
