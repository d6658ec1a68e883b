/*
 * Knows the power-ups of the scene and which of them are active. A power-up is active while the
 * player has switched it on (saved) or while it is on for the current level only; each change of
 * the active state raises PowerUpActivated or PowerUpDeactivated. Owning a power-up is saved.
 */
using System.Collections.Generic;
using System.Linq;
using CYVATRA.Events;
using elbeRo.EventSystems;
using elbeRo.Platform;
using elbeRo.Singleton;
using UnityEngine;

namespace CYVATRA.PowerUp
{
    public sealed class PowerUpManager : MonoBehaviourSingleton<PowerUpManager>
    {
        [SerializeField]
        private List<PowerUpBase> powerUps = new List<PowerUpBase>();

        private readonly HashSet<PowerUpType> temporarilyActive = new HashSet<PowerUpType>();

        public List<PowerUpBase> GetAllPowerUps()
        {
            return powerUps;
        }

        public List<PowerUpBase> PowerUps { get { return powerUps; } }

        public bool OwnsPowerUp(PowerUpType id)
        {
            return PlayerPrefsManager.GetBool("PowerUp." + id + ".Owned");
        }

        public void BuyPowerUp(PowerUpType id)
        {
            PlayerPrefsManager.SetBool("PowerUp." + id + ".Owned", true);
        }

        public bool PowerUpEnabled(PowerUpType id)
        {
            return PlayerPrefsManager.GetBool("PowerUp." + id + ".Enabled");
        }

        public bool IsPowerUpActive(PowerUpType id)
        {
            return PowerUpEnabled(id) || temporarilyActive.Contains(id);
        }

        public void EnablePowerUp(PowerUpType id, bool enable)
        {
            bool wasActive = IsPowerUpActive(id);
            PlayerPrefsManager.SetBool("PowerUp." + id + ".Enabled", enable);
            RaiseIfChanged(id, wasActive);
        }

        /// <summary>Switches the power-up on until DisableAllTemporarilyActivePowerUps.</summary>
        public void EnablePowerUpTemporarily(PowerUpType id)
        {
            bool wasActive = IsPowerUpActive(id);
            temporarilyActive.Add(id);
            RaiseIfChanged(id, wasActive);
        }

        public void DisableAllTemporarilyActivePowerUps()
        {
            foreach (PowerUpType id in temporarilyActive.ToList())
            {
                bool wasActive = IsPowerUpActive(id);
                temporarilyActive.Remove(id);
                RaiseIfChanged(id, wasActive);
            }
        }

        private void RaiseIfChanged(PowerUpType id, bool wasActive)
        {
            bool isActive = IsPowerUpActive(id);
            PowerUpBase powerUp = powerUps.FirstOrDefault(p => p.Id == id);
            if (isActive == wasActive || powerUp == null)
                return;
            if (isActive)
                EventSystem.Instance.Raise(new PowerUpActivated { PowerUp = powerUp });
            else
                EventSystem.Instance.Raise(new PowerUpDeactivated { PowerUp = powerUp });
        }
    }
}
