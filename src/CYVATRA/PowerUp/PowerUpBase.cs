/*
 * A power-up the player can own and switch on; its id is its type. While it is active,
 * AttachToTarget puts its objects on the dolphin and adds them to result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.PowerUp
{
    public abstract class PowerUpBase : ScriptableObject
    {
        [SerializeField]
        private PowerUpType id;

        public PowerUpType Id
        {
            get { return id; }
        }

        public abstract void AttachToTarget(GameObject target, ref List<GameObject> result);
    }
}
