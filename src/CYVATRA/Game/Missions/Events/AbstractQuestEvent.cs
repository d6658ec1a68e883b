/*
 * Base for pooled game events that carry a quest record; Quest is cleared on return to the pool,
 * so a reused event holds no stale quest.
 */
using elbeRo.EventSystems.Events;
using CYVATRA.Game.Missions.Records;

namespace CYVATRA.Game.Missions.Events
{
    public abstract class AbstractQuestEvent : GameEvent
    {
        public QuestRecord Quest { get; set; }

        public override void OnReturnedToPool()
        {
            base.OnReturnedToPool();
            Quest = null;
        }
    }
}
