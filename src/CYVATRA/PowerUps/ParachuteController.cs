/*
 * Shows and hides a parachute on the dolphin and holds back its fall while the parachute is open.
 * In each LateUpdate it stows the parachute once buoyancy reports the body under water. Otherwise
 * HandleParachute decides whether to deploy, hold or stow it, based on the active power-up,
 * vertical velocity, height, running tweens and the lost-control flag. Deploy and Stow share the
 * deployed flag with that check.
 */
using CYVATRA.Game.Dolphin;
using CYVATRA.PowerUp;
using CYVATRA.Physics;
using UnityEngine;
using elbeRo.Singleton;

using System.Collections.Generic;

namespace CYVATRA.PowerUps
{
    [AddComponentMenu("CYVATRA/Dolphin/PowerUps/ParachuteController")]
    public sealed class ParachuteController : AbstractPowerUpController
    {
        [SerializeField]
        private GameObject parachute;
        /// <summary>
        /// World height the body must reach for a new deployment; once open, the parachute stays
        /// open below it.
        /// </summary>
        [SerializeField]
        private float deploymentMinHeight = 58;
        [SerializeField]
        private float triggerVelocityThreshold = 0;
        [SerializeField]
        private float fallSpeedModifier = 1.1f;

        private bool deployed = false;
        private Rigidbody cachedRigidbody;
        private Buoyancy cachedBuoyancy;

        /// <summary>
        /// Only the setter is overridden and the getter comes from the base class; losing control
        /// while the parachute is open stows it at once.
        /// </summary>
        public override bool LostControl
        {
            set
            {
                base.LostControl = value;
                if (LostControl && deployed)
                {
                    Stow();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();

            cachedRigidbody = GetComponentInParent<Rigidbody>();
            cachedBuoyancy = GetComponentInParent<Buoyancy>();
            parachute.transform.localScale = Vector3.zero;
        }

        private void OnTransformParentChanged()
        {
            // Rigidbody and Buoyancy are found through the parents, so a move to a new parent must
            // look them up again.
            cachedRigidbody = GetComponentInParent<Rigidbody>();
            cachedBuoyancy = GetComponentInParent<Buoyancy>();
        }

        private void LateUpdate()
        {
            // Without a Buoyancy component the parachute is always handled as if it were in the
            // air.
            if (cachedBuoyancy && cachedBuoyancy.submerged > 0)
            {
                if (deployed)
                {
                    Stow();
                }
            }
            else
            {
                HandleParachute(cachedRigidbody);
            }
        }

        private void HandleParachute(Rigidbody body)
        {
            // first check if the parachute power-up is active
            bool parachuteEquipped = PowerUpManager.Instance.IsPowerUpActive(PowerUpType.Parachute);

            if (parachuteEquipped)
            {
                // then check whether any tween is currently running on the dolphin
                List<GoTween> throwAnims = Go.tweensWithTarget(Dolphin.Instance.transform);

                Vector3 velocity = body.velocity;

                // The parachute opens or stays open only while falling faster than the trigger
                // threshold, with control kept and no tween running on the dolphin; in any other
                // case an open parachute is stowed.
                if (velocity.y < triggerVelocityThreshold && !LostControl && throwAnims.Count <= 0)
                {
                    // deploy only above the minimum height, or keep it while already deployed
                    float dolphinHeight = body.transform.position.y;
                    if (dolphinHeight >= deploymentMinHeight || deployed)
                    {
                        if (!deployed)
                        {
                            Deploy();
                        }
                        // With the default modifier of 1.1, a body falling at -8 along y is slowed
                        // to -1.1, and one already falling slower is left alone, so it keeps
                        // falling and the parachute stays open.
                        if (velocity.y < -fallSpeedModifier)
                        {
                            velocity.y = -fallSpeedModifier;
                            body.velocity = velocity;
                        }
                    }
                }
                else if (deployed)
                {
                    Stow();
                }

                // Update the parachute rotation so that it doesn't appear rigid while flying through the air
                if (parachute != null)
                {
                    Vector3 parachuteRotation = new Vector3(-90, 90, 0);
                    // The parachute tilts with sideways speed: at an x velocity of 5 the x angle
                    // becomes -90 - 10 = -100.
                    parachuteRotation.x -= velocity.x * 2;

                    parachute.transform.eulerAngles = parachuteRotation;
                }
            }
        }

        private void Deploy()
        {
            // Opens in two steps: 0.2 s to a flat (1, 0.2, 1), then SecondScale grows it to full
            // size over another 0.2 s. Deployed is set at once so later frames do not start it
            // again.
            Go.to(parachute.transform, 0.2f, new GoTweenConfig().scale(new Vector3(1, .2f, 1)).onComplete(SecondScale));
            deployed = true;
        }

        private void SecondScale(AbstractGoTween tween)
        {
            parachute.transform.scaleTo(0.2f, Vector3.one);
        }

        public void Stow()
        {
            // Shrinks to nothing over 0.4 s; deployed is cleared at once, so a new Deploy can
            // start while this tween is still running.
            parachute.transform.scaleTo(0.4f, Vector3.zero);
            deployed = false;
        }

        private void OnReturnedToPool()
        {
            Go.killAllTweensWithTarget(parachute.transform);
            parachute.transform.localScale = Vector3.zero;
            deployed = false;
        }
    }
}
