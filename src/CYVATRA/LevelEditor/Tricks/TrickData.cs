/*
 * A trick of the level editor's catalogue: the bonus time it gives and the prefab it places, once
 * at each of its offsets from where the player put it. Buying it is kept in the player prefs.
 * Tricks are art that isn't shipped here: a trick without a prefab places a blank one.
 */
using System.Collections.Generic;
using CYVATRA.Show.Tricks;
using elbeRo.Database;
using elbeRo.Platform;
using UnityEngine;

namespace CYVATRA.LevelEditor.Tricks
{
    public class TrickData : IdAsset
    {
        [SerializeField]
        private float bonusTime;
        [SerializeField]
        private GameObject prefab;
        [SerializeField]
        private List<Vector3> offsets = new List<Vector3> { Vector3.zero };

        public float BonusTime { get { return bonusTime; } }

        public bool IsBought
        {
            get { return PlayerPrefsManager.GetBool("Trick." + Id + ".Bought"); }
            set { PlayerPrefsManager.SetBool("Trick." + Id + ".Bought", value); }
        }

        public List<TricksetElement> GetElements(Vector3 position)
        {
            if (!prefab)
            {
                prefab = new GameObject(name);
                prefab.SetActive(false);
            }
            return offsets.ConvertAll(offset => new TricksetElement { Prefab = prefab, Position = position + offset });
        }
    }
}
