/*
 * A show's tricks come in tricksets; an obstacle trickset places trick prefabs (elements) and
 * gives bonus time. An element is a prefab with its place, turn and size. The show settings
 * describe a show.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Show
{
    public class ShowSettings : ScriptableObject
    {
    }
}

namespace CYVATRA.Show.Tricks
{
    public class TricksetElement
    {
        public GameObject Prefab { get; set; }
        public Vector3 Position { get; set; }
        public Quaternion Rotation { get; set; } = Quaternion.identity;
        public Vector3 Scale { get; set; } = Vector3.one;
    }

    public class Trickset : ScriptableObject
    {
    }

    public class ObstacleTrickset : Trickset
    {
        public List<TricksetElement> TrickPrefabs { get; set; } = new List<TricksetElement>();
        public float TimeBonus { get; set; }
    }
}
