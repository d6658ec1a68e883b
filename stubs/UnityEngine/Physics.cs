// Stand-in for Unity's 3D physics body and particle system: only the members this project calls.
// The body keeps its velocity; the physics step that would move it is not rebuilt.
namespace UnityEngine
{
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        private bool emitting = true;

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
}
