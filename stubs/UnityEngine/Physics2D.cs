// Stand-in for the Unity engine's 2D physics queries (Physics2D, Collider2D, BoxCollider2D,
// RaycastHit2D, ContactFilter2D): every enabled collider on an active GameObject is an
// axis-aligned box around its transform, on its GameObject's layer, at the depth of its transform
// z. Casts and overlaps are computed from those boxes; no simulation is run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CapsuleDirection2D { Vertical, Horizontal }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;

        public Transform transform => collider ? collider.transform : null;
    }

    [Serializable]
    public struct ContactFilter2D
    {
        public bool useLayerMask;
        public LayerMask layerMask;
        public bool useDepth;
        public float minDepth;
        public float maxDepth;

        internal bool Accepts(Collider2D c) =>
            (!useLayerMask || Physics2D.InMask(c, layerMask)) && (!useDepth || (c.depth >= minDepth && c.depth <= maxDepth));
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        internal Vector2 center => (Vector2)transform.position + offset;
        internal float depth => transform.position.z;
        internal abstract Vector2 halfSize { get; }
        internal Vector2 min => center - halfSize;
        internal Vector2 max => center + halfSize;

        internal bool Contains(Vector2 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>
        /// The box keeps its size and stays axis-aligned whatever the transform's scale and
        /// rotation, and offset is added unscaled; in Unity a BoxCollider2D scales and turns with
        /// its transform.
        /// </summary>
        internal override Vector2 halfSize => size / 2;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~0;

        /// <summary>
        /// The masks set here are only stored and read back. No cast or overlap in this stub
        /// consults them, while Unity uses them to decide which layers' colliders make contact in
        /// the simulation.
        /// </summary>
        private static readonly int[] layerCollisionMasks = Enumerable.Repeat(~0, 32).ToArray();

        /// <summary>
        /// Only stored, since nothing is simulated here and no body falls under it; Unity applies
        /// this gravity to bodies on each physics step.
        /// </summary>
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        public static void SetLayerCollisionMask(int layer, int layerMask) => layerCollisionMasks[layer] = layerMask;

        public static int GetLayerCollisionMask(int layer) => layerCollisionMasks[layer];

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            RaycastAll(origin, direction, distance, layerMask, minDepth, maxDepth).FirstOrDefault();

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Query(layerMask, minDepth, maxDepth))
            {
                if (SlabCast(origin, d, c, distance, out float t))
                    hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            RaycastAll(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);

        /// <summary>Meets each collider where the 3D ray crosses the plane at the collider's depth.</summary>
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Query(layerMask, -Mathf.Infinity, Mathf.Infinity))
            {
                if (Math.Abs(ray.direction.z) < 1e-6f)
                    continue;
                float t = (c.depth - ray.origin.z) / ray.direction.z;
                Vector2 p = ray.origin + ray.direction * t;
                if (t >= 0 && t <= distance && c.Contains(p))
                    hits.Add(new RaycastHit2D { collider = c, point = p, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            OverlapPointAll(point, layerMask, minDepth, maxDepth).FirstOrDefault();

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            Query(layerMask, minDepth, maxDepth).Where(c => c.Contains(point)).ToArray();

        public static int OverlapPoint(Vector2 point, ContactFilter2D contactFilter, Collider2D[] results) =>
            Fill(AllColliders().Where(c => contactFilter.Accepts(c) && c.Contains(point)), results);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            OverlapCircleAll(point, radius, layerMask, minDepth, maxDepth).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            Query(layerMask, minDepth, maxDepth).Where(c => CircleHits(point, radius, c)).ToArray();

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            Query(layerMask, minDepth, maxDepth).FirstOrDefault(c => BoxHits(point, size / 2, angle, c));

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity) =>
            OverlapAreaAll(pointA, pointB, layerMask, minDepth, maxDepth).FirstOrDefault();

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers,
            float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            Vector2 center = (pointA + pointB) / 2;
            Vector2 half = new Vector2(Math.Abs(pointA.x - pointB.x), Math.Abs(pointA.y - pointB.y)) / 2;
            return Query(layerMask, minDepth, maxDepth).Where(c => BoxHits(center, half, 0, c)).ToArray();
        }

        /// <summary>The capsule is a rotated box between two end circles.</summary>
        public static Collider2D OverlapCapsule(Vector2 point, Vector2 size, CapsuleDirection2D direction, float angle,
            int layerMask = DefaultRaycastLayers, float minDepth = -Mathf.Infinity, float maxDepth = Mathf.Infinity)
        {
            bool vertical = direction == CapsuleDirection2D.Vertical;
            float radius = (vertical ? size.x : size.y) / 2;
            float halfLength = Math.Max(0, (vertical ? size.y : size.x) / 2 - radius);
            float a = angle * Mathf.Deg2Rad;
            Vector2 axis = vertical ? new Vector2(-Mathf.Sin(a), Mathf.Cos(a)) : new Vector2(Mathf.Cos(a), Mathf.Sin(a));
            Vector2 boxHalf = vertical ? new Vector2(radius, halfLength) : new Vector2(halfLength, radius);
            return Query(layerMask, minDepth, maxDepth).FirstOrDefault(c =>
                BoxHits(point, boxHalf, angle, c) || CircleHits(point + axis * halfLength, radius, c) || CircleHits(point - axis * halfLength, radius, c));
        }

        /// <summary>Colliders, other than those on the collider's own GameObject, that its box touches.</summary>
        public static int OverlapCollider(Collider2D collider, ContactFilter2D contactFilter, Collider2D[] results) =>
            Fill(Overlapping(collider, contactFilter), results);

        internal static IEnumerable<Collider2D> Overlapping(Collider2D collider, ContactFilter2D contactFilter) =>
            AllColliders().Where(c => c.gameObject != collider.gameObject && contactFilter.Accepts(c)
                && BoxHits(collider.center, collider.halfSize, 0, c));

        internal static bool InMask(Collider2D c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        private static IEnumerable<Collider2D> AllColliders() =>
            GameObject.All.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);

        private static IEnumerable<Collider2D> Query(int layerMask, float minDepth, float maxDepth) =>
            AllColliders().Where(c => InMask(c, layerMask) && c.depth >= minDepth && c.depth <= maxDepth);

        private static int Fill(IEnumerable<Collider2D> found, Collider2D[] results)
        {
            int count = 0;
            foreach (Collider2D c in found.Take(results.Length))
                results[count++] = c;
            return count;
        }

        private static bool SlabCast(Vector2 o, Vector2 d, Collider2D c, float distance, out float enter)
        {
            enter = 0;
            float exit = distance;
            float[] origin = { o.x, o.y }, dir = { d.x, d.y }, min = { c.min.x, c.min.y }, max = { c.max.x, c.max.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                        return false;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit;
        }

        private static bool CircleHits(Vector2 center, float radius, Collider2D c)
        {
            Vector2 nearest = new Vector2(Mathf.Clamp(center.x, c.min.x, c.max.x), Mathf.Clamp(center.y, c.min.y, c.max.y));
            return (center - nearest).magnitude <= radius;
        }

        // Separating-axis test of a box rotated by angle degrees against the collider's box.
        private static bool BoxHits(Vector2 center, Vector2 half, float angle, Collider2D c)
        {
            float a = angle * Mathf.Deg2Rad;
            Vector2 u = new Vector2(Mathf.Cos(a), Mathf.Sin(a)), v = new Vector2(-Mathf.Sin(a), Mathf.Cos(a));
            Vector2 between = center - c.center, other = c.halfSize;
            foreach (Vector2 axis in new[] { new Vector2(1, 0), new Vector2(0, 1), u, v })
            {
                float reach = half.x * Math.Abs(Vector2.Dot(u, axis)) + half.y * Math.Abs(Vector2.Dot(v, axis))
                    + other.x * Math.Abs(axis.x) + other.y * Math.Abs(axis.y);
                if (Math.Abs(Vector2.Dot(between, axis)) > reach)
                    return false;
            }
            return true;
        }
    }
}
