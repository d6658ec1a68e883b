// Stand-in for Unity's 3D physics body and collider, particle system and animator: only the members
// this project calls. The body keeps its velocity; the physics step, the particles and the
// animation clips are not rebuilt.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
    }

    /// <summary>A body's state; nothing is simulated. Forces change the velocity at once (mass 1),
    /// moves and rotations apply at once.</summary>
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void MovePosition(Vector3 target) => position = target;

        public void MoveRotation(Quaternion target) => rotation = target;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class Collider : Behaviour
    {
    }

    public sealed class ParticleSystem : Component
    {
        private bool emitting = true;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop(bool withChildren = true)
        {
            isPlaying = false;
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                    child.isPlaying = false;
        }

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>A view on the system's emission; setting it changes the system, as in Unity.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get { return system.emitting; }
                set { system.emitting = value; }
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    /// <summary>Keeps the parameters set on it; every state lasts stateLength seconds.</summary>
    public sealed class Animator : Behaviour
    {
        [SerializeField]
        private float stateLength = 1f;
        private readonly System.Collections.Generic.Dictionary<int, bool> parameters = new System.Collections.Generic.Dictionary<int, bool>();

        public static int StringToHash(string name) => name.GetHashCode();

        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;

        public void SetTrigger(int id) => parameters[id] = true;

        public bool GetBool(string name) => parameters.TryGetValue(StringToHash(name), out bool value) && value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { length = stateLength };
    }
}
