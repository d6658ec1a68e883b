/*
 * One power-up offer in the pre-level dialog: the power-up's card with a watch-video button and a
 * buy button, each shown or hidden by the dialog.
 */
using CYVATRA.PowerUp;
using UnityEngine;

namespace CYVATRA.UI.PowerUp
{
    public class PowerUpSlot : MonoBehaviour
    {
        [SerializeField]
        private GameObject viewVideoButton;
        [SerializeField]
        private GameObject buyButton;

        public PowerUpItem Power { get; private set; }

        public void UpdatePower(PowerUpItem power)
        {
            Power = power;
        }

        public void EnableViewVideoButton(bool enable)
        {
            NGUITools.SetActive(viewVideoButton, enable);
        }

        public void EnableBuyButton(bool enable)
        {
            NGUITools.SetActive(buyButton, enable);
        }
    }
}
