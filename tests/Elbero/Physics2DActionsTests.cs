/*
 * Runs the 2D physics actions of the state machine against unit boxes laid out along the x axis,
 * with one state per test whose actions are set through serialized paths. It checks their outputs
 * after one or two frames. Casts given only a direction start from the origin, where the state's
 * GameObject stays, so a hit distance is the gap to a box's near edge. Results are read back as
 * the boxed values of the actions' output parameters.
 */
using System.Linq;
using elbeRo.StateMachine.Actions.Physics2D;
using UnityEngine;
using Xunit;

namespace Tests.Elbero
{
    public class Physics2DActionsTests : Host
    {
        [Fact]
        public void CastsAndOverlapsReportWhatTheyMeet()
        {
            var near = Box("near", 5, 0);
            var far = Box("far", 10, 0, z: 2);
            var closedGate = new GameObject("closed gate");
            closedGate.SetActive(false);
            // If it were active, this box would be met first, at x 2.5. Its parent is inactive, so
            // the ray's nearest hit stays the near box.
            Box("behind the closed gate", 3, 0).transform.parent = closedGate.transform;
            var owner = NewState();
            var ray = owner.AddComponent<Raycast>();
            Set(ray, "direction.value", new Vector2(1, 0));
            var rayAll = owner.AddComponent<RaycastAll>();
            Set(rayAll, "direction.value", new Vector2(1, 0));
            var line = owner.AddComponent<Linecast>();
            Set(line, "start.value", new Vector2(12, 0));
            Set(line, "end.value", new Vector2(0, 0));
            var circle = owner.AddComponent<OverlapCircleAll>();
            Set(circle, "point.value", new Vector2(7.5f, 0));
            // The circle spans x 5.4 to 9.6, so it reaches both the near box (4.5 to 5.5) and the
            // far box (9.5 to 10.5).
            Set(circle, "radius.value", 2.1f);
            var box = owner.AddComponent<OverlapBox>();
            Set(box, "point.value", new Vector2(10, 1.2f));
            Set(box, "size.value", new Vector2(1, 1));
            // Turned 45 degrees, the unit square reaches down to about y 0.49, just under the far
            // box's top at 0.5. Unturned, its bottom edge at 0.7 would miss.
            Set(box, "angle.value", 45f);
            var area = owner.AddComponent<OverlapAreaAll>();
            Set(area, "pointA.value", new Vector2(4, -1));
            Set(area, "pointB.value", new Vector2(11, 1));
            var capsule = owner.AddComponent<OverlapCapsule>();
            Set(capsule, "point.value", new Vector2(5, 2));
            // A 1 by 4 upright capsule centred at y 2 reaches down to y 0, into the upper half of
            // the near box.
            Set(capsule, "size.value", new Vector2(1, 4));
            var through = owner.AddComponent<GetRayIntersectionAll>();
            // This ray runs straight along z from z -5 at x 10, so it passes only through the far
            // box, which sits at z 2, seven units on.
            Set(through, "rayOrigin.value", new Vector3(10, 0, -5));
            Set(through, "rayDirection.value", new Vector3(0, 0, 1));

            Frame(owner, first: true);

            var hit = (RaycastHit2D)Get(ray, "hitInfo.value");
            Assert.Same(near, hit.collider);
            // The ray from the origin meets the near box at its left edge: 5 - 0.5 = 4.5.
            Assert.Equal(4.5f, hit.distance, 3);
            Assert.Equal(new[] { near, far }, ((RaycastHit2D[])Get(rayAll, "hits.value")).Select(h => h.collider));
            // Going from x 12 towards 0, the first edge met is the far box's right side at 10 +
            // 0.5.
            Assert.Equal(new Vector2(10.5f, 0), ((RaycastHit2D)Get(line, "hitInfo.value")).point);
            Assert.Equal(new Collider2D[] { near, far }, (Collider2D[])Get(circle, "hit.value"));
            // This action's output holds the GameObject rather than the collider.
            Assert.Same(far.gameObject, Get(box, "collider.value"));
            Assert.Equal(2, ((Collider2D[])Get(area, "colliders.value")).Length);
            Assert.Same(near, Get(capsule, "collider.value"));
            var crossed = (RaycastHit2D[])Get(through, "result.value");
            Assert.Same(far, crossed.Single().collider);
            Assert.Equal(7f, crossed[0].distance, 3);
        }

        [Fact]
        public void GravityAndLayerCollisionMaskAreSetOnEntry()
        {
            var owner = NewState();
            var gravity = owner.AddComponent<SetGravity>();
            Set(gravity, "gravity.value", new Vector2(0, -3));
            var mask = owner.AddComponent<SetCollisionLayerMask>();
            Set(mask, "layer", 8);
            // Layer 8 is set to collide only with layer 9.
            Set(mask, "layerMask", (LayerMask)(1 << 9));

            Frame(owner, first: true);

            Assert.Equal(new Vector2(0, -3), Physics2D.gravity);
            Assert.Equal(1 << 9, Physics2D.GetLayerCollisionMask(8));
            // Physics2D is static and shared with later tests, so gravity and layer 8's mask are
            // set back here.
            Physics2D.gravity = new Vector2(0, -9.81f);
            Physics2D.SetLayerCollisionMask(8, ~0);
        }

        [Fact]
        public void CastRunsAgainEachUpdateOnlyWithEveryFrame()
        {
            var near = Box("near", 5, 0);
            Box("far", 10, 0);
            var owner = NewState();
            var once = owner.AddComponent<Raycast>();
            Set(once, "direction.value", new Vector2(1, 0));
            var following = owner.AddComponent<Raycast>();
            Set(following, "direction.value", new Vector2(1, 0));
            Set(following, "everyFrame", true);

            Frame(owner, first: true);
            // The near box is turned off between frames. Only the every-frame cast sees it gone
            // and moves on to the far box.
            near.enabled = false;
            Frame(owner);

            Assert.Equal("near", ((RaycastHit2D)Get(once, "hitInfo.value")).collider.name);
            Assert.Equal("far", ((RaycastHit2D)Get(following, "hitInfo.value")).collider.name);
        }

        [Fact]
        public void LayerMaskAndDepthRangeLeaveOtherCollidersOut()
        {
            Box("wrong layer", 3, 0, layer: 4);
            Box("too deep", 5, 0, z: 9);
            Box("wanted", 7, 0, z: 1, layer: 2);
            var owner = NewState();
            var ray = owner.AddComponent<Raycast>();
            Set(ray, "direction.value", new Vector2(1, 0));
            // The mask takes layers 0 and 2, which drops the layer-4 box. maxDepth 5 then drops
            // the box at z 9.
            Set(ray, "layerMask", (LayerMask)((1 << 2) | 1));
            Set(ray, "maxDepth.value", 5f);
            var shortRay = owner.AddComponent<Raycast>();
            Set(shortRay, "direction.value", new Vector2(1, 0));
            // The nearest box edge is at x 2.5, beyond this ray's 2 units, so it hits nothing and
            // its collider stays null.
            Set(shortRay, "maxDistance.value", 2f);
            var points = owner.AddComponent<OverlapPointAll>();
            Set(points, "point.value", new Vector2(5, 0));
            // The box at (5, 0) sits at z 9, below this minimum of 10, so nothing is found.
            Set(points, "minDepth.value", 10f);

            Frame(owner, first: true);

            Assert.Equal("wanted", ((RaycastHit2D)Get(ray, "hitInfo.value")).collider.name);
            Assert.Null(((RaycastHit2D)Get(shortRay, "hitInfo.value")).collider);
            Assert.Empty((Collider2D[])Get(points, "colliders.value"));
        }

        [Fact]
        public void BufferedOverlapsGrowPastSixteenAndSkipTheQueryingCollider()
        {
            // A 4 by 4 box covers the origin, where twenty unit boxes are piled. Twenty is more
            // than the sixteen in the test's name.
            var self = Box("self", 0, 0, width: 4, height: 4);
            for (int i = 0; i < 20; i++)
                Box("other " + i, 0, 0);
            var owner = NewState();
            var overlap = owner.AddComponent<elbeRo.StateMachine.Actions.Physics2D.OverlapCollider>();
            Set(overlap, "collider.value", self.gameObject);
            var point = owner.AddComponent<elbeRo.StateMachine.Actions.Physics2D.OverlapPoint>();
            // A depth range of -1 to 1 lets every box at z 0 in, so the point finds all 21, self
            // included.
            Set(point, "contactFilter", new ContactFilter2D { useDepth = true, minDepth = -1, maxDepth = 1 });

            Frame(owner, first: true);

            var found = (Collider2D[])Get(overlap, "colliders.value");
            Assert.Equal(20, found.Length);
            // The collider being queried is left out of its own result, which gives 20 of the 21.
            Assert.DoesNotContain(self, found);
            Assert.Equal(21, ((Collider2D[])Get(point, "colliders.value")).Length);
        }
    }
}
