// Stand-in for the Unity engine's Rigidbody2D: plain stored properties where Unity only stores
// them, and the point, vector and velocity queries computed from its transform's position and
// rotation (degrees about z) and its velocity and angular velocity (degrees per second). Moves apply at
// once; no simulation is run.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public enum CollisionDetectionMode2D { Discrete, Continuous }

    public sealed class Rigidbody2D : Component
    {
        private bool sleeping;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public float rotation
        {
            get => transform.rotation.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0, 0, value);
        }

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float mass { get; set; } = 1;
        public float inertia { get; set; }
        public float gravityScale { get; set; } = 1;
        public Vector2 centerOfMass { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
        }

        public Vector2 worldCenterOfMass => position + Rotate(centerOfMass, rotation);

        /// <summary>A world point in the body's local space.</summary>
        public Vector2 GetPoint(Vector2 point) => Rotate(point - position, -rotation);

        /// <summary>A world vector in the body's local space.</summary>
        public Vector2 GetVector(Vector2 vector) => Rotate(vector, -rotation);

        public Vector2 GetPointVelocity(Vector2 point)
        {
            Vector2 arm = point - worldCenterOfMass;
            float spin = angularVelocity * Mathf.Deg2Rad;
            return velocity + new Vector2(-spin * arm.y, spin * arm.x);
        }

        /// <summary>The velocity at a point given in the body's local space.</summary>
        public Vector2 GetRelativePointVelocity(Vector2 relativePoint) => GetPointVelocity(position + Rotate(relativePoint, rotation));

        public void MovePosition(Vector2 target) => position = target;

        public void MoveRotation(float target) => rotation = target;

        public void Sleep() => sleeping = true;
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
        public bool IsAwake() => !sleeping;

        public bool OverlapPoint(Vector2 point) => Colliders().Any(c => c.Contains(point));

        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            Collider2D[] found = Colliders().SelectMany(c => Physics2D.Overlapping(c, contactFilter)).Distinct().Take(results.Length).ToArray();
            Array.Copy(found, results, found.Length);
            return found.Length;
        }

        private Collider2D[] Colliders() =>
            gameObject.activeInHierarchy ? GetComponents<Collider2D>().Where(c => c.enabled).ToArray() : new Collider2D[0];

        private static Vector2 Rotate(Vector2 v, float degrees)
        {
            float a = degrees * Mathf.Deg2Rad, cos = Mathf.Cos(a), sin = Mathf.Sin(a);
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }
    }
}
