/*
 * Attaches the objects of active power-ups to the dolphin and sends them back to the object pool
 * when those power-ups end. Activation and deactivation events drive AddPowerUp and RemovePowerUp,
 * which keep one list of attached objects per power-up in a shared dictionary. UpdatePowerUps
 * brings that dictionary in line with the power-up manager's state. Each frame, Update also pushes
 * a lost-control flag down to the power-up components in the dolphin's hierarchy.
 */
using CYVATRA.Events;
using CYVATRA.Game.Dolphin;
using CYVATRA.PowerUp;
using UnityEngine;
using elbeRo.EventSystems;
using elbeRo.Singleton;
using elbeRo.Pooling;
using System.Collections.Generic;

using PowerUpGameObjects = System.Collections.Generic.List<UnityEngine.GameObject>;

namespace CYVATRA.PowerUps
{
    [AddComponentMenu("CYVATRA/Dolphin/PowerUps/DolphinPowerUpController")]
    public class DolphinPowerUpController : AgentComponent
    {
        private bool lostControl = false;

        public virtual bool LostControl
        {
            get
            {
                return this.lostControl;
            }
            set
            {
                this.lostControl = value;
            }
        }

        /// <summary>
        /// Maps each power-up to the objects it attached; after removal the entry stays with an
        /// empty list, so removing it again does nothing.
        /// </summary>
        private Dictionary<PowerUpBase, PowerUpGameObjects> powerUpAttachments = new Dictionary<PowerUpBase, PowerUpGameObjects>();

        protected override void OnEnable()
        {
            base.OnEnable();

            EventSystem.Instance.AddListener<PowerUpActivated>(HandlePowerUpActivatedEvent);
            EventSystem.Instance.AddListener<PowerUpDeactivated>(HandlePowerUpDeactivatedEvent);
        }

        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<PowerUpActivated>(HandlePowerUpActivatedEvent);
            EventSystem.Instance.RemoveListener<PowerUpDeactivated>(HandlePowerUpDeactivatedEvent);

            PowerUpManager.Instance.DisableAllTemporarilyActivePowerUps();

            // Attachments go back to the pool only while the application is not shutting down.
            if (!IsApplicationShuttingDown)
            {
                RemoveAllPowerUps();
            }
        }

        public void Update()
        {
            // The frame is skipped while the agent, its controls or its bend are missing, so the
            // children keep the flag they were last given.
            if (this.Agent != null && this.Agent.Controls != null && this.Agent.Bend != null)
            {
                // Control counts as lost while the dolphin is dancing or input is disabled; for
                // example, dancing with input enabled still passes true.
                SetAllPowerUpsLostControl(this.Agent.Bend.isDancing || !this.Agent.Controls.InputEnabled);
            }
        }

        private void HandlePowerUpActivatedEvent(PowerUpActivated @event)
        {
            AddPowerUp(@event.PowerUp);
        }

        private void HandlePowerUpDeactivatedEvent(PowerUpDeactivated @event)
        {
            RemovePowerUp(@event.PowerUp);
        }

        public void UpdatePowerUps()
        {
            // Walks every known power-up, not only changed ones, so the attachments follow the
            // manager's active state for each of them.
            List<PowerUpBase> powerUps = PowerUpManager.Instance.GetAllPowerUps();

            for (int i = 0; i < powerUps.Count; i++)
            {
                PowerUpBase powerUp = powerUps[i];

                if (PowerUpManager.Instance.IsPowerUpActive(powerUp.Id))
                {
                    AddPowerUp(powerUp);
                }
                else
                {
                    RemovePowerUp(powerUp);
                }
            }
        }

        private void SetAllPowerUpsLostControl(bool lostControls)
        {
            // The hierarchy is searched on every call, so power-ups attached since the last frame
            // are included; inactive children are left out by default.
            AbstractPowerUpController[] controllers = gameObject.GetComponentsInChildren<AbstractPowerUpController>();
            for (int i = 0; i < controllers.Length; i++)
            {
                AbstractPowerUpController controller = controllers[i];
                if (controller != null)
                {
                    controller.LostControl = lostControls;
                }
            }
        }

        private void RemoveAllPowerUps()
        {
            List<PowerUpBase> powerUps = PowerUpManager.Instance.GetAllPowerUps();

            for (int i = 0; i < powerUps.Count; i++)
            {
                PowerUpBase powerUp = powerUps[i];
                RemovePowerUp(powerUp);
            }
        }

        private void AddPowerUp(PowerUpBase powerUp)
        {
            // Clearing first means that reactivating an active power-up replaces its attachments
            // instead of adding a second set.
            RemovePowerUp(powerUp);
            PowerUpGameObjects attachments = new PowerUpGameObjects();
            // The list is passed by ref, so whatever list AttachToTarget leaves in the variable is
            // the one stored.
            powerUp.AttachToTarget(cachedGameObject, ref attachments);
            powerUpAttachments[powerUp] = attachments;
        }

        private void RemovePowerUp(PowerUpBase powerUp)
        {
            if (powerUpAttachments.ContainsKey(powerUp))
            {
                for (int i = 0; i < powerUpAttachments[powerUp].Count; i++)
                {
                    // Each attached object goes back to the pool, and the list is cleared
                    // afterwards so the same objects are not returned twice.
                    GameObjectPool.ReturnToPool(powerUpAttachments[powerUp][i]);
                }
                powerUpAttachments[powerUp].Clear();
            }
        }
    }
}
