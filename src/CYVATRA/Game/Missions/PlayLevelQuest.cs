/*
 * Advances on successful completions of quest-eligible playable levels. AddQuestProgressHandler
 * stores one callback and subscribes to level-completed events; RemoveQuestProgressHandler
 * unsubscribes.
 */
using System;
using elbeRo.Database;
using elbeRo.EventSystems;
using CYVATRA.Events.Level;
using CYVATRA.Level;
using CYVATRA.LevelEditor.Level;
using CYVATRA.LevelEditor.World;
using UnityEngine;

namespace CYVATRA.Game.Missions
{
    public class PlayLevelQuest : AbstractQuestSettings
    {
        #region Fields

        private Action eventHandler;

        #endregion

        #region Functions

        public override void AddQuestProgressHandler(Action eventHandler)
        {
            // Replaces any earlier callback, so only the latest one is invoked.
            this.eventHandler = eventHandler;

            EventSystem.Instance
                .AddListener<LevelCompletedEvent<PlayableLevelData>>(QuestEventHandler);
        }

        public override void RemoveQuestProgressHandler()
        {
            EventSystem.Instance
                .RemoveListener<LevelCompletedEvent<PlayableLevelData>>(QuestEventHandler);
        }

        private void QuestEventHandler(LevelCompletedEvent<PlayableLevelData> e)
        {
            // Failed attempts and levels not eligible for quests are ignored.
            if (e.Level.IsEligibleForQuests && e.Succeeded)
            {
                if (eventHandler != null)
                    eventHandler();
            }
        }

        #endregion
    }
}
