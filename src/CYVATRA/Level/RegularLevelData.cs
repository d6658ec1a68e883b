/*
 * A level of the regular worlds: its id over all worlds, its world and its index within it, the
 * speed and air time a costume should have for it, and the stars won in it (player prefs).
 */
using CYVATRA.World;
using elbeRo.Platform;
using UnityEngine;

namespace CYVATRA.Level
{
    public class RegularLevelData : PlayableLevelData
    {
        [SerializeField]
        private int levelId;
        [SerializeField]
        private int indexInWorld;
        [SerializeField]
        private AbstractWorld world;
        [SerializeField]
        private float recommendedSpeed;
        [SerializeField]
        private float recommendedAirtime;

        public int LevelId { get { return levelId; } }
        public int IndexInWorld { get { return indexInWorld; } }
        public AbstractWorld World { get { return world; } }
        public float RecommendedSpeed { get { return recommendedSpeed; } }
        public float RecommendedAirtime { get { return recommendedAirtime; } }
        public int WonStars { get { return PlayerPrefsManager.GetInt("Level." + levelId + ".Stars"); } }
    }
}
