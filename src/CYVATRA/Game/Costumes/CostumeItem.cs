/*
 * A dolphin costume in the shop: its id, coin price, speed and air time, how it can be unlocked
 * and its try-out state. Ownership is a cloud-saved flag that stays true once set; a costume owned
 * from the start counts as unlocked. The try-out flags are kept in the player prefs. As a prize it
 * shows its preview image and is unlocked.
 */
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.Show;

using elbeRo.Platform;

using UnityEngine;

namespace CYVATRA.Game.Costumes
{
    public class CostumeItem : AbstractPrizeItem
    {
        [SerializeField]
        private int coinPrice;
        [SerializeField]
        private float speed;
        [SerializeField]
        private float airTime;
        [SerializeField]
        private bool initiallyOwned;
        [SerializeField]
        private bool unlockedByIAP;
        [SerializeField]
        private bool unlockedByVideo;
        [SerializeField]
        private bool unlockedExclusive;
        [SerializeField]
        private bool canTryOut;
        [SerializeField]
        private bool canBeTemptOffer;
        [SerializeField]
        private SerializedSprite previewImage;

        public int CostumeId { get { return Id; } }
        public int CoinPrice { get { return coinPrice; } }
        public float Speed { get { return speed; } }
        public float AirTime { get { return airTime; } }
        public bool InitiallyOwned { get { return initiallyOwned; } }
        public bool UnlockedByIAP { get { return unlockedByIAP; } }
        public bool UnlockedByVideo { get { return unlockedByVideo; } }
        public bool UnlockedExclusive { get { return unlockedExclusive; } }
        public bool CanTryOut { get { return canTryOut; } }
        public SerializedSprite PreviewImage { get { return previewImage; } }
        public override SerializedSprite PrizeIcon { get { return previewImage; } }

        /// <summary>A tempt offer is a locked costume marked for it whose offer wasn't shown yet.</summary>
        public bool CanBeTemptOffer { get { return canBeTemptOffer && !IsUnlocked && !TemptBuyOfferShown; } }

        public bool CanAfford { get { return LocalPlayer.GetCredits(MoneyType.Coin) >= coinPrice; } }

        public override bool IsUnlocked
        {
            get { return initiallyOwned || CloudSave.GetBool(Key("Unlocked"), (local, cloud) => local || cloud); }
            set { CloudSave.SetBool(Key("Unlocked"), value, (target, cloud) => target || cloud); }
        }

        public bool UsedTryOut
        {
            get { return PlayerPrefsManager.GetBool(Key("UsedTryOut")); }
            set { PlayerPrefsManager.SetBool(Key("UsedTryOut"), value); }
        }

        public bool TemptBuyOfferShown
        {
            get { return PlayerPrefsManager.GetBool(Key("TemptBuyOfferShown")); }
            set { PlayerPrefsManager.SetBool(Key("TemptBuyOfferShown"), value); }
        }

        public bool WasShownAsRecommendedCostume
        {
            get { return PlayerPrefsManager.GetBool(Key("ShownAsRecommended")); }
            set { PlayerPrefsManager.SetBool(Key("ShownAsRecommended"), value); }
        }

        private string Key(string state)
        {
            return "Costume." + CostumeId + "." + state;
        }

        public override void UnlockPrizeItem(int amount)
        {
            IsUnlocked = true;
        }
    }
}
