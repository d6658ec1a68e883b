/*
 * A level of the regular worlds: its id over all worlds and its index within its world.
 */
using UnityEngine;

namespace CYVATRA.Level
{
    public class RegularLevelData : PlayableLevelData
    {
        [SerializeField]
        private int levelId;
        [SerializeField]
        private int indexInWorld;

        public int LevelId { get { return levelId; } }
        public int IndexInWorld { get { return indexInWorld; } }
    }
}
