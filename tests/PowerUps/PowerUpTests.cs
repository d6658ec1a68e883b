// Power-ups on the dolphin (the manager's events, the shipped parachute and double jump) and the
// swipe tuning read from the shipped Resources/ConfigGlobals.json.
using System.Collections.Generic;
using CYVATRA.Events;
using CYVATRA.Game.Dolphin;
using CYVATRA.PowerUp;
using CYVATRA.PowerUps;
using elbeRo.EventSystems;
using UnityEngine;
using Xunit;

namespace Tests.PowerUps
{
    /// <summary>
    /// xUnit builds a new instance of this class for every test. Each test therefore gets its own
    /// manager and dolphin from the constructor, and Dispose runs after it.
    /// </summary>
    public class PowerUpTests : Host, System.IDisposable
    {
        /// <summary>
        /// The dolphin carries a Dolphin, a Rigidbody and the power-up controller. attachPoint is
        /// its one child, and the tests expect the parachute backpack to be placed under it.
        /// </summary>
        private readonly GameObject dolphin;
        private readonly Transform attachPoint;
        private readonly Parachute parachute;
        private readonly DoubleJump doubleJump;

        public PowerUpTests()
        {
            // The shipped assets are loaded from Resources, so the numbers asserted below are the
            // shipped tuning. The same two instances go to the manager and are also called
            // directly by the double-jump test.
            parachute = Resources.Load<Parachute>("PowerUps/Parachute");
            doubleJump = Resources.Load<DoubleJump>("PowerUps/DoubleJump");
            var manager = new GameObject("PowerUps").AddComponent<PowerUpManager>();
            // Set hands the manager exactly these two power-ups before any test reaches
            // PowerUpManager.Instance.
            Set(manager, "powerUps", new List<PowerUpBase> { parachute, doubleJump });

            dolphin = new GameObject("Dolphin");
            dolphin.AddComponent<Dolphin>();
            dolphin.AddComponent<Rigidbody>();
            dolphin.AddComponent<DolphinPowerUpController>();
            // The attach point is parented before Awake and OnEnable are sent by hand. Both
            // handlers therefore run on the full hierarchy, and in that order.
            attachPoint = new GameObject("Attach_Parachute").transform;
            attachPoint.parent = dolphin.transform;
            dolphin.SendMessage("Awake");
            dolphin.SendMessage("OnEnable");
        }

        // The scene ends: Unity disables its objects, so the dolphin stops listening.
        public void Dispose() => dolphin.SendMessage("OnDisable");

        /// <summary>
        /// Answers the backpack only when exactly one object sits under the attach point, and null
        /// for none or several. Assertions on a missing backpack then fail instead of picking an
        /// arbitrary child.
        /// </summary>
        private GameObject Backpack() => attachPoint.childCount == 1 ? attachPoint.GetChild(0).gameObject : null;

        /// <summary>
        /// Enables the parachute and then sends Awake to the attached backpack by hand. Its
        /// controller is then set up before the parachute tests send LateUpdate.
        /// </summary>
        private GameObject AwakeBackpack()
        {
            PowerUpManager.Instance.EnablePowerUp(PowerUpType.Parachute, true);
            GameObject backpack = Backpack();
            backpack.SendMessage("Awake");
            return backpack;
        }

        [Fact]
        public void ActivatingAPowerUpAttachesItAndDeactivatingReturnsItToThePool()
        {
            PowerUpManager.Instance.EnablePowerUp(PowerUpType.Parachute, true);
            GameObject backpack = Backpack();
            Assert.NotNull(backpack.GetComponent<ParachuteController>());

            // After disabling, the backpack is detached and inactive but still exists; the later
            // Assert.Same relies on that.
            PowerUpManager.Instance.EnablePowerUp(PowerUpType.Parachute, false);
            Assert.Equal(0, attachPoint.childCount);
            Assert.False(backpack.activeSelf);

            // Re-enabling must reuse the pooled object, reactivate it, and reset its first child
            // (the canopy) to zero scale, which is shut.
            PowerUpManager.Instance.EnablePowerUp(PowerUpType.Parachute, true);
            Assert.Same(backpack, Backpack());
            Assert.True(backpack.activeSelf);
            Assert.Equal(Vector3.zero, backpack.transform.GetChild(0).localScale);
        }

        [Fact]
        public void TemporaryPowerUpsEndTogetherAndOnlyChangesAreRaised()
        {
            var raised = new List<string>();
            // Both listeners append to one list, so the list keeps the order of raises across both
            // event types.
            System.Action<PowerUpActivated> on = e => raised.Add("on " + e.PowerUp.Id);
            System.Action<PowerUpDeactivated> off = e => raised.Add("off " + e.PowerUp.Id);
            EventSystem.Instance.AddListener(on);
            EventSystem.Instance.AddListener(off);

            PowerUpManager.Instance.EnablePowerUpTemporarily(PowerUpType.DoubleJump);
            PowerUpManager.Instance.EnablePowerUpTemporarily(PowerUpType.Parachute);
            // Enabling the already active parachute for good raises no second "on". It also keeps
            // the parachute through DisableAllTemporarilyActivePowerUps, so only "off DoubleJump"
            // follows.
            PowerUpManager.Instance.EnablePowerUp(PowerUpType.Parachute, true);
            PowerUpManager.Instance.DisableAllTemporarilyActivePowerUps();

            // The listeners come off the shared EventSystem before any assert. A failing assert
            // therefore leaves none behind for later tests.
            EventSystem.Instance.RemoveListener(on);
            EventSystem.Instance.RemoveListener(off);
            Assert.Equal(new[] { "on DoubleJump", "on Parachute", "off DoubleJump" }, raised);
            Assert.True(PowerUpManager.Instance.IsPowerUpActive(PowerUpType.Parachute));
            Assert.False(PowerUpManager.Instance.IsPowerUpActive(PowerUpType.DoubleJump));
        }

        [Fact]
        public void TheParachuteOpensWhenFallingHighUpAndHoldsTheFall()
        {
            GameObject backpack = AwakeBackpack();
            // The canopy is the backpack's first child; zero scale means shut.
            Transform canopy = backpack.transform.GetChild(0);
            Assert.Equal(Vector3.zero, canopy.localScale);

            var body = dolphin.GetComponent<Rigidbody>();
            // Falling at -8 from a height of 60 is a case that must open the canopy.
            dolphin.transform.position = new Vector3(0, 60, 0);
            body.velocity = new Vector3(5, -8, 0);
            backpack.SendMessage("LateUpdate");

            Assert.Equal(Vector3.one, canopy.localScale);
            // Only the vertical speed is replaced, here from -8 to -1.1; the sideways 5 is kept.
            Assert.Equal(new Vector3(5, -1.1f, 0), body.velocity);
            Assert.Equal(-100, canopy.eulerAngles.x, 3);
            // A second LateUpdate in the same state must not shut the open canopy again.
            backpack.SendMessage("LateUpdate");
            Assert.Equal(Vector3.one, canopy.localScale);

            // Once open it stays open below the deployment height.
            dolphin.transform.position = new Vector3(0, 10, 0);
            // Once the canopy is open, a -3 fall at height 10 is still clamped to -1.1.
            body.velocity = new Vector3(0, -3, 0);
            backpack.SendMessage("LateUpdate");
            Assert.Equal(-1.1f, body.velocity.y);
        }

        [Fact]
        public void TheParachuteStaysShutLowOrRisingAndIsStowedOnLostControl()
        {
            GameObject backpack = AwakeBackpack();
            Transform canopy = backpack.transform.GetChild(0);
            var body = dolphin.GetComponent<Rigidbody>();

            // At height 57 the same -8 fall leaves the canopy shut and the speed untouched.
            // Together with the next step, the opening height lies above 57 and no higher than 60.
            dolphin.transform.position = new Vector3(0, 57, 0);
            body.velocity = new Vector3(0, -8, 0);
            backpack.SendMessage("LateUpdate");
            Assert.Equal(Vector3.zero, canopy.localScale);
            Assert.Equal(-8, body.velocity.y);

            // Velocity is still -8 because the shut parachute did not change it; raising the
            // dolphin to 60 alone opens the canopy.
            dolphin.transform.position = new Vector3(0, 60, 0);
            backpack.SendMessage("LateUpdate");
            Assert.Equal(Vector3.one, canopy.localScale);

            // Setting LostControl stows the canopy at once, without another LateUpdate.
            backpack.GetComponent<ParachuteController>().LostControl = true;
            Assert.Equal(Vector3.zero, canopy.localScale);
        }

        [Fact]
        public void TheDoubleJumpEffectShowsOnlyWhileActiveAndInTheSpeedWindow()
        {
            var body = dolphin.GetComponent<Rigidbody>();
            body.velocity = new Vector3(0, 0, 0);
            // The power-up is not enabled yet, so the dolphin's only child is still the attach
            // point and no effect has been made.
            doubleJump.ShowReadyEffect(body);
            Assert.Equal(1, dolphin.transform.childCount);

            PowerUpManager.Instance.EnablePowerUp(PowerUpType.DoubleJump, true);
            // Once enabled, the effect becomes the dolphin's second child and emits at zero
            // vertical speed.
            doubleJump.ShowReadyEffect(body);
            ParticleSystem effect = dolphin.transform.GetChild(1).GetComponent<ParticleSystem>();
            Assert.True(effect.emission.enabled);

            // A -15 fall lies outside the effect's speed window, while IsDoubleJumpReady(15) still
            // answers true.
            body.velocity = new Vector3(0, -15, 0);
            doubleJump.ShowReadyEffect(body);
            Assert.False(effect.emission.enabled);
            Assert.True(doubleJump.IsDoubleJumpReady(15));

            // At zero speed the effect would show again; disabling the power-up must switch
            // emission off anyway.
            body.velocity = Vector3.zero;
            doubleJump.ShowReadyEffect(body);
            PowerUpManager.Instance.EnablePowerUp(PowerUpType.DoubleJump, false);
            doubleJump.ShowReadyEffect(body);
            Assert.False(effect.emission.enabled);
        }

        [Fact]
        public void SwipeInputTakesTheConfigAndFollowsItsChanges()
        {
            var swipe = new SwipeInput();
            // Initialize reads the shipped ConfigGlobals values: power 1.5 and force modifier 11.
            swipe.Initialize();
            Assert.Equal(1.5f, swipe.swipePower);
            Assert.Equal(11f, swipe.swipeForceModifier);

            // Drag is zeroed by hand, so only a fresh read after GlobalsChangedEvent can bring
            // back the configured 2.
            swipe.swipeWaterDrag = 0;
            EventSystem.Instance.Raise(new GlobalsChangedEvent());
            Assert.Equal(2f, swipe.swipeWaterDrag);
        }
    }
}
