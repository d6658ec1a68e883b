/*
 * Marker event with no data beyond the inherited quest record.
 */
namespace CYVATRA.Game.Missions.Events
{
    public sealed class QuestFinished : AbstractQuestEvent
    {

    }
}
