// A ghost run: the ghost dressed and limited by its data, moved along its recording step by step
// until physics takes over, stopped by a pause, and knocked away by a faster player.
using System.Collections.Generic;
using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using CYVATRA.Multiplayer;
using CYVATRA.Physics;
using UnityEngine;
using Xunit;

namespace Tests.Multiplayer
{
    public class GhostTests : Host
    {
        public GhostTests()
        {
            // Each test starts unpaused with quarter-second physics steps, so one FixedUpdate
            // advances the recording by 0.25 s.
            CYVATRAGame.Paused = false;
            Time.fixedDeltaTime = 0.25f;
            // A fresh start: the tuning values are not loaded yet, and nothing calls ConfigGlobals.Init.
            typeof(ConfigGlobals).GetField("loaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        private static Ghost NewGhost()
        {
            var go = new GameObject("Ghost");
            // The GameObject stays inactive while its components are added, so none of them wakes
            // before the rest are there. Start is then sent by hand.
            go.SetActive(false);
            go.AddComponent<Rigidbody>();
            go.AddComponent<Buoyancy>();
            go.AddComponent<DolphinCostume>();
            go.AddComponent<DolphinBendController>();
            go.AddComponent<DolphinBend>();
            go.AddComponent<GhostSpawner>();
            go.AddComponent<GhostControls>();
            var ghost = go.AddComponent<Ghost>();
            go.SetActive(true);
            go.SendMessage("Start");
            return ghost;
        }

        private static GhostTricksetRecording Recording(params (float time, float x, float y)[] points)
        {
            var recording = new GhostTricksetRecording();
            foreach (var (time, x, y) in points)
                recording.TimePoints.Add(new TimePoint { time = time, position = new Vector3(x, y, 0) });
            return recording;
        }

        private static void Steps(Ghost ghost, int count)
        {
            for (int i = 0; i < count; i++)
                ghost.gameObject.SendMessage("FixedUpdate");
        }

        [Fact]
        public void GhostFollowsItsRecordingStepByStepThenPhysicsTakesOverWithinItsBuffedSpeedLimit()
        {
            Ghost ghost = NewGhost();
            // Costume 2 spawns the diver model. The recorded points fall at 0, 0.5 and 1 s.
            GhostManager.StartRun(ghost, new GhostData { CostumeId = 2, Speed = 0.9f, AirTime = 0.5f }, Recording((0, 0, 0), (0.5f, 1, 2), (1, 2, 3)));
            Assert.Equal("Diver model(Clone)", ghost.GetComponent<GhostSpawner>().Spawned.name);

            Steps(ghost, 1);
            // After 0.25 s the ghost is halfway from (0, 0) to (1, 2), and it moves kinematically.
            Assert.Equal(new Vector3(0.5f, 1, 0), ghost.CachedRigidbody.position);
            Assert.True(ghost.CachedRigidbody.isKinematic);
            Steps(ghost, 3);
            // Three more steps reach t = 1, the last point, (2, 3).
            Assert.Equal(new Vector3(2, 3, 0), ghost.CachedRigidbody.position);

            Steps(ghost, 1);
            // Past the last point, the body leaves kinematic mode and falls under gravity.
            Assert.False(ghost.CachedRigidbody.isKinematic);
            Assert.True(ghost.CachedRigidbody.useGravity);
            CYVATRAGame.Paused = true;
            // Pausing and resuming after the recording has ended does not make the body kinematic
            // again.
            CYVATRAGame.Paused = false;
            Assert.False(ghost.CachedRigidbody.isKinematic);
            ghost.CachedRigidbody.velocity = new Vector3(100, 0, 0);
            Steps(ghost, 1);
            // The next step cuts a velocity of 100 down to the limit of 30.
            Assert.Equal(30f, ghost.CachedRigidbody.velocity.magnitude, 3);
        }

        [Fact]
        public void PauseStopsTheGhostWhereItIsAndGoingOnResumesItsPath()
        {
            Ghost ghost = NewGhost();
            // The path runs from (0, 0) to (4, 0) over one second, which is 1 unit per 0.25 s
            // step.
            GhostManager.StartRun(ghost, new GhostData { CostumeId = 0, Speed = 0.5f, AirTime = 0.5f }, Recording((0, 0, 0), (1, 4, 0)));
            Steps(ghost, 1);

            CYVATRAGame.Paused = true;
            Steps(ghost, 2);
            // Two paused steps leave the ghost at (1, 0) with its controls off.
            Assert.Equal(new Vector3(1, 0, 0), ghost.CachedRigidbody.position);
            Assert.False(ghost.Controls.InputEnabled);

            CYVATRAGame.Paused = false;
            Steps(ghost, 1);
            // The first step after resuming goes on to t = 0.5, which is (2, 0).
            Assert.Equal(new Vector3(2, 0, 0), ghost.CachedRigidbody.position);
        }

        [Fact]
        public void AFasterPlayerKnocksTheGhostAwayAndItSwimsBackToItsPath()
        {
            Ghost ghost = NewGhost();
            GhostManager.StartRun(ghost, new GhostData { CostumeId = 0, Speed = 0.05f, AirTime = 0.5f }, Recording((0, 0, 0), (1, 4, 0)));
            Steps(ghost, 1);
            var player = new GameObject("Player");
            player.AddComponent<Dolphin>();
            player.transform.position = new Vector3(0, 0, 0);
            var collider = player.AddComponent<Collider>();

            // The player at the origin touches the ghost. The ghost is knocked to a velocity of
            // (10, 0, 0) and handed over to physics.
            ghost.gameObject.SendMessage("OnTriggerEnter", collider, SendMessageOptions.DontRequireReceiver);
            Assert.Equal(new Vector3(10, 0, 0), ghost.CachedRigidbody.velocity);
            Assert.False(ghost.CachedRigidbody.isKinematic);

            Time.deltaTime = 0.5f;
            // One half-second Update sent through every root brings the ghost back onto its path.
            // It is kinematic again at (1, 0, 0), the path's point at 0.25 s.
            foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                root.BroadcastMessage("Update");
            Assert.True(ghost.CachedRigidbody.isKinematic);
            Assert.Equal(new Vector3(1, 0, 0), ghost.transform.position);
        }
    }
}
