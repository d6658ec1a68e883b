// Stand-in for the Unity engine's Camera and AnimationCurve: only the members this project calls.
// Nothing is drawn, so the main camera maps the world onto the viewport one to one.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera main_;

        public static Camera main => main_ ? main_ : main_ = new GameObject("Main Camera").AddComponent<Camera>();

        public Vector3 WorldToViewportPoint(Vector3 position) => position;

        public Vector3 ViewportToWorldPoint(Vector3 position) => position;

        public Vector3 WorldToScreenPoint(Vector3 position) => position;

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    /// <summary>A curve through its keys, straight between them.</summary>
    public class AnimationCurve
    {
        private readonly List<Keyframe> keys = new List<Keyframe>();

        /// <summary>Index of the new key; -1 when a key stands at that time already.</summary>
        public int AddKey(float time, float value)
        {
            return keys.Exists(k => k.time == time) ? -1 : AddKey(new Keyframe(time, value, 0, 0));
        }

        public int AddKey(Keyframe key)
        {
            keys.Add(key);
            keys.Sort((a, b) => a.time.CompareTo(b.time));
            return keys.IndexOf(key);
        }

        public float Evaluate(float time)
        {
            if (keys.Count == 0)
                return 0;
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Count; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys.Last().value;
        }
    }
}
