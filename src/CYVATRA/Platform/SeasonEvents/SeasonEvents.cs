/*
 * Seasonal events and their settings, looked up by event type in the season event database.
 */
using elbeRo.Database;

using UnityEngine;

namespace CYVATRA.Platform.SeasonEvents
{
    public enum SeasonEvent
    {
        None,
    }

    public class SeasonEventSettings : IdAsset
    {
        [SerializeField]
        private SeasonEvent type;

        public SeasonEvent Type { get { return type; } }
    }

    public class SeasonEventsDatabase : AbstractGenericObjectDatabase<SeasonEventSettings>
    {
        /// <summary>The settings of the event type, or null when there are none.</summary>
        public static SeasonEventSettings GetSeasonEventByType(SeasonEvent type)
        {
            AbstractGenericObjectDatabase<SeasonEventSettings> database;
            return RuntimeDatabaseManager.TryGetDatabase(out database) ? database.FindAll(s => s.Type == type).Find(s => true) : null;
        }
    }
}
