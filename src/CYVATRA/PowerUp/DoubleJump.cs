/*
 * Double-jump power-up. It checks whether the dolphin's vertical speed lies in the window where a
 * second jump is allowed. The ready effect shows only while the power-up is active, control isn't
 * lost, the speed fits, CurrentTime is within Time, and no jump has Started. That effect is
 * pooled, created once, then moved and toggled by switching its emission. Using the jump spawns a
 * separate effect and plays the costume's eat-fish sound. Available, CurrentTime, UsedEffectPlayed
 * and Started are not set in this class.
 */
using System.Collections.Generic;

using elbeRo.Pooling;
using elbeRo.Singleton;

using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Shop;

using UnityEngine;

namespace CYVATRA.PowerUp
{
    /// <summary>
    /// Double jump.
    /// </summary>
    public class DoubleJump : PowerUpItem
    {
        [SerializeField]
        private GameObject readyEffect;
        [SerializeField]
        private GameObject usedEffect;

        private GameObject currentEffect;

        [SerializeField]
        private float time = 0.1f;
        [SerializeField]
        private float minSpeed = -15f;
        [SerializeField]
        private float maxSpeed = 15f;

        protected string freeUsesTimeStampKey = "powerUp.doubleJump.freeUse";

        public float Time
        {
            get { return time; }
            set { time = value; }
        }

        public bool Available
        {
            get;
            set;
        }

        public float CurrentTime
        {
            get;
            set;
        }

        public GameObject ReadyEffect
        {
            get { return readyEffect; }
            set { readyEffect = value; }
        }

        public bool UsedEffectPlayed
        {
            get;
            set;
        }

        public bool Started
        {
            get;
            set;
        }

        public bool IsDoubleJumpReady(float yVelocity)
        {
            // Lower bound exclusive, upper bound inclusive. Example: with -15 and 15, a velocity
            // of -15 gives false, while 0 and 15 give true.
            return (yVelocity > minSpeed && yVelocity <= maxSpeed);
        }

        public void ShowReadyEffect(Rigidbody body)
        {
            bool isActive = PowerUpManager.Instance.IsPowerUpActive(PowerUpType.DoubleJump);
            if (isActive && !LostControl)
            {
                float yVelocity = body.velocity.y;
                if (IsDoubleJumpReady(yVelocity) && CurrentTime <= Time && !Started)
                {
                    if (currentEffect == null)
                    {
                        // Parented to the body and reused on later calls.
                        currentEffect = GameObjectPool.Instantiate(ReadyEffect, body.transform, body.transform.position);
                    }

                    var emissionModule = currentEffect.GetComponent<ParticleSystem>().emission;
                    emissionModule.enabled = true;

                    currentEffect.transform.position = body.transform.position;
                }
                else if (currentEffect != null)
                {
                    // The effect object is kept and only its emission is stopped, so it can be
                    // switched back on without spawning again.
                    var emissionModule = currentEffect.GetComponent<ParticleSystem>().emission;
                    emissionModule.enabled = false;
                }
            }
            else if (currentEffect != null)
            {
                // Stopped the same way once the power-up ends or control is lost.
                var emissionModule = currentEffect.GetComponent<ParticleSystem>().emission;
                emissionModule.enabled = false;
            }
        }

        public void ShowUsedEffect(Rigidbody body)
        {
            GameObjectPool.Instantiate(usedEffect, body.transform, body.transform.position);

            DolphinCostume dolphinCostume = CYVATRA.Game.Dolphin.Dolphin.Instance.Costume;
            if (dolphinCostume)
            {
                dolphinCostume.PlayAudio(DolphinAudio.EatFish);
            }
        }

        /// <summary>
        /// Adds nothing to result.
        /// </summary>
        public override void AttachToTarget(GameObject target, ref List<GameObject> result)
        {
        }
    }
}
