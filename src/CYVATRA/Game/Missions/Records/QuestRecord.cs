/*
 * The saved state of a quest the player has started.
 */
namespace CYVATRA.Game.Missions.Records
{
    public class QuestRecord
    {
    }
}
