/*
 * A power-up the player can own and switch on; its id is its type. While it is active,
 * AttachToTarget puts its objects on the dolphin and adds them to result. The shop shows its name,
 * description and image and sells it as its IAP item; Bought records that the store sold it.
 */
using System.Collections.Generic;
using CYVATRA.Platform.IAP;
using CYVATRA.Show;
using elbeRo.Platform;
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

        [SerializeField]
        private string powerUpName;
        [SerializeField]
        private string description;
        [SerializeField]
        private IAPItemSettings iapItem;
        [SerializeField]
        private SerializedSprite image;

        public string Name { get { return powerUpName; } }
        public string Description { get { return description; } }
        public IAPItemSettings IapItem { get { return iapItem; } }
        public SerializedSprite Image { get { return image; } }

        public bool Bought
        {
            get { return PlayerPrefsManager.GetBool("PowerUp." + id + ".Bought"); }
            set { PlayerPrefsManager.SetBool("PowerUp." + id + ".Bought", value); }
        }

        public abstract void AttachToTarget(GameObject target, ref List<GameObject> result);
    }
}
