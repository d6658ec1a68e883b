/*
 * A single power-up, as opposed to a deal of several, with the name it has when offered between
 * levels. A deal sells several power-ups at once; it is available while none of them is owned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYVATRA.PowerUp
{
    public abstract class PowerUpItem : PowerUpBase
    {
        [SerializeField]
        private string offerName;

        public string OfferName { get { return offerName; } }

        public bool LostControl
        {
            get;
            set;
        }
    }

    public class PowerUpDeal : PowerUpBase
    {
        [SerializeField]
        private List<PowerUpItem> powers = new List<PowerUpItem>();

        public List<PowerUpItem> Powers { get { return powers; } }

        public bool AllPowersAvailable()
        {
            return powers.All(p => !PowerUpManager.Instance.OwnsPowerUp(p.Id));
        }

        public override void AttachToTarget(GameObject target, ref List<GameObject> result)
        {
            foreach (PowerUpItem power in powers)
                power.AttachToTarget(target, ref result);
        }
    }
}
