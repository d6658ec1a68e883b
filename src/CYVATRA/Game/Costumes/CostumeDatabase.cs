/*
 * The database of all costumes, looked up by costume id.
 */
using elbeRo.Database;

namespace CYVATRA.Game.Costumes
{
    public class CostumeDatabase : AbstractGenericObjectDatabase<CostumeItem>
    {
        /// <summary>The costume with the id, or null when there is none.</summary>
        public static CostumeItem GetCostumeItem(int costumeId)
        {
            AbstractGenericObjectDatabase<CostumeItem> database;
            return RuntimeDatabaseManager.TryGetDatabase(out database) ? database.GetById(costumeId) : null;
        }
    }
}
