/*
 * Exercises the Rigidbody2D actions on a state GameObject named Dolphin that carries the body.
 * xUnit builds a new class instance for each test, so each test gets this pair afresh. Getters are
 * read after one frame and setters through the body's own properties. Where timing matters, the
 * frame order is driven by hand.
 */
using elbeRo.StateMachine.Actions.Rigidbody2D;
using UnityEngine;
using Xunit;
using Body = UnityEngine.Rigidbody2D;

namespace Tests.Elbero
{
    public class Rigidbody2DActionsTests : Host
    {
        private readonly GameObject owner = NewState("Dolphin");
        private readonly Body body;

        public Rigidbody2DActionsTests()
        {
            body = owner.AddComponent<Body>();
        }

        [Fact]
        public void GettersReadTheBodyInWorldAndLocalSpace()
        {
            body.position = new Vector2(2, 0);
            // The body sits at (2, 0) turned 90 degrees, so world offsets turn back by 90 degrees
            // into local space.
            owner.transform.rotation = Quaternion.Euler(0, 0, 90);
            body.velocity = new Vector2(1, 0);
            // 180/π degrees a second is one radian a second.
            body.angularVelocity = 180 / (float)System.Math.PI;
            body.mass = 3;
            var mass = owner.AddComponent<GetMass>();
            var rotation = owner.AddComponent<GetRotation>();
            var position = owner.AddComponent<GetPosition>();
            var local = owner.AddComponent<GetPoint>();
            // (2, 1) lies (0, 1) from the body. Turned back 90 degrees, that is the local point
            // (1, 0).
            Set(local, "worldPoint.value", new Vector2(2, 1));
            var vector = owner.AddComponent<GetVector>();
            Set(vector, "worldVector.value", new Vector2(0, 1));
            var pointVelocity = owner.AddComponent<GetPointVelocity>();
            // At offset (0, 1), a spin of 1 rad/s adds (-1, 0), which cancels the velocity (1, 0)
            // to give (0, 0).
            Set(pointVelocity, "worldPoint.value", new Vector2(2, 1));
            var relativeVelocity = owner.AddComponent<GetRelativePointVelocity>();
            // Local (1, 0) turned 90 degrees is the world offset (0, 1), the same point as above,
            // so the velocity is again zero.
            Set(relativeVelocity, "relativePoint.value", new Vector2(1, 0));

            Frame(owner, first: true);

            Assert.Equal(3f, Get(mass, "mass.value"));
            Assert.Equal(90f, Get(rotation, "rotation.value"));
            Assert.Equal(new Vector2(2, 0), Get(position, "position.value"));
            Assert.Equal(new Vector2(1, 0), Get(local, "localPoint.value"));
            Assert.Equal(new Vector2(1, 0), Get(vector, "localVector.value"));
            Assert.Equal(new Vector2(0, 0), Get(pointVelocity, "veloctiy.value"));
            Assert.Equal(new Vector2(0, 0), Get(relativeVelocity, "veloctiy.value"));
        }

        [Fact]
        public void SettersMovesAndSleepChangeTheBody()
        {
            var velocity = owner.AddComponent<SetVelocity>();
            Set(velocity, "velocity.value", new Vector2(3, 4));
            // This action and the next get no values. The asserts expect their defaults to turn
            // freezing and kinematic mode on.
            var freeze = owner.AddComponent<SetFreezeRotation>();
            var kinematic = owner.AddComponent<SetIsKinematic>();
            var move = owner.AddComponent<MovePosition>();
            Set(move, "position.value", new Vector2(6, 1));
            var turn = owner.AddComponent<MoveRotation>();
            Set(turn, "rotation.value", 30f);
            owner.AddComponent<Sleep>();

            Frame(owner, first: true);

            Assert.Equal(new Vector2(3, 4), body.velocity);
            Assert.True(body.freezeRotation);
            Assert.True(body.isKinematic);
            Assert.Equal(new Vector2(6, 1), body.position);
            Assert.Equal(30f, body.rotation);
            Assert.True(body.IsSleeping());
        }

        [Fact]
        public void OverlapsUseTheBodysOwnColliders()
        {
            // The body's 2 by 2 box spans -1 to 1. The box at 1.2 spans 0.7 to 1.7 and touches it;
            // the box at 4 does not.
            owner.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            var touching = Box("touching", 1.2f, 0);
            Box("apart", 4, 0);
            var point = owner.AddComponent<OverlapPoint>();
            Set(point, "worldPoint.value", new Vector2(0.9f, 0.9f));
            var overlap = owner.AddComponent<OverlapCollider>();

            Frame(owner, first: true);

            Assert.Equal(true, Get(point, "overlaps.value"));
            Assert.Equal(new Collider2D[] { touching }, (Collider2D[])Get(overlap, "overlappedColliders.value"));
            Assert.Equal(1f, Get(overlap, "numOverlaps.value"));
        }

        [Fact]
        public void MovePositionWaitsForTheFirstUpdateAndThenOnlyFollowsWithEveryFrame()
        {
            var move = owner.AddComponent<MovePosition>();
            Set(move, "position.value", new Vector2(6, 1));

            // Start alone leaves the body at the origin; the move happens on the first Update.
            owner.SendMessage("Start");
            Assert.Equal(Vector2.zero, body.position);
            owner.SendMessage("Update");
            Assert.Equal(new Vector2(6, 1), body.position);
            body.position = Vector2.zero;
            // Without everyFrame, a later frame does not move the body back to (6, 1).
            Frame(owner);
            Assert.Equal(Vector2.zero, body.position);
        }

        [Fact]
        public void ActionsWithoutABodyLeaveTheirParametersAlone()
        {
            // This GameObject has no Rigidbody2D, so the actions find no body. The values set
            // beforehand must survive two frames, even with everyFrame set.
            var bodiless = NewState("Bodiless");
            var point = bodiless.AddComponent<OverlapPoint>();
            Set(point, "overlaps.value", true);
            var rotation = bodiless.AddComponent<GetRotation>();
            Set(rotation, "rotation.value", 12f);
            Set(rotation, "everyFrame", true);

            Frame(bodiless, first: true);
            Frame(bodiless);

            Assert.Equal(true, Get(point, "overlaps.value"));
            Assert.Equal(12f, Get(rotation, "rotation.value"));
        }
    }
}
