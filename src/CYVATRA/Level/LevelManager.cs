/*
 * Starts levels: the level being played is held by the current level controller, and restarting
 * starts that level again. Callers get their callback once the level has started.
 */
using System;

using UnityEngine;

namespace CYVATRA.Level
{
    public abstract class PlayableLevelData : ScriptableObject
    {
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
